// Stand-in for PlayMaker (HutongGames.PlayMaker): the variables an action reads and writes. An action's
// field may hold its own value or one of the machine's named variables (FsmVariables), which scripts
// fill at run time.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmBool
    {
        public bool Value;

        public static implicit operator FsmBool(bool value)
        {
            return new FsmBool { Value = value };
        }
    }

    public class FsmFloat
    {
        public float Value;

        public static implicit operator FsmFloat(float value)
        {
            return new FsmFloat { Value = value };
        }
    }

    public class FsmInt
    {
        public int Value;

        public static implicit operator FsmInt(int value)
        {
            return new FsmInt { Value = value };
        }
    }

    public class FsmString
    {
        public string Value;

        public static implicit operator FsmString(string value)
        {
            return new FsmString { Value = value };
        }
    }

    public class FsmObject
    {
        public Object Value;
    }

    public class FsmGameObject
    {
        public GameObject Value;
    }

    /// <summary>Names the machine's owner, or another object when gameObject is set.</summary>
    public class FsmOwnerDefault
    {
        public FsmGameObject gameObject;
    }

    /// <summary>The machine's named variables; a name asked for the first time gets a new, empty one.</summary>
    public class FsmVariables
    {
        readonly Dictionary<string, FsmObject> objects = new Dictionary<string, FsmObject>();
        readonly Dictionary<string, FsmGameObject> gameObjects = new Dictionary<string, FsmGameObject>();

        public FsmObject GetFsmObject(string name)
        {
            FsmObject variable;
            if (!objects.TryGetValue(name, out variable))
            {
                objects[name] = variable = new FsmObject();
            }
            return variable;
        }

        public FsmGameObject GetFsmGameObject(string name)
        {
            FsmGameObject variable;
            if (!gameObjects.TryGetValue(name, out variable))
            {
                gameObjects[name] = variable = new FsmGameObject();
            }
            return variable;
        }
    }
}
