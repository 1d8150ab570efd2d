/*
 * Mirrors one text value and active state onto two UILabels; reading the text returns only
 * label1's value.
 */
using UnityEngine;

public class EmoticonsLabel : MonoBehaviour
{
	public UILabel label1;
	public UILabel label2;

	public string text
	{
		get{ return label1.text;}
		set
		{
			label1.text = value;
			label2.text = value;
		}
	}

	public void SetActive(bool active)
	{
		label1.gameObject.SetActive( active );
		label2.gameObject.SetActive( active );
	}
}
