/// <summary>
/// The dragon's raid arena. Its room is the raid's own, named by the id drawn when the party
/// entered; the dragon's level is the one it is fought at.
/// </summary>
public class DragonArenaGameManager : NetworkGameManager
{
    public static int dragonLevel;
    public static string dragonRoomId;
}
