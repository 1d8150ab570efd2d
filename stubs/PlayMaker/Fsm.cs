// Stand-in for PlayMaker (HutongGames.PlayMaker): the state machine. Scenes are not authored here, so the
// host builds a machine in code: Fsm.AddState(name, actions...).AddTransition(eventName, toState). The
// first state added is the start state, entered when the PlayMakerFSM starts. Entering a state runs
// OnEnter of its actions in order; each frame the unfinished ones get OnUpdate; once every action has
// called Finish, the state sends FINISHED. An event that the active state has a transition for runs
// OnExit of its actions and enters the target state; other events are ignored.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmState
    {
        public readonly string Name;
        public readonly FsmStateAction[] Actions;
        internal readonly Dictionary<string, string> transitions = new Dictionary<string, string>();

        internal FsmState(string name, FsmStateAction[] actions)
        {
            Name = name;
            Actions = actions;
        }

        public FsmState AddTransition(string eventName, string toState)
        {
            transitions[eventName] = toState;
            return this;
        }
    }

    public class Fsm
    {
        public const string Finished = "FINISHED";

        readonly List<FsmState> states = new List<FsmState>();
        internal readonly FsmVariables variables = new FsmVariables();
        internal GameObject owner;

        public FsmState ActiveState { get; private set; }

        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            FsmState state = new FsmState(name, actions);
            states.Add(state);
            return state;
        }

        /// <summary>The object an FsmOwnerDefault names: the machine's owner unless it names another.</summary>
        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null)
            {
                return null;
            }
            return ownerDefault.gameObject == null ? owner : ownerDefault.gameObject.Value;
        }

        public void Event(string eventName)
        {
            string target;
            if (ActiveState == null || !ActiveState.transitions.TryGetValue(eventName, out target))
            {
                return;
            }
            foreach (FsmStateAction action in ActiveState.Actions)
            {
                action.OnExit();
            }
            Enter(states.Find(s => s.Name == target));
        }

        internal void Start(GameObject owner)
        {
            this.owner = owner;
            if (ActiveState == null && states.Count > 0)
            {
                Enter(states[0]);
            }
        }

        internal void Update()
        {
            FsmState state = ActiveState;
            if (state == null)
            {
                return;
            }
            foreach (FsmStateAction action in state.Actions)
            {
                if (!action.finished)
                {
                    action.OnUpdate();
                    if (ActiveState != state)
                    {
                        return;
                    }
                }
            }
            SendFinishedIfDone(state);
        }

        void Enter(FsmState state)
        {
            ActiveState = state;
            foreach (FsmStateAction action in state.Actions)
            {
                action.Fsm = this;
                action.finished = false;
                action.OnEnter();
                if (ActiveState != state)
                {
                    return;
                }
            }
            SendFinishedIfDone(state);
        }

        void SendFinishedIfDone(FsmState state)
        {
            if (System.Array.TrueForAll(state.Actions, a => a.finished))
            {
                Event(Finished);
            }
        }
    }
}
