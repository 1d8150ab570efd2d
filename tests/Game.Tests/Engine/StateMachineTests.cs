/*
 * Checks the finite state machine by recording in _done the order in which state and transition
 * actions run. States carry entry, current and exit actions plus condition transitions. The
 * machine holds event transitions, a queue of named events with their data, and the current state.
 * Conditions, once-only transitions and the errors raised by incomplete parts are checked
 * separately.
 */
using System;
using System.Collections.Generic;
using FiniteStateMachineList;
using Xunit;

namespace Game.Tests.Engine
{
    /// <summary>
    /// The finite state machine that drives the units: states with their actions, transitions on conditions and
    /// on events, and its error paths.
    /// </summary>
    public class StateMachineTests
    {
        /// <summary>
        /// Action log in run order; xUnit builds a new instance per test, so it starts empty each
        /// time.
        /// </summary>
        private readonly List<string> _done = new List<string>();

        private StateAction Note(string text)
        {
            return new DelegateAction(() => _done.Add(text));
        }

        [Fact]
        public void UnitGoesFromIdleToRunOnItsConditionAndAttacksOnAnEventWithItsData()
        {
            // The delegate reads seen each time it is tested, so flipping it between calls opens
            // the transition.
            bool seen = false;
            State idle = State.WithName("idle").AddEntryActions(Note("enter idle")).AddCurrentActions(Note("idling")).AddExitActions(Note("leave idle"));
            State run = State.WithName("run").AddEntryActions(Note("enter run")).AddCurrentActions(Note("running"));
            State attack = State.WithName("attack").AddEntryActions(Note("enter attack"));
            idle.AddTransitionsAfter(Transition.ToState(run, "chase").WithCondition(new DelegateCondition(() => seen)).WithActions(Note("chase")));
            StateMachine machine = new StateMachine(idle, run, attack)
                .AddEventTransitions(TransitionEvent.ToState(attack, "hit").OnEvents("attack", "strike"));

            // Start runs idle's entry action, and the first RunActions only idles because seen is
            // false. The second call fires chase, running leave idle, chase and enter run in that
            // order, without idling. The third call runs the run state's current action. The last
            // call, after the event is pushed, enters attack without running.
            machine.Start();
            machine.RunActions();
            seen = true;
            machine.RunActions();
            machine.RunActions();
            // Event names match whatever their case.
            machine.PushEvent("ATTACK", "target", "orc");
            machine.RunActions();

            Assert.Equal(new[] { "enter idle", "idling", "leave idle", "chase", "enter run", "running", "enter attack" }, _done);
            Assert.Equal("attack", machine.CurrentStateName);
            // The event's data stays readable by key after the event is handled, an unknown key
            // reads null, and the handled event is no longer queued.
            Assert.Equal("orc", machine["target"]);
            Assert.Null(machine["missing"]);
            Assert.False(machine.HasEvent("ATTACK"));
        }

        [Fact]
        public void StateWithInterruptEventsKeepsOtherEventsQueuedAndIgnoresItsConditions()
        {
            // The second name makes wake stunned's interrupt event. While stunned, move stays
            // queued and the always-true transition does not fire; wake then moves the machine to
            // idle. move is still queued afterwards until ClearEvent removes it.
            State stunned = State.WithName("stunned", "wake");
            State idle = State.WithName("idle");
            stunned.AddTransitionsAfter(Transition.ToState(idle, "always").WithCondition(new TrueCondition()));
            StateMachine machine = new StateMachine(stunned, idle).AddEventTransitions(
                TransitionEvent.ToState(idle, "to idle").OnEvents("move"),
                TransitionEvent.ToState(idle, "woken").OnEvents("wake"));

            machine.PushEvent("move");
            machine.RunActions();
            Assert.Equal("stunned", machine.CurrentStateName);
            Assert.True(machine.HasEvent("move"));

            machine.PushEvent("wake");
            machine.RunActions();
            Assert.Equal("idle", machine.CurrentStateName);
            Assert.True(machine.HasEvent("move"));

            machine.ClearEvent("move");
            Assert.False(machine.HasEvent("move"));
        }

        [Fact]
        public void TransitionsAreTriedInTheirOrderAndRemovedByName()
        {
            State a = State.WithName("a");
            State b = State.WithName("b");
            State c = State.WithName("c");
            // Transitions added before are tried ahead of those added after, so Update goes to c
            // even though both conditions hold.
            a.AddTransitionsAfter(Transition.ToState(b, "to b").WithCondition(new TrueCondition()))
                .AddTransitionsBefore(Transition.ToState(c, "to c").WithCondition(new TrueCondition()));
            StateMachine machine = new StateMachine(a, b, c).AddEventTransitions(TransitionEvent.ToState(b, "on e").OnEvents("e"));

            machine.Update();
            Assert.Equal("c", machine.CurrentStateName);

            // A name that is not there removes nothing.
            a.RemoveTransition("none").RemoveTransition("to c");
            // Removal on the machine chains the same way; an unknown name is ignored, and no
            // transition remains for event e.
            machine.RemoveTransitionEvent("none").RemoveTransitionEvent("on e");
            // StartFrom restarts in a, whose only remaining transition leads to b.
            machine.StartFrom(a);
            machine.PushEvent("e");
            machine.RunActions();
            // Left by its condition; the event, with no transition left, stays queued.
            Assert.Equal("b", machine.CurrentStateName);
            Assert.True(machine.HasEvent("e"));
            Assert.Null(machine.GetStateByName("d"));
        }

        [Fact]
        public void TransitionOnceFiresOnlyTheFirstTimeItsConditionHolds()
        {
            bool open = false;
            Transition once = TransitionOnce.ToState(State.WithName("b"), "once").WithCondition(new DelegateCondition(() => open));

            // A TransitionOnce reports false while its condition is false, true the first time it
            // holds, and false after that even though the condition still holds.
            Assert.False(once.IsTriggered());
            open = true;
            Assert.True(once.IsTriggered());
            Assert.False(once.IsTriggered());
        }

        [Fact]
        public void ConditionsCombine()
        {
            Condition yes = new TrueCondition();
            Condition no = new NotCondition(yes);

            // An OrCondition with no parts tests false. On a transition, Or and And combine with
            // its own condition, so (not yes, or yes) and yes is true.
            Assert.False(yes.And(no).Test());
            Assert.True(no.Or(yes).Test());
            Assert.False(new OrCondition().Test());
            Assert.True(Transition.ToState(State.WithName("a"), "t").WithCondition(no).Or(yes).And(yes).IsTriggered());
        }

        [Fact]
        public void IncompleteConditionsActionsAndEventDataThrowWhenTheyRun()
        {
            // The base Condition and StateAction, and an And missing one side, throw a plain
            // Exception when run. A transition with no condition throws NullReferenceException.
            Assert.Throws<Exception>(() => new Condition().Test());
            Assert.Throws<Exception>(() => new AndCondition { conditionOne = new TrueCondition() }.Test());
            Assert.Throws<Exception>(() => new StateAction().Perform());
            Assert.Throws<NullReferenceException>(() => Transition.ToState(State.WithName("a"), "no condition").IsTriggered());

            // Event data is read as key and value pairs.
            State target = State.WithName("b");
            StateMachine machine = new StateMachine(State.WithName("a"), target)
                .AddEventTransitions(TransitionEvent.ToState(target, "t").OnEvents("e"));
            // The single data item has no value to pair with. PushEvent accepts it, and the error
            // is thrown only when RunActions reads the data.
            machine.PushEvent("e", "key");
            Assert.Throws<IndexOutOfRangeException>(() => machine.RunActions());
        }
    }
}
