// Stand-in for the Photon client library (ExitGames.Client.Photon): its Hashtable, the table type
// that operations carry. Written from the game's callers.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
    }
}
