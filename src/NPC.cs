/*
 * Base behaviour for NPCs. Awake loads a shared target-marker prefab, plays a randomly numbered
 * idle animation and subscribes to its events. It also adds a sign panel when none exists among
 * the children. Button and screen texts come from localisation keys built from the NpcType's
 * integer value. SetTarget shows the marker for three seconds. Subclasses extend NpcAction, which
 * stops the hero, and OnAnimationEvent.
 */
using Epic.DataCommon.Types;
using UnityEngine;

public class NPC : MonoBehaviour
{
	public enum ScreenNames
	{
		None,
		Inventory,
		AlchemyShop,
		WeaponShop,
		ChangeHero,
		Tavern,
		ResourceShop,
		Quests,
		NPCScreen,
		Profile,
        CraftSelectMenu, 
        AbilityUnlock,
        CastleShop,
        RatingMenu, 
        RatingList,
        ChooseParty,
        Craft,
        Wings,
        AbilityDetails,
        EventsList,
        EventDetails,
        GemShop,
        GemList,
        CraftGemList,
        ChestItemsList,
        LegendaryChestShop,
        CrystalShop,
        FunScrollShop,
	}

    public NpcType npcType;
	public GameObject signPanelPrefab;

	public Transform dialogPanelPosition;
    public BaseUnitAnimationRunner animationRunner;
	private SoundEffects[] soundEffectsArray;
    /// <summary>
    /// Static, so the Resources.Load in Awake runs only while no NPC has loaded it yet.
    /// </summary>
    private static GameObject targetPrefab;

    public ScreenNames screenName = ScreenNames.Inventory;
    public bool useNPCScreen = true;
    
    [HideInInspector] 
    public bool haveSpecialAction;
    
	public int animationCount = 1;

    public string NpcButtonTitle
    {
        get { return Language.Get(string.Format("NPC:NPC.{0}.ButtonTitle", (int) npcType)); }
    }

    public string ScreenPhrase
    {
        get { return Language.Get(string.Format("NPC:NPC.{0}.ScreenPhrase", (int)npcType)); }
    }

    public void SetTarget()
    {
        Destroy(NGUITools.AddChild(gameObject, targetPrefab), 3f);
    }

    private SoundEffects SoundEffects
    {
        get
        {
            // Prefers the first SoundEffects whose object is active in the hierarchy and otherwise
            // falls back to the first one found. It returns null before Start fills the array or
            // when none exist.
            if (soundEffectsArray == null || soundEffectsArray.Length == 0)
            {
                return null;
            }
            for (int i = 0; i < soundEffectsArray.Length; i++)
            {
                if (soundEffectsArray[i].gameObject.activeInHierarchy)
                {
                    return soundEffectsArray[i];
                }
            }
            return soundEffectsArray[0];
        }
    }

    protected virtual void Awake()
    {
        if (null == targetPrefab)
        {
            targetPrefab = (GameObject)Resources.Load("NPCTargetRoot");
        }

        if (animationRunner != null && animationCount != 0)
        {
            // Appends a 1-based number to the idle name. With animationCount 3 and
            // idleAnimationName "idle", it plays idle1, idle2 or idle3.
            string animName = animationRunner.idleAnimationName + (Random.Range(0, animationCount) + 1);
            animationRunner.onAnimationEvent += OnAnimationEvent;
            animationRunner.Play(animName);
        }
        if (signPanelPrefab != null && GetComponentInChildren<NPCSignPanel>() == null)
        {
            GameObject signObj = NGUITools.AddChild(gameObject, signPanelPrefab);
            NPCSignPanel signPanel = signObj.GetComponent<NPCSignPanel>();
            signPanel.Type = npcType;
        }
    }

    private void Start()
    {
        // Passing true includes inactive children, which the SoundEffects fallback can then
        // return.
        soundEffectsArray = GetComponentsInChildren<SoundEffects>(true);
    }

    private void OnDesroy()
    {
        animationRunner.onAnimationEvent -= OnAnimationEvent;
    }

	public DialogAction PlaySoundAction(string soundName)
	{
		// The SoundEffects lookup happens when the action runs, not when it is built, so the
		// component active at that moment plays the sound.
		return new DialogAction(() =>
		{
            if (SoundEffects != null)
            {
                SoundEffects.PlaySFX(soundName);
            }
		});
	}

	public virtual void NpcAction()
	{
        
		Hero.Unit.ForcePositionStop();
	}

    public virtual void OnAnimationEvent(string animName)
	{
	}
}
