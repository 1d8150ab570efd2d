/*
 * Provides a condition whose Test always returns true.
 */
namespace FiniteStateMachineList
{
    public class TrueCondition : Condition
    {
        public override bool Test()
        {
            return true;
        }
    }
}
