/*
 * Defines a stationary enemy whose only activity is the heal special started in Awake. While that
 * special runs, each frame restores hit points on healTarget in proportion to the target's base
 * maximum. A hit from anything other than an ArchmageBoss deals exactly one point of damage to the
 * priest. The replaced death entry stops the heal particles and removes the priest from
 * BaseUnit.all.
 */
using UnityEngine;

#pragma warning disable
public class AcultistPriestEnemy : BaseEnemy
{
    public BaseUnit healTarget;
    public ParticleSystem healEffect;

    protected override void Awake()
    {
        base.Awake();

        // The priest gets its behaviour only from the heal special; the run, attack, gotHit and
        // forced states are cleared so none of them drives it.
        this.stateMachine.GetStateByName("run").Clear();
        this.stateMachine.GetStateByName("attack").Clear();
        this.stateMachine.GetStateByName("gotHit").Clear();
        this.stateMachine.GetStateByName("forced").Clear();
        // The OnEnemyDeath notification is posted before the delegate runs, and this death path
        // generates no loot.
        this.stateMachine.GetStateByName("death").ResetEntryActions(new FiniteStateMachineList.StateAction[]{ this.PostNotificationAction("OnEnemyDeath"), new FiniteStateMachineList.DelegateAction(delegate {
            base.CancelInvoke("OnKnockbackFinished");
            this.CleanActiveBuffs();
            this.PlayAnimation("deathAll");

            this.healEffect.enableEmission = false;

            this._bloodEffect.Play();

            if (this.hudHealthBar != null)
            {
                Object.Destroy(this.hudHealthBar.transform.parent.gameObject);
            }

            BaseEnemy.ChangeMobShaderForObject(base.gameObject);

            if (this._decayEffect)
            {
                BaseEnemy.allKilled.Add(this);
                base.StartCoroutine("DecayEffect", 1f);
            }

            BaseUnit.all.Remove(this);
        })});

        this.Special("HealSpecial");
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();

        if (this.IsCurrentSpecial("HealSpecial"))
        {
            PlayAnimation("Healing");
        }
    }

    protected override void PerformSpecial()
    {
        base.PerformSpecial();

        if (this.IsCurrentSpecial("HealSpecial") && this.healTarget != null)
        {
            // The heal adds regen times maxHp times deltaTime, capped at maxHp and never lowering
            // hp: maxHp 200, regen 0.05 and deltaTime 0.02 add 0.2 per frame (10 per second); a
            // target already above maxHp keeps its value.
            float curHp = this.healTarget.hp;
            float maxHp = this.healTarget.BaseStats.hp;
            this.healTarget.hp = Mathf.Max(curHp, Mathf.Min(maxHp, curHp + CurrentSpecial["regen"] * maxHp * Time.deltaTime));
        }
    }

    
    public override bool ApplyDamage(float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
    {
        // Any aggressor that is not an ArchmageBoss, including null, makes the damage exactly 1
        // whatever amount was passed in.
        if (!(aggressor is ArchmageBoss)) 
        {
            damage = 1;
        }

        return base.ApplyDamage(damage, knockDirection, knockPower, aggressor);
    }
}
