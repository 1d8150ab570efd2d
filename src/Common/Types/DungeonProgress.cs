/*
 * Mutable pair of a dungeon level number and a next start time. The parameterless constructor
 * starts at level 1 with start time 0.
 */
namespace Common.Types
{
    public class DungeonProgress
    {
        public int LevelNumber;
        public int NextStartTime;

        public DungeonProgress()
            : this(1, 0)
        {
        }

        public DungeonProgress(int levelNumber, int nextStartTime)
        {
            LevelNumber = levelNumber;
            NextStartTime = nextStartTime;
        }
    }
}
