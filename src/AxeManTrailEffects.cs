/*
 * Shows trail segment objects in a fixed timed pattern for the three attack animations. effects
 * needs at least nine entries: 0–2 serve attack1, 3–5 attack2 and 6–8 attack3. Each coroutine
 * waits, then turns segments on 0.04 s apart, each one overlapping the next, so the trail sweeps
 * along the swing. StopAnimation ends every running coroutine of this component and hides all
 * segments, whatever name it gets.
 */
using UnityEngine;
using System.Collections;

public class AxeManTrailEffects : BaseAnimationEffect 
{
    public GameObject[] effects;

    //**********************************************************************
	// Methods - Core
    //**********************************************************************

    [ExecuteInEditMode]
    protected override void Start()
    {
        base.Start();
    }

    //**********************************************************************
	// Methods
    //**********************************************************************

    public override void StartAnimation(string name)
    {
       // The names are checked one by one and exactly; any other name starts nothing.
       if (name.Equals("attack1"))
        {
            StartCoroutine("OnAttack1");
        }
        if (name.Equals("attack2"))
        {
            StartCoroutine("OnAttack2");
        }
        if (name.Equals("attack3"))
        {
            StartCoroutine("OnAttack3");
        }
    }

    public override void StopAnimation(string name)
    {
        StopAllCoroutines();
        foreach (GameObject obj in effects)
        {
            obj.SetActive(false);
        }
    }

    private IEnumerator OnAttack1()
    {
        // Segment 0 shows from 0.065 s to 0.145 s, segment 1 from 0.105 s to 0.185 s and segment 2
        // from 0.145 s to 0.225 s.
        yield return new WaitForSeconds(0.065f);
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

    private IEnumerator OnAttack2()
    {
        yield return new WaitForSeconds(0.065f);
        effects[3].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[4].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[3].SetActive(false);
        effects[5].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[4].SetActive(false);
        yield return new WaitForSeconds(0.04f);
        effects[5].SetActive(false);
    }

    private IEnumerator OnAttack3()
    {
        // The longer 0.42 s wait makes the third trail appear later in its animation than the
        // first two, and its last segments stay on for 0.06 s steps.
        yield return new WaitForSeconds(0.42f);
        effects[6].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[7].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[6].SetActive(false);
        effects[8].SetActive(true);
        yield return new WaitForSeconds(0.06f);
        effects[7].SetActive(false);
        yield return new WaitForSeconds(0.06f);
        effects[8].SetActive(false);
    }
}
