using Common.Operations.DataTransferObjects;
using Obravel.ClientServerAPI.Utils;

/// <summary>
/// Receives what the typed operations hand on after each reply: every operation sends its
/// changed properties here (CustomBaseOperation).
/// </summary>
public class PhotonPeerListener
{
    private static readonly PhotonPeerListener instance = new PhotonPeerListener();

    public static PhotonPeerListener Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// A reply that changes nothing leaves every field null and logs nothing.
    /// </summary>
    public void UpdateChangedProperties(ChangePropertiesDTO changes)
    {
        if (changes.ChangeGold != null || changes.ChangeCrystal != null || changes.ChangeTeeth != null || changes.ChangeReputation != null)
            Obravel.ClientServerAPI.Utils.Log.i("Updating stats gold = {0} crystal = {1} teeth = {2} reputation = {3}",
                changes.ChangeGold, changes.ChangeCrystal, changes.ChangeTeeth, changes.ChangeReputation);
    }
}
