/*
 * Provides a state action that runs the supplied delegate and then returns true.
 */
namespace FiniteStateMachineList
{
    public class DelegateAction : StateAction
    {
        private StateActionDelegate _del;

        public DelegateAction(StateActionDelegate del)
        {
            _del = del;
        }

        public override bool Perform()
        {
            _del();
            return true;
        }
    }
}
