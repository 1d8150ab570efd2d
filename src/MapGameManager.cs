/// <summary>
/// The world map's manager: the map has no hero or party (MapController runs it), so starting only
/// ends the loading; the connection and the home room are kept while the player picks a level.
/// </summary>
public class MapGameManager : BaseGameManager
{
    protected override void Init()
    {
        initialized = true;
        SceneLoader.HideIfLoadingComplete();
    }
}
