/*
 * Base action type: Perform throws unless a subclass overrides it.
 */
using System;

namespace FiniteStateMachineList {
    public class StateAction {
        public StateAction(){

        }
        public virtual bool Perform(){
            throw new Exception("Action is not implemented");
        }
    }
}
