/*
 * Reuses ScorpionBoss behaviour with ChooseSpecial overridden to always return null.
 */
using FiniteStateMachineList;
using UnityEngine;


public class ScorpionEnemy : ScorpionBoss
{

    protected override Special ChooseSpecial()
    {
        return null;
    }

}
