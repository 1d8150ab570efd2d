/*
 * Calls CustomNetwork.Connect on Start and logs a line from OnConnectedToMaster.
 */
using UnityEngine;

public class ConnectToMasterServer : MonoBehaviour {
    void Start() {
        CustomNetwork.Connect();
    }

    void OnConnectedToMaster() {
        Log.i( "Connected." );
    }
}
