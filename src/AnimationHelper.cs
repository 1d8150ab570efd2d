/*
 * Stateless helpers for gameplay code: random sign and jitter, an easing curve, short-lived
 * particle effects, child cleanup, an unscaled wait, a crystal check, timer text, potion ids and
 * item-list text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Epic.DataCommon;
using Epic.DataCommon.Helpers;

using UnityEngine;

public class AnimationHelper
{	
	/// <summary>
	/// Despite the float type, this yields only -1 or 1, each about half the time.
	/// </summary>
	public static float RandomValue
	{
		get {
			return UnityEngine.Random.value > 0.5f ? -1 : 1;
		}
	}

	/// <summary>
	/// percent is a fraction, so x=10 and percent=0.2 give a value between 8 and 12.
	/// </summary>
	public static float RandomByPercent(float x, float percent)
	{
		return UnityEngine.Random.Range(x*(1 - percent), x*(1 + percent));
	}

	/// <summary>
	/// After t is divided by d, the curve is t^5-5t^4+10t^3-10t^2+5t, which gives b at t=0 and b+c
	/// at t=d.
	/// </summary>
	public static float ease(float t,float b , float c, float d)
	{
		float ts;
		float tc;
	
		ts = (t /= d) * t;
		tc = ts * t;
		return b + c * (tc * ts + -5 * ts * ts + 10 * tc + -10 * ts + 5 * t);
	}

	public static void CreateEffect(GameObject effectPrefab, Vector3 position)
	{
		GameObject effect = UnityEngine.Object.Instantiate(effectPrefab, position, Quaternion.identity) as GameObject;
		UnityEngine.Object.Destroy(effect, effect.particleSystem.duration);
	}

	public static void ClearChildren(Transform parent)
	{
		// Destroy is deferred until the end of the frame, so childCount stays fixed while the loop
		// indexes the children.
		for(int i = 0; i < parent.childCount; i++)
		{
			GameObject fx = parent.GetChild(i).gameObject;
			fx.SetActive(false);
			UnityEngine.Object.Destroy(fx);
		}
		parent.DetachChildren();
	}
	
    public static IEnumerator WaitRealTime(float delay = 10)
    {	
        // Real time ignores the time scale, so the wait still ends while the game is paused.
        float endTime = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return new WaitForEndOfFrame();
        }
    }

	public static bool CrystalAvailable()
	{
		if(MagicBoxHelper.IsAvailable(AccountState.LocalSettings.DiamondTime) &&
			MagicBoxHelper.IsAvailableByCount(AccountState.MagicBoxPickedUpCrystals))
		{
			return true;
		}
		return false;
	}

    public static string ConvertTime(float time)
    {
        // The time is rounded up before splitting, so 125.3 becomes 126 and is shown as 02:06.
        int timerTime = Mathf.CeilToInt(time);
        int min = timerTime / 60;
        return string.Format("{0:00}:{1:00}", min, timerTime%60);
    }

    public static bool IsHealthPotion(long id)
    {
        return (id == 22 || id == 24 || id == 25);
    }

    public static bool IsManaPotion(long id)
    {
        return (id == 23 || id == 26 || id == 27);
    }

    public static string GetUsedItemStr(List<long> usedItems)
    {
        StringBuilder str = new StringBuilder();
        foreach (var item in usedItems)
        {
            str.AppendFormat("({0}), ", item.ToString());
        }
        // Trims the trailing ", " so that [5, 7] gives "(5), (7)".
        if (str.Length > 0)
            str.Remove(str.Length - 2, 2);

        return str.ToString();
    }
}
