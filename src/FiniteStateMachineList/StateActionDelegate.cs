/*
 * Parameterless callback with no result, for an action that a state runs.
 */
namespace FiniteStateMachineList
{
    public delegate void StateActionDelegate();
}
