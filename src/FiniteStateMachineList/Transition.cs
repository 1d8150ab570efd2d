/*
 * Describes a move to a target state, gated by a condition and carrying actions to run during the
 * switch. The With, And and Or methods return the same instance, so a transition can be built in
 * one chain.
 */
namespace FiniteStateMachineList
{
    using System.Collections.Generic;

    public class Transition
    {
        public State targetState;
        public string name;
        public Condition condition;
        public readonly List<StateAction> actionsList = new List<StateAction>();

        protected Transition(State targetState, string name)
        {
            this.targetState = targetState;
            this.name = name;
        }

        /// <summary>
        /// Tests the condition as set; subclasses override this to add their own gating around the
        /// test.
        /// </summary>
        public virtual bool IsTriggered()
        {
            return this.condition.Test();
        }

        public Transition WithCondition(Condition condition)
        {
            this.condition = condition;
            return this;
        }

        public Transition WithCondition(ConditionDelegate condition)
        {
            return this.WithCondition(new DelegateCondition(condition));
        }

        public Transition WithActions(params StateAction[] actions)
        {
            this.actionsList.AddRange(actions);
            return this;
        }

        /// <summary>
        /// And and Or combine with the existing condition, so WithCondition must come earlier in
        /// the chain.
        /// </summary>
        public Transition And(Condition condition)
        {
            this.condition = this.condition.And(condition);
            return this;
        }

        public Transition Or(Condition condition)
        {
            this.condition = this.condition.Or(condition);
            return this;
        }

        /// <summary>
        /// Factory method, needed because the constructor is protected; subclasses hide it with
        /// their own ToState.
        /// </summary>
        public static Transition ToState(State targetState, string name)
        {
            return new Transition(targetState, name);
        }

        public override string ToString()
        {
            return string.Format("Transition '{0}' to state [{1}]", this.name, this.targetState);
        }
    }
}
