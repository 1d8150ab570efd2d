// Stand-in for PlayMaker (HutongGames.PlayMaker): the base of an action. A new action starts from its
// Reset values, as one added in the editor does; the host then sets its fields.
namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        internal bool finished;

        protected FsmStateAction()
        {
            Reset();
        }

        public Fsm Fsm { get; internal set; }

        public virtual void Reset()
        {
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnExit()
        {
        }

        /// <summary>The action is done; when every action of the state is, the state sends FINISHED.</summary>
        public void Finish()
        {
            finished = true;
        }
    }
}
