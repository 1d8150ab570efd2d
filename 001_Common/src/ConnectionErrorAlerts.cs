using UnityEngine;
using Data.Core;
using UI.Buttons;
using Data;
using UI.Buttons.Arguments;
using Epic.DataCommon;
using Epic.DataCommon.Types;
using Data.CommonProtocol;
using UI.Buttons.Resources;

public static class ConnectionErrorAlerts 
{
	/// <summary>
	/// Shows nothing for now. Callers can call it with no effect.
	/// </summary>
	public static void ShowDisconnectAlert()
	{
	}
}
