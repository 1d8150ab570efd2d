/*
 * Static disconnect-alert entry point that connection code can call.
 */
using UnityEngine;
using Epic.DataCommon;
using Epic.DataCommon.Types;

public static class ConnectionErrorAlerts 
{
	public static void ShowDisconnectAlert()
	{
	}
}
