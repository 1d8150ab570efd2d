/*
 * Provides a condition that is true when any of its conditions passes, and stops at the first that
 * does.
 */
namespace FiniteStateMachineList
{
    public class OrCondition : Condition
    {
        private Condition[] conditions;

        public OrCondition(params Condition[] conditions)
        {
            this.conditions = conditions;
        }

        public override bool Test()
        {
            // An empty conditions array gives false.
            foreach (Condition condition in conditions)
            {
                if (condition.Test())
                    return true;
            }
            return false;
        }
    }
}
