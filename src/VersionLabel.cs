/*
 * Rewrites the label every frame with the bundle version, bundle identifier and Photon server
 * address, one per line.
 */
using UnityEngine;

public class VersionLabel : MonoBehaviour 
{
    public UILabel vLabel;

	void Update () 
    {
        vLabel.text = string.Format("{0}\n{1}\n{2}", CurrentBundleVersion.version, CurrentBundleVersion.identifier, PhotonNetwork.networkingPeer.ServerAddress);
	}
}
