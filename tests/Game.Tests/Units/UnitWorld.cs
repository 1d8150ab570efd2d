using System;
using UnityEngine;

namespace Game.Tests.Units
{
    /// <summary>
    /// Builds fight scenes the way a level and its unit prefabs would: a unit's object holds its nav
    /// agent, enemies collector, animation runner, sounds and unit script; its model child holds the
    /// Animation and the AnimationDelegate through which the clips' events reach the unit.
    /// </summary>
    internal static class UnitWorld
    {
        public static readonly UnitType[] Heroes = { UnitType.Hero };
        public static readonly UnitType[] Enemies = { UnitType.Enemy };

        public static T Unit<T>(string name, Vector3 position, UnitType[] targets) where T : BaseUnit
        {
            GameObject go = new GameObject(name);
            go.transform.position = position;
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<EnemiesCollector>().targetEnemyTypes = targets;
            BaseUnitAnimationRunner runner = go.AddComponent<BaseUnitAnimationRunner>();
            go.AddComponent<SoundEffects>();
            GameObject model = new GameObject("Model");
            model.transform.parent = go.transform;
            model.AddComponent<Animation>();
            model.AddComponent<AnimationDelegate>().animationRunner = runner;
            T unit = go.AddComponent<T>();
            unit.armor = model;
            BaseEnemy enemy = unit as BaseEnemy;
            if (enemy != null)
            {
                enemy.hudHealthBarPrefab = (GameObject)Resources.Load("EnemyHealthBar");
            }
            return unit;
        }

        public static Special Special(string name, params object[] parameters)
        {
            Special special = new Special(name, 0);
            for (int i = 0; i < parameters.Length; i += 2)
            {
                special.parameters.Add(new Special.Param { name = (string)parameters[i], value = Convert.ToSingle(parameters[i + 1]) });
            }
            return special;
        }

        /// <summary>An event of the clip playing on the unit's model, as the engine raises it.</summary>
        public static void AnimationEvent(BaseUnit unit, string eventName)
        {
            unit.armor.SendMessage("OnAnimationEvent", eventName);
        }
    }
}
