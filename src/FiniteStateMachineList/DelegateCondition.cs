/*
 * Provides a condition whose Test returns whatever the supplied delegate returns on each call.
 */
namespace FiniteStateMachineList
{
    public class DelegateCondition : Condition
    {
        private ConditionDelegate _del;

        public DelegateCondition(ConditionDelegate del)
        {
            _del = del;
        }

        public override bool Test()
        {
            return _del();
        }
    }
}
