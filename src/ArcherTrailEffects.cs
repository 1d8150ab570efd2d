/*
 * Times weapon-trail objects for three attack animations with coroutines: "attack1" and "attack2"
 * use effects 0 to 2, "attack3" uses effects 3 to 5 plus a burst from flashEffect. StopAnimation
 * cancels any running sequence and hides every trail, so the effects array needs at least six
 * entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArcherTrailEffects : BaseAnimationEffect
{
    public GameObject[] effects;
    public ParticleSystem flashEffect;

    [ExecuteInEditMode]
    protected override void Start()
    {
        base.Start();
    }

    public override void StartAnimation(string name)
    {
        // Other animation names are ignored, and a new sequence does not stop one already running;
        // only StopAnimation does.
        if (name.Equals("attack1"))
            StartCoroutine("OnAttack1");
        if (name.Equals("attack2"))
            StartCoroutine("OnAttack2");
        if (name.Equals("attack3"))
            StartCoroutine("OnAttack3");
    }

    public override void StopAnimation(string name)
    {
        StopAllCoroutines();
        foreach (GameObject eff in effects)
        {
            eff.SetActive(false);
        }
        flashEffect.enableEmission = false;
    }

    /// <summary>
    /// Trails overlap in a chain: effect 0 shows at 0.29 s, effect 1 at 0.33 s, effect 0 hides and
    /// 2 shows at 0.37 s, effect 1 hides at 0.41 s and effect 2 at 0.45 s, so each is visible for
    /// 0.08 s.
    /// </summary>
    IEnumerator OnAttack1()
    {
        yield return new WaitForSeconds(0.29f);
        effects[0].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[1].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[0].SetActive(false);
        effects[2].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[1].SetActive(false);
        yield return new WaitForSeconds(0.04f);
        effects[2].SetActive(false);

    }

    /// <summary>
    /// Same chain as the first attack, starting at 0.37 s and ending at 0.53 s.
    /// </summary>
    IEnumerator OnAttack2()
    {
        yield return new WaitForSeconds(0.37f);
        effects[0].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[1].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[0].SetActive(false);
        effects[2].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[1].SetActive(false);
        yield return new WaitForSeconds(0.04f);
        effects[2].SetActive(false);

    }

    /// <summary>
    /// Effect 3 shows at 0.33 s, effect 4 at 0.36 s, effect 5 and a 100-particle flash at 0.39 s,
    /// and the last trail hides at 0.45 s.
    /// </summary>
    IEnumerator OnAttack3()
    {
        yield return new WaitForSeconds(0.33f);
        effects[3].SetActive(true);
        yield return new WaitForSeconds(0.03f);
        effects[4].SetActive(true);
        yield return new WaitForSeconds(0.03f);
        effects[3].SetActive(false);
        effects[5].SetActive(true);
        flashEffect.Emit(100);
        yield return new WaitForSeconds(0.03f);
        effects[4].SetActive(false);
        yield return new WaitForSeconds(0.03f);
        effects[5].SetActive(false);
    }
}
