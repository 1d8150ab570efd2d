/*
 * Builds at most one reward helper per GameEventType, on first request, and keeps it in a
 * dictionary. Later calls return the same instance, with its table and times already computed. A
 * type without a case throws before anything is added, so no entry is stored for it.
 */
using System;
using System.Collections.Generic;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers.GameEventHelpers
{
    public static class HelperLibrary
    {
        private static readonly SortedDictionary<GameEventType, AbstractGameEventHelper> Helpers = new SortedDictionary<GameEventType, AbstractGameEventHelper>();

        public static AbstractGameEventHelper GetInstance(GameEventType eventType)
        {
            AbstractGameEventHelper res;
            if (!Helpers.TryGetValue(eventType, out res))
            {
                switch (eventType)
                {
                    case GameEventType.Dragon:
                        res = new DragonGameEventHelper();
                        break;
                    case GameEventType.Nazgul:
                        res = new NazgulGameEventHelper();
                        break;
                    case GameEventType.Mob:
                        res = new MobsGameEventHelper();
                        break;
                    case GameEventType.Tower:
                        res = new TowerGameEventHelper();
                        break;
                    default:
                        throw new Exception("Unknown case for GameEventType=" + eventType);
                }
                Helpers.Add(eventType, res);
            }
            return res;
        }
    }
}
