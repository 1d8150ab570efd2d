/*
 * Shows a hero's level, the experience gained within that level and a progress bar, all derived
 * from HeroView.Exp and capped at level 35. Update refreshes every frame unless paused. When once
 * is set, refreshing stops after the first successful SetValues, which sets started. Start and
 * Stop clear started, so the next frame refreshes again. GetProgress repeats the same arithmetic
 * statically as a whole percentage.
 */
using UnityEngine;
using Epic.DataCommon.Types;

public class HeroLevel : MonoBehaviour
{
	public bool once = false;
	
	public bool started = false;
	public bool paused = false;
	
	public UILabel xpLabel;
	public UILabel levelLabel;
	public UISlider xpBar;
	
	public UILabel maxLevel;

    private HeroView heroView;

    public virtual HeroView Hero
    {
        get
        {
            return heroView;
        }

        set
        {
            heroView = value;
            // Assigning a hero refreshes at once only after a first refresh has already happened;
            // otherwise Update picks it up.
            if (started)
                SetValues();
        }
    }

    public void Start()
    {
        started = false;
    }

    public void Stop()
    {
        started = false;
    }

    void Update()
    {
        // With once true, the check turns false as soon as SetValues sets started, so updates
        // pause until Start or Stop clears it.
        if (!paused && (!started || !once))
            SetValues();
    }

    void SetValues()
    {
        if (Hero == null){
            return;
        }

        started = true;

        int newExp = Hero.Exp;

        Epic.DataCommon.Helpers.ExpRange exp = Epic.DataCommon.Helpers.ExpHelper.Calc(newExp);

        int lvl = Mathf.Min(exp.level, 35);

        if (levelLabel != null)
            levelLabel.text = lvl.ToString();

        //if it is maximum level
        bool max = lvl == 35;
        //hide exp bar
        if (maxLevel != null)
            maxLevel.gameObject.SetActive(max);
        xpLabel.gameObject.SetActive(!max);
        if (max)
            xpBar.sliderValue = 1;
        else
        {
            //get expirience
            int range = exp.next - exp.previous;
            // Example: previous 100, next 250, Exp 160 gives range 150 and current 60, so the
            // label reads "60/150" and the slider 0.4.
            int current = newExp - exp.previous;

            xpLabel.text = current + "/" + range;
            xpBar.sliderValue = current / (float)range;
        }
    }

    public static int GetProgress(HeroView view)
    {
        Epic.DataCommon.Helpers.ExpRange exp = Epic.DataCommon.Helpers.ExpHelper.Calc(view.Exp);

        int lvl = Mathf.Min(exp.level, 35);

        if (lvl == 35)
            return 100;

        //get expirience
        int range = exp.next - exp.previous;
        int current = view.Exp - exp.previous;

        // With the same numbers, 60 / 150 * 100 rounds to 40.
        return Mathf.RoundToInt(current / (float)range * 100);
    }
}
