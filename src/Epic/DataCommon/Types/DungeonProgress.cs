/*
 * Holds a dungeon level number and next start time as public mutable fields; the parameterless
 * constructor starts at level 1 with time 0.
 */
using System;

namespace Epic.DataCommon.Types {
    public class DungeonProgress {
        #region Public fields

        public Int32 LevelNumber;
        public Int32 NextStartTime;

        #endregion

        #region Ctor

        public DungeonProgress() : this( 1, 0 ) {
        }

        public DungeonProgress( Int32 levelNumber, Int32 nextStartTime ) {
            LevelNumber = levelNumber;
            NextStartTime = nextStartTime;
        }

        #endregion
    }
}
