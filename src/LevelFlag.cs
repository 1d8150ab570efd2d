/*
 * A map flag for one mission or special location. It picks its look from a texture atlas by
 * shifting UVs for its type and state. It keeps a label child, created on first use, that shows
 * the title, quest marker and route arrow. On click it shows a locked alert for Lock flags, or
 * opens the mission details popup with this flag. ContinueLoadScene loads sceneName.
 */
using System;
using System.Linq;
using UnityEngine;

public class LevelFlag : MonoBehaviour
{
	public MeshFilter meshFilter;
	private Mesh _mesh;
	
	private Vector2[] _originalUV, _currentUV;
	
	public enum FlagState { NotFinished = 0, Finished = 1 };
	public enum FlagType { Feet = 0, Swords = 1, Skull = 2, Lock = 3, Obelisk = 4, Timed = 5 };
	
	public string sceneName;
	public GameObject flagLabePrefab;
    public MissionDetails missionDetails;
    public FollowFinger dragScript;
	
	[SerializeField] public FlagType flagType;
	private Animation fallingAnimation;
	
	private GameObject flagLabel;

	private FlagState flagState;
	private bool isOpened;
    private bool isArrow;
	
	/// <summary>
	/// ChangeTexture needs _mesh and the cached UVs, which are set only here and only when
	/// meshFilter is assigned.
	/// </summary>
	void Awake()
	{
		fallingAnimation = GetComponentInChildren<Animation>();
		if(meshFilter)
		{
			_mesh = meshFilter.mesh;
			_originalUV = _mesh.uv;
			// Separate arrays are kept so that offsets are always applied to the untouched
			// original coordinates instead of adding up across changes.
			_currentUV = _mesh.uv;
			ChangeTexture(flagType, flagState);
		}

        QuestUpdated();
	}

	public FlagState State
	{ 
		get { return flagState; }
		set 
		{ 
			flagState = value;
			ChangeTexture(flagType, flagState);
		}
	}
	
	public bool IsOpened
	{ 
		get { return isOpened; }
		// The label, the whole GameObject and its collider are switched together. Reading
		// FlagLabel creates the label if it is missing.
		set
		{ 
			isOpened = value;
			FlagLabel.SetActive(isOpened);
			this.gameObject.SetActive(isOpened);
			this.gameObject.collider.enabled = isOpened;
		}
	}
	
	private GameObject FlagLabel
	{
		get
		{
			// The label is created on first access as an NGUI child of this flag.
			if (null == flagLabel)
			{
				flagLabel = NGUITools.AddChild(gameObject, flagLabePrefab);
			}
			return flagLabel;
		}
	}

    public bool IsArrowShown
    {
        get
        {
            return isArrow;
        }
    }

    /// <summary>
    /// The label text is the mission title, or else the special location's title. Offsets are (0,
    /// 0.1, 0) by default, (0.05, -0.1, 0) for Home and (0, 0.2, 0) for Castle.
    /// </summary>
    public void QuestUpdated()
    {
        string label = null;
        Vector3 offset = new Vector3(0, 0.1f, 0);
        SpecialLocations.Config c = SpecialLocations.ConfigForScene(sceneName);
        var quest = missionDetails != null ? AccountState.GetMissionQuest(missionDetails.levelNumber) : null;
        bool isQuestActive = quest != null;
        isArrow = ShowArrowQuestRouted(c);
        // When the route arrow shows, it replaces the quest marker.
        if (isArrow)
            isQuestActive = false;
        if (null != c)
        {
            if (c.Type == Epic.DataCommon.Types.LevelProgressType.Home)
            {
                offset = new Vector3(0.05f, -0.1f, 0);
            }
            else if (c.Type == Epic.DataCommon.Types.LevelProgressType.Castle)
            {
                offset = new Vector3(0, 0.2f, 0);
            }
        }
        if (missionDetails != null)
            label = missionDetails.Title;
        else if (null != c)
            label = MissionDetails.GetTitle(c.StringId);
        else
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE,
                 "Failed to find proper SpecialLocations.Config for scene {0}.", sceneName);

        FlagLabel.transform.localPosition = offset;
        // quest.ForHeroType is read only when isQuestActive, which implies the quest is not null.
        FlagLabel.GetComponent<FlagLabel>().
            SetLabel(label, isQuestActive, isArrow, isQuestActive ? quest.ForHeroType : Epic.DataCommon.Types.HeroType.Any);
        FlagLabel.SetActive(true);
    }

    /// <summary>
    /// Mission flags compare their level number with the destination as an int. Special locations
    /// compare their type. Returns false when no quest is routed.
    /// </summary>
    private bool ShowArrowQuestRouted(SpecialLocations.Config specLocConfig)
    {
        if (QuestRouter.RoutedQuest != null)
        {
            var dest = QuestRouter.RoutedQuest.Destination;
            if (missionDetails != null)
                return (int)dest.location == missionDetails.levelNumber;
            else if (specLocConfig != null)
                return specLocConfig.Type == dest.location;
        }
        return false;
    }
	
	public void FallDown(MapController mapController = null)
	{
		fallingAnimation.Play();
		FlagLabel.SetActive(false);
		
		if (null != mapController)
		{
			mapController.soundEffects.PlaySFX("FlagPush", 0.4f);
		}

        // Invoke looks up ActivateLabel by name, so renaming that method stops the label from
        // coming back after the 0.7 s fall.
        Invoke("ActivateLabel", 0.7f);
	}
	
	private void ActivateLabel()
	{
		FlagLabel.SetActive(true);
	}
	
	/// <summary>
	/// Treats the atlas as six columns 1/6 wide, chosen by type, and rows 0.3 tall, chosen by
	/// state. Skull (2) Finished (1) shifts u by 0.333 and v by 0.3.
	/// </summary>
	void ChangeTexture(FlagType type, FlagState state)
	{
		for (int i = 0; i < _originalUV.Length; i++)
		{
			_currentUV[i].x = _originalUV[i].x + 1f / 6f * (int)type;
			_currentUV[i].y = _originalUV[i].y + 3f / 10f * (int)state;
		}
		_mesh.uv = _currentUV;
	}
	
	public void LoadScene()
	{
		// Lock flags never open mission details; they only show the alert.
		if (FlagType.Lock == flagType)
		{
			AlertManager.ShowAlert(Language.Get("MissionLocked", "Locations"),
			                       Language.Get("MissionLocked.Description", "Locations"));
			return;
		}

		GameObject popup = PopUpController.OpenPopUp(Popups.MissionDetails, false);
		if (null != popup)
		{
			popup.GetComponent<MissionDetailsController>().Init(this);
		}
	}
	
	public void ContinueLoadScene()
	{
        SceneLoader.LoadScene(sceneName);
	}
}
