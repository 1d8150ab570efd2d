/*
 * A hero-picker button that takes its icon, hero object, name and level text from its HeroType on
 * Awake. Clicking stops the hero object's rotation, reports the type to selectHeroSection and
 * marks the block selected, which clears the mark on every sibling block under the same parent.
 */
using Epic.DataCommon;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;

public class UIHeroBlock : MonoBehaviour
{
    public UISprite icon;
    public UILabel titleLabel;
    public UILabel additionalLabel;
    public GameObject selection;

    public HeroType type;
    public GameObject smallLock;

    private GameObject heroObject;

    public SelectHeroSection selectHeroSection;

    private void Awake()
    {
        InitBlock();
    }

    private void InitBlock()
    {
        icon.spriteName = type.IconSpriteName();
        icon.MakePixelPerfect();

        heroObject = type.GameObject();

        titleLabel.text = type.Name();
        UpdateLevel();
    }

    private void OnClick()
    {
        // heroObject must carry a HeroRotate; rotation stops before the section handles the pick.
        heroObject.GetComponent<HeroRotate>().StopRotate(0f);

        selectHeroSection.OnPickHero(type);
        Selected = true;
    }
	
    public void UpdateShowLock()
    {
        if (EnumExtensions.IsAvailable(type))
        {
            smallLock.SetActive(false);
        }
        else
        {
            smallLock.SetActive(true);
        }
    }

    public bool Selected
    { 
        get
        {
            return selection.activeSelf; 
        }
        set
        {
            selection.SetActive(value);

            if (!value)
            {
                return;
            }

            // Siblings are found through the parent's children, so only blocks under that parent
            // change.
            var buttons = transform.parent.GetComponentsInChildren<UIHeroBlock>();

            foreach (var button in buttons)
            {
                if (button == this)
                {
                    continue;
                }

                button.selection.SetActive(false);
                // Siblings of another hero type also mark their hero object unavailable.
                if (button.heroObject != null && button.type != type)
                {
                    button.heroObject.GetComponent<HeroRotate>().SetAvailable(false);
                }
            }
        }
    }

    public void UpdateLevel()
    {
        // Above level cap 1 the label shows the hero's level, 1 when unavailable; otherwise the
        // colored element name.
        if (AccountState.MaxCharacterLevel > 1)
        {
            var level = type.IsAvailable() ? ExpHelper.Calc(AccountState.GetHeroViewByType(type).Exp).level : 1;
            additionalLabel.text = Language.Get("General.Level") + " " + level;
        }
        else
        {
            additionalLabel.text = EnumExtensions.GetElement(type).NameColored();
        }
    }
}
