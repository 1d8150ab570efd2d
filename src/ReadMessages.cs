/*
 * Button handler that opens the message list of its configured category.
 */
using UnityEngine;
using Epic.DataCommon.Types;

public class ReadMessages : MonoBehaviour
{
	public PersonalMessagesUI messageUI;
    public GameMessageType messageType;
	
	void OnClick()
	{
		messageUI.ShowMessages (messageType);
    }
}
