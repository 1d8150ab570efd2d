/*
 * Extension method that turns a game event type into its job subtype through a switch, so callers
 * can write eventType.GetJobType().
 */
using Epic.DataCommon.Types;

namespace Common.Types
{
    public static class GameEventTypeExt
    {
        /// <summary>
        /// Maps an event type to its job subtype. Events with no matching subtype fall through to
        /// None.
        /// </summary>
        public static JobSubType GetJobType(this GameEventType eventType)
        {
            // The six cases match the six event types that EnumTypes.GeGameEventType can return,
            // so any non-null result from that method gets a subtype other than None here.
            switch (eventType)
            {
                case GameEventType.Dragon:
                    {
                        return JobSubType.Dragon;
                    }

                case GameEventType.Mob:
                    {
                        return JobSubType.Mob;
                    }

                case GameEventType.Nazgul:
                    {
                        return JobSubType.Nazgul;
                    }

                case GameEventType.RaidBoss:
                    {
                        return JobSubType.RaidBoss;
                    }

                case GameEventType.Tower:
                    {
                        return JobSubType.Tower;
                    }

                case GameEventType.DarkTower:
                    {
                        return JobSubType.DarkTower;
                    }

                default:
                    {
                        break;
                    }
            }

            // Each listed case returns early, so only unlisted event types reach this line.
            return JobSubType.None;
        }//GetJobType()
    }
}
