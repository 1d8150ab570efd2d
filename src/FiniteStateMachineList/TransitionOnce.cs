/*
 * Transition that fires at most once: after its condition first passes, it reports false on every
 * later call.
 */
namespace FiniteStateMachineList
{
    public class TransitionOnce : Transition
    {
        private bool canTrigger;

        private TransitionOnce(State targetState, string name)
            : base(targetState, name)
        {
            this.canTrigger = true;
        }

        public override bool IsTriggered()
        {
            if (!this.canTrigger)
            {
                return false;
            }

            // The condition is still tested on every call until it first succeeds, and a false
            // result leaves the transition armed.
            bool isTriggered = base.IsTriggered();
            if (isTriggered)
            {
                this.canTrigger = false;
                return true;
            }
            return false;
        }

        public static new Transition ToState(State targetState, string name)
        {
            return new TransitionOnce(targetState, name);
        }
    }
}
