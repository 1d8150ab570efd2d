/*
 * Opens the party selection screen for one slot. A click shows a loading alert and requests the
 * hero list. A successful reply loads the ChooseParty screen with this button's index and passes
 * it the friended accounts and the mercenary ids.
 */
using System.Collections;
using Epic.DataCommon.Types;
using UnityEngine;
using ExitGames.Client.Photon;

public class OpenTavernButton : MonoBehaviour
{
	public int index;

	public void OnClick()
	{
		AlertManager.ShowLoadingAlert(null);
		TavernScreen.GetHeroes(new OperationHandler(ProcessHeroes));
	}

	public void ProcessHeroes(OperationResponse response)
	{
		AlertManager.HideAlert();
		// On a non-zero return code the loading alert is simply closed and nothing opens.
		if (response.ReturnCode == 0)
		{
			PartyScreen party = ScreenController.LoadScreen(NPC.ScreenNames.ChooseParty,
                new object[]{index}).GetComponent<PartyScreen>();

			party.SetHeroes(
				(System.Collections.ArrayList)response.Parameters[(byte)ParameterCode.AccountsFriended],
				(System.Collections.ArrayList)response.Parameters[(byte)ParameterCode.MercenaryIDs],
				Mercenaries.None);
		}
	}
}
