/*
 * Transition fired by named events instead of polled state. OnEvents builds one condition per name
 * and ORs them together. IsTriggered(eventName) records the incoming name on the transition before
 * testing, so each condition compares its own name against that recorded value, ignoring case.
 */
namespace FiniteStateMachineList
{
    using System;
    public class TransitionEvent : Transition
    {
        private string[] eventNames;
        /// <summary>
        /// Last event name offered through IsTriggered; every EventCondition of this transition
        /// reads it.
        /// </summary>
        private string triggeredEvent;

        private TransitionEvent(State targetState, string name)
            : base(targetState, name)
        {
        }

        public bool IsTriggered(string eventName)
        {
            this.triggeredEvent = eventName;
            return this.IsTriggered();
        }

        /// <summary>
        /// Replaces any earlier condition; And or Or applied afterwards extend this event test.
        /// </summary>
        public Transition OnEvents(params string[] eventNames)
        {
            this.eventNames = eventNames;
            EventCondition[] conditions = new EventCondition[eventNames.Length];
            for (int i = 0; i < eventNames.Length; i++)
            {
                conditions[i] = new EventCondition(this, eventNames[i]);
            }
            this.condition = new OrCondition(conditions);
            return this;
        }

        public static new TransitionEvent ToState(State targetState, string name)
        {
            return new TransitionEvent(targetState, name);
        }

        public override string ToString()
        {
            return string.Format("Transition to state {0} on events {1}", this.targetState, string.Join(", ", this.eventNames));
        }

        private class EventCondition : Condition
        {
            private TransitionEvent transition;
            private string eventName;

            public EventCondition(TransitionEvent transition, string eventName)
            {
                this.transition = transition;
                this.eventName = eventName;
            }

            public override bool Test()
            {
                // For example, a condition for "Hit" passes when "hit" was pushed.
                return string.Equals(eventName, this.transition.triggeredEvent, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
