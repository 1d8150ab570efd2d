// Stand-in for PlayMaker (HutongGames.PlayMaker.Actions): the few of PlayMaker's own actions that the host's
// machines use. SendMessage calls a method of the object's components (as PlayMaker's SendMessage does, private
// ones too), with the parameter of its function call if it has one; Wait finishes after its time; PropertyTest finishes once a bool property of one of the object's
// components holds (PlayMaker reads it with GetProperty and tests it with BoolTest, every frame).
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class SendMessage : FsmStateAction
    {
        public FsmOwnerDefault gameObject;
        public FsmString functionName;
        public object parameter;

        public override void OnEnter()
        {
            Fsm.GetOwnerDefaultTarget(gameObject).SendMessage(functionName.Value, parameter);
            Finish();
        }
    }

    public class Wait : FsmStateAction
    {
        public FsmFloat time;
        float startTime;

        public override void OnEnter()
        {
            startTime = Time.time;
        }

        public override void OnUpdate()
        {
            if (Time.time - startTime >= time.Value)
            {
                Finish();
            }
        }
    }

    public class PropertyTest : FsmStateAction
    {
        public FsmOwnerDefault gameObject;
        public FsmString propertyName;

        public override void OnUpdate()
        {
            foreach (Component component in Fsm.GetOwnerDefaultTarget(gameObject).GetComponents<Component>())
            {
                System.Reflection.PropertyInfo property = component.GetType().GetProperty(propertyName.Value);
                if (property != null && (bool)property.GetValue(component, null))
                {
                    Finish();
                }
            }
        }
    }
}
