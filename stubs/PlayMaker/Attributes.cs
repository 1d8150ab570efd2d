// Stand-in for PlayMaker (HutongGames.PlayMaker): the attributes that custom actions carry. They are
// editor hints with no effect here.
using System;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// Attribute constructors here drop their arguments, so no category, tooltip, hint or type is
    /// kept.
    /// </summary>
    public enum UIHint
    {
        Variable,
        FsmString,
        FsmInt
    }

    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(string category)
        {
        }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string text)
        {
        }
    }

    public sealed class UIHintAttribute : Attribute
    {
        public UIHintAttribute(UIHint hint)
        {
        }
    }

    public sealed class RequiredFieldAttribute : Attribute
    {
    }

    public sealed class CheckForComponentAttribute : Attribute
    {
        public CheckForComponentAttribute(Type type)
        {
        }
    }

    public sealed class ObjectTypeAttribute : Attribute
    {
        public ObjectTypeAttribute(Type type)
        {
        }
    }
}
