/*
 * Drives a finite state machine that callers step once per frame. Events queued with PushEvent are
 * matched against machine-wide event transitions first. Only when none fires are the current
 * state's own condition transitions polled. Update performs the switch and returns the actions to
 * run: the old state's exit actions, the transition's actions, then the new state's entry actions,
 * or the current state's ongoing actions when nothing fires. RunActions performs that list. Event
 * payloads go into a shared key/value store read through the indexer, and Start or StartFrom runs
 * the initial state's entry actions, which Update never does for the starting state.
 */
namespace FiniteStateMachineList
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class StateMachine
    {
        private bool logEnable;
        private string unitName;
        private State currentState;
        /// <summary>
        /// Known states, used only for lookup by name; transitions reference their target states
        /// directly.
        /// </summary>
        private readonly List<State> states = new List<State>();
        /// <summary>
        /// Key/value data carried by events, written by FindTransitionEvent when an event fires a
        /// transition; it survives state changes until Clear.
        /// </summary>
        private readonly Dictionary<string, object> eventData = new Dictionary<string, object>();
        /// <summary>
        /// Event-driven transitions tested in list order whatever the current state is, so the
        /// first matching one wins.
        /// </summary>
        private readonly List<TransitionEvent> transitionEvents = new List<TransitionEvent>();
        /// <summary>
        /// Pending events in push order. An event stays queued until it fires a transition, is
        /// cleared by name, or Clear runs, so events that are rejected or match nothing wait for
        /// later updates.
        /// </summary>
        private readonly List<EventWithData> events = new List<EventWithData>();

        public StateMachine(params State[] states)
        {
            // The first argument becomes the initial state; calling with no states throws here
            // because states[0] does not exist.
            this.currentState = states[0];
            this.states.AddRange(states);
        }

        public void SetLogData(string unitName, bool logEnable)
        {
            this.unitName = unitName;
            this.logEnable = logEnable;
        }

        /// <summary>
        /// Unlike Start, replaces the initial state, runs its entry actions immediately and adds it
        /// to the lookup list.
        /// </summary>
        public void StartFrom(State state)
        {
            currentState = state;
            foreach (StateAction stateAction in currentState.EntryActions)
            {
                stateAction.Perform();
            }

            this.states.Add(state);            
        }

        public StateMachine AddStates(params State[] states)
        {
            this.states.AddRange(states);
            return this;
        }

        public StateMachine AddEventTransitions(params Transition[] transitionEvents)
        {
            foreach (Transition transition in transitionEvents)
            {
                this.transitionEvents.Add(transition as TransitionEvent);
            }
            return this;
        }

        public object this[string key]
        {
            get
            {
                // Missing keys read as null rather than throwing, so an absent key looks the same
                // as a stored null.
                return this.eventData.ContainsKey(key) ? this.eventData[key] : null;
            }
            set
            {
                this.eventData[key] = value;
            }
        } 

        /// <summary>
        /// Advances the machine one step and performs whatever Update returned, in order.
        /// </summary>
        public void RunActions()
        {
            List<StateAction> actions = this.Update();

            foreach (StateAction stateAction in actions)
            {
                stateAction.Perform();
            }
        } 

        public bool HasEvent(string eventName)
        {
            for (int i = 0; i < this.events.Count; i++)
            {
                if (this.events[i].eventName.Equals(eventName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Data is read as alternating key/value pairs: PushEvent("hit", "damage", 5) stores
        /// eventData["damage"] = 5 once the event fires a transition, and each key must be a
        /// string.
        /// </summary>
        public void PushEvent(string eventName, params object[] data)
        {
            if (this.logEnable)
            {
                string dataString = string.Empty;
                for (int i = 0; i < data.Length; i++)
                {
                    dataString += data[i] == null ? "null" : data[i];
                    dataString += ", ";
                }
                Log.i("Unit: " + this.unitName + ", pushed event: " + eventName + " data: " + dataString);
            }
            this.events.Add(new EventWithData(eventName, data));
        }

        /// <summary>
        /// Removes every queued event with this name; the index advances only when nothing was
        /// removed, because RemoveAt shifts the next item into slot i.
        /// </summary>
        public void ClearEvent(string eventName)
        {
            int i = 0;
            while (i < this.events.Count)
            {
                if (this.events[i].eventName.Equals(eventName))
                {
                    this.events.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        public void Clear()
        {
            this.events.Clear();
            this.eventData.Clear();
        }

        /// <summary>
        /// Runs the current state's entry actions directly, since Update only runs entry actions of
        /// states it switches into.
        /// </summary>
        public StateMachine Start()
        {
            foreach (StateAction action in this.currentState.EntryActions)
            {
                action.Perform();
            }
            return this;
        }

        public string CurrentStateName
        {
            get
            {
                return this.currentState.name;
            }
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name; logs an error and returns null when no
        /// state matches.
        /// </summary>
        public State GetStateByName(string stateName)
        {
            foreach (State state in this.states)
            {
                if (stateName.Equals(state.name))
                {
                    return state;
                }
            }

            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Missed state with name: {0}.", new object[] { stateName });
            return null;
        }

        /// <summary>
        /// Removes only the first transition with this name, logs an error when none matches, and
        /// returns this either way for chaining.
        /// </summary>
        public StateMachine RemoveTransitionEvent(string name)
        {
            for (int i = 0; i < this.transitionEvents.Count; i++)
            {
                TransitionEvent transition = this.transitionEvents[i];
                if (transition.name.Equals(name))
                {
                    this.transitionEvents.RemoveAt(i);
                    return this;
                }
            }

            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Transition event with name {0} was not found.", new object[] { name });
            return this;
        }

        public List<StateAction> Update()
        {
            if (this.logEnable && this.events.Count > 0)
            {
                Log.i("Unit: " + this.unitName + ", events: " + this.events.Count + ", time " + Time.realtimeSinceStartup);
            }

            //Perform transitions
            List<StateAction> actionsList = new List<StateAction>();
            // Queued events take priority over the current state's condition transitions.
            Transition transition = this.FindTransitionEvent();

            if (transition == null)
            {
                transition = this.FindCurrentStateTransition();
            }
            
            if (transition != null)
            {
                if (this.logEnable)
                {
                    Log.i("Unit: " + this.unitName + ", triggered transition: " + transition);
                }

                State targetState = transition.targetState;

                // The order is the old state's exit actions, then the transition's actions, then
                // the new state's entry actions. currentState is switched before the list is
                // returned, so by the time RunActions performs these actions the machine already
                // reports the new state.
                actionsList.AddRange(currentState.ExitActions);
                actionsList.AddRange(transition.actionsList);
                actionsList.AddRange(targetState.EntryActions);

                currentState = targetState;

                return actionsList;
            }

            // With no transition, a new list holding the current state's per-update actions is
            // returned, so changes to the returned list do not touch the state.
            return new List<StateAction>(currentState.CurrentActions);
        }

        /// <summary>
        /// Scans events oldest first. An event the current state rejects is skipped but kept;
        /// otherwise each event transition is tested in registration order. The first hit copies
        /// that event's pairs into eventData, removes that one event and returns the transition, so
        /// at most one event is consumed per update.
        /// </summary>
        private Transition FindTransitionEvent()
        {
            int i = 0; 
            while (i < this.events.Count)
            {
                if (this.currentState.RejectEvent(this.events[i].eventName))
                {
                    i++;
                }
                else
                {
                    foreach (TransitionEvent transitionEvent in this.transitionEvents)
                    {
                        if (transitionEvent.IsTriggered(this.events[i].eventName))
                        {
                            // Steps by two: data {"target", obj, "speed", 3} writes
                            // eventData["target"] = obj and eventData["speed"] = 3.
                            for(int j = 0; j < this.events[i].data.Length; j+=2)
                            {
                                this[(string)this.events[i].data[j]] = this.events[i].data[j + 1];
                            }
 
                            this.events.RemoveAt(i);
                            return transitionEvent;
                        }
                    }
                    // An accepted event that matched no transition also stays queued.
                    i++;
                }
            }
            return null;
        }

        private Transition FindCurrentStateTransition()
        {
            // A state that is not interruptable ignores its own condition transitions, while event
            // transitions checked earlier still apply.
            if (!this.currentState.IsInterruptable())
            {
                return null;
            }

            // The first transition whose condition holds wins, and later ones are not tested in
            // this update.
            foreach (Transition transition in this.currentState.Transitions)
            {
                if (transition.IsTriggered())
                {
                    return transition;
                }
            }

            return null; 
        }

        public override string ToString()
        {
            return string.Format("State: {0}, events: {1}", this.currentState.name, this.events.Count);
        }
    }
}
