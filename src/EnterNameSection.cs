/*
 * Validates a typed hero name on the client, then asks the server to set it, and on success
 * records the name in account state and moves the menu to the leader choice. OnCreateClick turns
 * each validation error into a localized alert and returns before any request is sent. Otherwise
 * it shows a loading alert and sends ChangeNameOp with a success handler and a failure handler,
 * both of which hide that alert first. Any failure code from the server is reported to the player
 * as the name already being taken.
 */
using Common.Helpers;
using Common.Operations.RequestAndResponse;
using Common.Types;
using static CustomNetwork.Operations;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Operations.CustomOperations;
using UnityEngine;

public class EnterNameSection : MonoBehaviour
{
    [SerializeField]
    private UIInput heroNameInput;
    [SerializeField]
    private ChooseHeroMenu _menu;

    private void OnCreateClick()
    {
        UserHelper.ErrorCode result = UserHelper.IsValidUsername(heroNameInput.text);                
        if (result != UserHelper.ErrorCode.Succsess)
        {
            // A result code not handled by the switch leaves this empty, so the alert shows only
            // its title.
            var message = string.Empty;
            switch (result)
            {
                case UserHelper.ErrorCode.Format:
                    message = Language.Get("MainMenu.Alert.Nickname.Format");
                    break;
                case UserHelper.ErrorCode.Reserved:
                case UserHelper.ErrorCode.Banned:
                    message = Language.Get("MainMenu.Alert.Nickname.NotAllowed");
                    break;
                case UserHelper.ErrorCode.Length:
                    // The bounds shown to the player are these literal arguments, not values read
                    // back from the validator.
                    message = Language.GetFormatted("MainMenu.Alert.Nickname.Length", 3, 12);
                    break;
            }
            AlertManager.ShowAlert(Language.Get("MainMenu.Alert.Nickname.title"), message);
            return;
        }
        Obravel.ClientServerAPI.Utils.Log.i("[ChooseHeroMenu] OnCreateClick");
        AlertManager.ShowLoadingAlert(null, 30);
        ChangeNameOp.SendRequest(OnChangeNameHandler, new ChangeNameRequest(heroNameInput.text), OnChangeNameFail);
    }

    private void OnChangeNameFail(short returnCode)
    {
        AlertManager.HideLoadingAlert();
        AlertManager.ShowAlert(Language.Get("MainMenu.Alert.Nickname.title"), Language.Get("MainMenu.Alert.Nickname.Used"));
    }

    private void OnChangeNameHandler(global::Common.Operations.RequestAndResponse.ChangeNameResponse response)
    {
        AlertManager.HideLoadingAlert();
        // The stored name is read again from the input field, not from the response, so it
        // reflects the field's text when the reply arrives.
        AccountState.UserInfo.PartyName = heroNameInput.text;
        PhotonNetwork.player.name = AccountState.UserInfo.PartyName;

        AccountState.LocalSettings.NameChosen = true;
        // The device-level name is updated only when this device's saved user is the account that
        // just chose the name.
        if (AccountState.LocalSettings.DeviceUserId == AccountState.UserInfo.Id)
        {
            AccountState.LocalSettings.DeviceUserName = AccountState.UserInfo.PartyName;
        }

        // Registration is logged as Facebook when that credential is connected, otherwise as
        // Guest.
        LoginInfoKind chosenLoginType = CredentialsManager.Instance.IsConnected(LoginInfoKind.Facebook) ? LoginInfoKind.Facebook : LoginInfoKind.Guest;
        Statistics.AddRegistrationEvent(chosenLoginType);
        Statistics.AddFlurryEvent("Registration", "LoginType", chosenLoginType.ToString());
        _menu.ShowChooseLeader();
    }
}
