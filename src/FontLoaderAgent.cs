using UnityEngine;

/// <summary>
/// On Awake, registers this component and its UIFont array with the FontLoader instance.
/// </summary>
public class FontLoaderAgent : MonoBehaviour {
	public UIFont[] fonts;

	void Awake(){
		FontLoader.Instance.RegisterAgent(this);
	}
}
