/*
 * Provides a condition that inverts the wrapped condition, testing it again on each call to Test.
 */
namespace FiniteStateMachineList
{
    public class NotCondition : Condition
    {
        private Condition _condition;

        public NotCondition(Condition condition)
        {
            _condition = condition;
        }

        public override bool Test()
        {
            return !_condition.Test();
        }
    }
}
