public class ArenaGameManager : BaseGameManager
{
}
