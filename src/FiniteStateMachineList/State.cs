using System;
using System.Collections.Generic;
namespace FiniteStateMachineList {
    /// <summary>
    /// Fluent builder: every mutator returns this, so calls can chain after WithName.
    /// </summary>
    public class State {
        public string name;
        public List<string> interruptEvents = new List<string>();
        private List<StateAction> actions = new List<StateAction>();
        private List<StateAction> entryActions = new List<StateAction>();
        private List<StateAction> exitActions = new List<StateAction>();
        private List<Transition> transitions = new List<Transition>();
        
        /// <summary>
        /// Private, so states are created through WithName. Passing a null array throws in
        /// AddRange.
        /// </summary>
        private State(string name,params string[] interruptEvents){

            this.interruptEvents.AddRange(interruptEvents);
            this.name = name;
        }

        #region public accessor fields
        /// <summary>
        /// These return the live lists, so edits made through them change the state itself.
        /// </summary>
        public List<StateAction> EntryActions {
            get { return entryActions;}
        }
        public List<StateAction> CurrentActions {
            get { return actions;}
        }
        public List<StateAction> ExitActions {
            get { return exitActions;}
        }
        public List<Transition> Transitions {
            get { return transitions;}
        }
        #endregion
        #region methods
        /// <summary>
        /// Only the action and transition lists are emptied; the name and interrupt events stay.
        /// </summary>
        public State Clear(){
            entryActions.Clear();
            actions.Clear();
            exitActions.Clear();
            transitions.Clear();
            return this;
        }
        /// <summary>
        /// clear entry actions and append new ones to list
        /// </summary>
        /// <param name="entryActions">entry actions.</param>
        public State ResetEntryActions(params StateAction[] entryActions){
            // The list is cleared first, so calling a Reset with no arguments just empties it.
            this.entryActions.Clear();
            return AddEntryActions(entryActions);
        }
        /// <summary>
        /// clear current actions and append new ones to list
        /// </summary>
        /// <param name="currentActions">current actions.</param>
        public State ResetCurrentActions(params StateAction[] currentActions){
            actions.Clear();
            return AddCurrentActions(currentActions);
        }
        /// <summary>
        /// clear exit actions and append new ones to list
        /// </summary>
        /// <param name="exitActions">exit actions.</param>
        public State ResetExitActions(params StateAction[] exitActions){
            this.exitActions.Clear();
            return AddExitActions(exitActions);
        }
        /// <summary>
        /// remove specific interrupt events from current list.
        /// </summary>
        /// <param name="eventNames">interrupt events.</param>
        public State RemoveInterruptEvents(params string[] eventNames){
            foreach (string eventName in eventNames) {
                // List.Remove drops only the first match, and names that are not present are
                // ignored.
                interruptEvents.Remove(eventName);
            }
            return this;
        }
        /// <summary>
        /// append new interrupt events to list.
        /// </summary>
        /// <param name="eventNames">interrupt events.</param>
        public State AddInterruptEvents(params string[] eventNames){
            foreach (string eventName in eventNames) {
                // Duplicates are kept, so a name added twice needs two removals.
                interruptEvents.Add(eventName);
            }
            return this;
        }
        /// <summary>
        /// append new entry actions to list
        /// </summary>
        /// <param name="entryActions">entry actions.</param>
        public State AddEntryActions(params StateAction[] entryActions){
            this.entryActions.AddRange(entryActions);
            return this;
        }
        /// <summary>
        /// append new current actions to list
        /// </summary>
        /// <param name="actions">current actions.</param>
        public State AddCurrentActions(params StateAction[] actions){
            this.actions.AddRange(actions);
            return this;
        }
        /// <summary>
        /// append new exit actions to list
        /// </summary>
        /// <param name="exitActions">exit actions.</param>
        public State AddExitActions(params StateAction[] exitActions){
            this.exitActions.AddRange(exitActions);
            return this;
        }
        /// <summary>
        /// append new transitions to list
        /// </summary>
        /// <param name="transitions">transitions.</param>
        public State AddTransitionsAfter(params Transition[] transitions){
            this.transitions.AddRange(transitions);
            return this;
        }
        /// <summary>
        /// insert new transitions to list, so it has higher priority.
        /// </summary>
        /// <param name="transitions">transitions.</param>
        public State AddTransitionsBefore(params Transition[] transitions){
            // New transitions go ahead of the existing ones in the given order: [A] plus [B,C]
            // gives [B,C,A].
            this.transitions.InsertRange( 0, transitions );
            return this;
        }
        /// <summary>
        /// Removes only the first transition with this name and logs a warning when none matches.
        /// </summary>
        public State RemoveTransition(string name){
            for (int i = 0; i < transitions.Count; i++) {
                if(transitions[i].name.Equals(name)){
                    transitions.RemoveAt(i);
                    return this;
                }
            }
            Log.w("Failed to find transition "+name+" in state: "+ToString());
            return this;
        }
        #endregion
        #region public methods
        /// <summary>
        /// An empty list rejects nothing; otherwise any event not in the list is rejected. A null
        /// eventName throws.
        /// </summary>
        public bool RejectEvent(string eventName){
            foreach (string s in interruptEvents) {
                if(eventName.Equals(s)){
                    return false;
                }
            }
            // Reached only when no listed name matched.
            return interruptEvents.Count > 0;
        }
        /// <summary>
        /// True only when there are no interrupt events, which is when RejectEvent accepts every
        /// event.
        /// </summary>
        public bool IsInterruptable(){
            return interruptEvents.Count == 0;
        }
        #endregion
        #region static helper methods.
        public static State WithName(string name,params string[] interruptEvents){
            return new State(name,interruptEvents);
        }
        #endregion
        #region Object override methods
        public override string ToString () {
            return string.Format ("'{0}' interrupt event '{1}'",name,string.Join(",",interruptEvents.ToArray()));
        }
        #endregion
    }
}
