// Stand-in for PlayMaker: the component that runs a state machine on its GameObject. The machine starts
// in its first state when the component starts (a disabled one waits until it is enabled) and runs its
// actions every frame.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    readonly Fsm fsm = new Fsm();

    public Fsm Fsm
    {
        get { return fsm; }
    }

    public FsmVariables FsmVariables
    {
        get { return fsm.variables; }
    }

    void Start()
    {
        fsm.Start(gameObject);
    }

    void Update()
    {
        fsm.Update();
    }
}
