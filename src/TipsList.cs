using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tips waiting to be shown in the tutorial scroll, one after another: the scroll shows the first
/// and is hidden when none is left.
/// </summary>
public class TipsList : MonoBehaviour
{
    public TutorialScroll scroll;

    private List<TutorialScroll.TutorialStep> steps = new List<TutorialScroll.TutorialStep>();

    public bool IsShown
    {
        get { return steps.Count > 0; }
    }

    public void Add(TutorialScroll.TutorialStep step)
    {
        steps.Add(step);
        if (steps.Count == 1)
        {
            scroll.gameObject.SetActive(true);
            scroll.UpdateInfo(step);
        }
    }

    /// <summary>
    /// The shown tip is done: the next one is shown, or the scroll is hidden.
    /// </summary>
    public void MoveNext()
    {
        steps.RemoveAt(0);
        if (steps.Count > 0)
        {
            scroll.UpdateInfo(steps[0]);
        }
        else
        {
            scroll.gameObject.SetActive(false);
        }
    }
}
