/*
 * On start, shows the message and quest buttons and loads the resource block only in home or
 * castle, and registers the chat view when online.
 */
using UnityEngine;

public class UIElementsActivator : MonoBehaviour 
{
	public GameObject messageButton;
	public GameObject promotionButton;
	public GameObject questButton;
	
	void Start()
	{
		messageButton.SetActive(AccountState.isHomeOrCastle);
		if(AccountState.isHomeOrCastle)
		{
			UIManager.TheMainUI.LoadResourceBlock();		
		}
		
		if(AccountState.isOnline)
		{
			UIManager.TheMainUI.AddViewToList(ChatUI.Instance.gameObject);
		}
		
		questButton.SetActive(AccountState.isHomeOrCastle);
	}
}
