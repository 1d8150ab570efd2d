/*
 * Parameterless callback that returns a bool for a state machine's condition check.
 */
namespace FiniteStateMachineList
{
    public delegate bool ConditionDelegate();
}
