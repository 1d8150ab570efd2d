/*
 * Runs the world map scene: a fog mask per level, level flags, signs for special locations, and
 * camera panning. Start resets time scaling, works out a panning tolerance, restores the saved
 * camera position and builds the fog from the saved map open level (ResetMap). It then either
 * animates the opening of the next level or pans to the flag that shows the quest arrow. The saved
 * MapOpenLevel lags AccountState.FinishedLevel after a win, and OpenNextLevel raises it so the
 * animation plays once. Update tells a tap on a flag from a camera drag, and OnDestroy saves the
 * camera position and removes the event handlers.
 */
using UnityEngine;
using System.Collections;

public class MapController : MonoBehaviour
{
	/// <summary>
	/// The per-frame speed passed to iTween.FloatUpdate when Fade blends mask colors.
	/// </summary>
	public float fadeSpeed = 1.0f;
	public SoundEffects soundEffects;
	public Material[] materials;
	public Texture2D[] levelMasks;
	public Texture2D FirstPartOpened;
	public Texture2D MaskFullFog;
	public GameObject ForestEffect1;
	public GameObject ForestEffect2;
	public GameObject SwampEffect1;
	public GameObject SwampEffect2;
	public GameObject SwampEffect3;
	public GameObject DesertEffect1;
	public GameObject DesertEffect2;
	public GameObject DesertEffect3;
	public GameObject DungeonDesertEffect;
	public GameObject DungeonSwampEffect;
	
	/// <summary>
	/// A writable copy of the level mask, so Fade can change its pixels without touching the mask
	/// asset; currentMaskTemp is built only when the open level is 23.
	/// </summary>
	private Texture2D currentMask;
	private Texture2D currentMaskTemp;

	private LevelFlag flagShown;
	public LevelFlag[] flags;
	public Camera cam;
	public LevelFlag[] signs;
	public GameObject castleShadow;

	/// <summary>
	/// A fraction of the viewport height, turned into a ground distance by
	/// CalculateTargetProximityDistance.
	/// </summary>
	public float CameraTargetProximityDistance = 0.3f;
	private Plane terrainPlane = new Plane(Vector3.up, Vector3.zero);
	private float targetProximityDistance;
	/// <summary>
	/// Null until Start runs; Update uses it to add up camera travel, and OnDestroy saves it only
	/// when it is set.
	/// </summary>
	private Vector3? lastCameraPosition;
	private LevelFlag startFlag;
	private float travelDistance;

	public UIButton openSceneCastle;
	public UIButton openSceneTower;
	public BlinkButton questsButton;

	private void Start()
	{
		UIManager.Instance.HideHud();

		TimeScaleManager.Pause(false);
		TimeScaleManager.SetScale(1.0f);
		TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;

		// The distance comes from the camera's pose in the scene, before the saved position is
		// applied.
		CalculateTargetProximityDistance();

		// Restore previous camera position
		cam.transform.position = AccountState.LocalSettings.MapCameraPositionGet(cam.transform.position);
		lastCameraPosition = cam.transform.position;

		ResetMap();

		// Each ambient effect stays on only once the finished level reaches its threshold; for
		// example, finished level 8 keeps both forest effects and desert effect 1, and turns the
		// rest off.
		var finishedLevel = GetFinishedLevel();
		if (finishedLevel < 1)
			ForestEffect1.SetActive(false);
		if (finishedLevel < 2)
			ForestEffect2.SetActive(false);
		if (finishedLevel < 7)
			DesertEffect1.SetActive(false);
		if (finishedLevel < 10)
			DesertEffect2.SetActive(false);
		if (finishedLevel < 12)
			DesertEffect3.SetActive(false);
		if (finishedLevel < 15)
			SwampEffect1.SetActive(false);
		if (finishedLevel < 18)
			SwampEffect2.SetActive(false);
		if (finishedLevel < 21)
			SwampEffect3.SetActive(false);

		// The saved map level lags the finished level only after a new win, so the open animation
		// plays once.
		if (GetLastOpenLevel() <= GetFinishedLevel() && GetFinishedLevel() < AccountState.TotalMissionCount)
		{
			StartCoroutine(OpenNextLevel());
			// The arrow flag is still found here, but the camera stays with OpenNextLevel's move.
			FindArrowFlag();
		}
		else
			ShowFlagArrow();

		// Both handlers are removed in OnDestroy so the static delegates keep no reference to a
		// destroyed map.
		InputManager.onEscapeButtonDelegate += OnEscapeActions;
		QuestRouter.changeQuestCallBack += ChangeRouteQuest;

		var config = SpecialLocations.ConfigForScene("Castle");
		// Buttons are enabled by comparing the finished level with each scene's required level.
		openSceneCastle.isEnabled = AccountState.FinishedLevel >= config.RequiredLevel;
		config = SpecialLocations.ConfigForScene("LevelInfiniteTower");
		openSceneTower.isEnabled = AccountState.FinishedLevel >= config.RequiredLevel;

		InitDungeonEffect();

		BlickQuestIfNeed();
	}

	private void BlickQuestIfNeed()
	{
		foreach (var quest in AccountState.Quests)
		{
			// Quests with Npc 0 are ignored; the first quest that is completed or available makes
			// the button blink. Blink is never cleared here.
			if (quest.Npc == 0)
			{
				continue;
			}

			if (!quest.IsCompleted && !quest.IsAvailable)
			{
				continue;
			}

			questsButton.Blink = true;
			break;
		}
	}

	void ShowFlagArrow()
	{
		FindArrowFlag();
		MoveCameraToFlag(flagShown);
	}

	void FindArrowFlag()
	{
		flagShown = null;
		FindFlagShown(flags);
		FindFlagShown(signs);
	}

	/// <summary>
	/// Does nothing once a flag is found, so flags are searched before signs. Each opened flag that
	/// is checked gets QuestUpdated before its arrow state is read, and the first one with an arrow
	/// wins.
	/// </summary>
	private void FindFlagShown(System.Collections.ICollection flags)
	{
		if (flagShown != null)
			return;

		foreach (LevelFlag flag in flags)
		{
			if (flag.IsOpened)
			{
				flag.QuestUpdated();
				if (flag.IsArrowShown)
				{
					flagShown = flag;
					break;
				}
			}
		}
	}

	void InitDungeonEffect()
	{
		var config = SpecialLocations.ConfigForScene("LevelDungeon1");
		bool opened = AccountState.FinishedLevel >= config.RequiredLevel;
		DungeonDesertEffect.SetActive(opened);
		config = SpecialLocations.ConfigForScene("LevelDungeon2");
		opened = AccountState.FinishedLevel >= config.RequiredLevel;
		DungeonSwampEffect.SetActive(opened);
	}

	private void OnDestroy()
	{
		if (lastCameraPosition != null)
			AccountState.LocalSettings.MapCameraPositionSet(lastCameraPosition.Value);

		InputManager.onEscapeButtonDelegate -= OnEscapeActions;
		QuestRouter.changeQuestCallBack -= ChangeRouteQuest;
		
	}

	private void ChangeRouteQuest(Epic.Data.Common.QuestModel.BaseQuest baseQuest)
	{
		// The flag shown now is refreshed first so it can drop its arrow, and then the search and
		// camera pan run again.
		if(flagShown!=null)
			flagShown.QuestUpdated();
		ShowFlagArrow();
	}

	private int GetLastOpenLevel()
	{
		return AccountState.LocalSettings.MapOpenLevel;
	}

	private int GetFinishedLevel()
	{
		return AccountState.FinishedLevel;
	}

	/// <summary>
	/// Calculate distance on the terrain plane between the points under two viewport points
	/// that lie below and above the viewport center, MapController.CameraTargetProximityDistance apart (0.3f by default)
	/// </summary>
	private void CalculateTargetProximityDistance()
	{
		// With the default 0.3, rays through viewport points (0.5, 0.35) and (0.5, 0.65) hit the
		// ground plane, and the distance between the hits becomes the tolerance.
		Vector3 p1 = PlanePositionForCameraPOV(new Vector3(
			0.5f, 0.5f - CameraTargetProximityDistance / 2, 0        ));
		Vector3 p2 = PlanePositionForCameraPOV(new Vector3(
			0.5f, 0.5f + CameraTargetProximityDistance / 2, 0        ));
		var delta = p2 - p1;
		targetProximityDistance = delta.magnitude;
	}

	void ResetMap()
	{
		int levelProgress = GetLastOpenLevel();
		Log.i("Last opened level = " + levelProgress 
						+ "  Last finished level = " + GetFinishedLevel()
						+ "  Total mission count = " + AccountState.TotalMissionCount);

		// A negative progress value (tutorial) uses mask 0 only for its size.
		Texture2D levelMask = levelMasks[levelProgress >= 0 ? levelProgress : 0];
		int width = levelMask.width;
		int height = levelMask.height;
		
		currentMask = new Texture2D(width, height);
		currentMask.wrapMode = (TextureWrapMode.Clamp);

		if (levelProgress >= 0)
		{
			currentMask.SetPixels(levelMask.GetPixels(0, 0, width, height));
			currentMask.Apply();

			// Below 23, materials 0 and 1 show the level mask and 2 and 3 full fog. At 23, a copy
			// of mask 23 goes on 0 and 1 and a solid red mask on 2 and 3. Above 23,
			// FirstPartOpened goes on 0 and 1 and the level mask on 2 and 3.
			if (levelProgress < 23)
			{
				materials[0].SetTexture("_AlphaTex", currentMask);
				materials[1].SetTexture("_AlphaTex", currentMask);
				materials[2].SetTexture("_AlphaTex", MaskFullFog);
				materials[3].SetTexture("_AlphaTex", MaskFullFog);
			}
			else if (levelProgress == 23)
			{
				currentMaskTemp = new Texture2D(levelMasks[23].width, levelMasks[23].height);
				currentMaskTemp.wrapMode = (TextureWrapMode.Clamp);
				currentMaskTemp.SetPixels(levelMasks[23].GetPixels(0, 0, levelMasks[23].width, levelMasks[23].height));
				currentMaskTemp.Apply();

				Color[] colors = new Color[currentMask.width * currentMask.height];
				for (int i = 0; i < colors.Length; i++)
				{
					colors[i] = Color.red;
				}

				currentMask.SetPixels(colors);
				currentMask.Apply();
				
				materials[0].SetTexture("_AlphaTex", currentMaskTemp);
				materials[1].SetTexture("_AlphaTex", currentMaskTemp);
				materials[2].SetTexture("_AlphaTex", currentMask);
				materials[3].SetTexture("_AlphaTex", currentMask);
			}
			else
			{
				materials[0].SetTexture("_AlphaTex", FirstPartOpened);
				materials[1].SetTexture("_AlphaTex", FirstPartOpened);
				materials[2].SetTexture("_AlphaTex", currentMask);
				materials[3].SetTexture("_AlphaTex", currentMask);
			} 
		}
		else
		{
			// Don't show fog in Tutorial level.
			materials[2].SetTexture("_AlphaTex", MaskFullFog);
			materials[3].SetTexture("_AlphaTex", MaskFullFog);

			Color[] colors = new Color[width * height];
			Color color = new Color(1, 0 , 0);
			for (int i = 0; i < width * height; i++)
			{
				colors[i] = color;
			}

			currentMask.SetPixels(colors);
			currentMask.Apply();
			
			materials[0].SetTexture("_AlphaTex", currentMask);
			materials[1].SetTexture("_AlphaTex", currentMask);
		}

		// Flags up to the open level are opened, and those past the finished level are marked
		// NotFinished. For example, open level 5 with finished level 4 gives flags 0–4 Finished,
		// flag 5 NotFinished and flags 6 and up closed.
		for (int i = 0; i < flags.Length; i++)
		{
			var flag = flags[i];
			if (i <= levelProgress)
			{
				flag.State = (i > GetFinishedLevel()) ? LevelFlag.FlagState.NotFinished : LevelFlag.FlagState.Finished;
				flag.IsOpened = true;
			}
			else
			{
				flag.IsOpened = false;
			}
		}

		OpenSigns();
	}

	void OpenSigns()
	{
		foreach(var sign in signs)
		{
			var config = SpecialLocations.ConfigForScene(sign.sceneName);
			// EnableOnLevelOpen makes a sign depend on the map open level instead of the finished
			// level.
			var openCondition = config.EnableOnLevelOpen ? GetLastOpenLevel() : GetFinishedLevel();
			sign.IsOpened = openCondition >= config.RequiredLevel;
			if (sign.IsOpened && config.Type == Epic.DataCommon.Types.LevelProgressType.Castle)
			{
				// The castle shadow is only ever switched on here, never off.
				castleShadow.SetActive(true);
			}
		}
	}


	IEnumerator OpenNextLevel()
	{
		// The next level is finished + 1. Saving it right away makes the open level larger than
		// the finished level, so the Start condition fails and the animation does not repeat.
		int level = GetFinishedLevel() + 1;
		if(level >= flags.Length)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE,
							"Trying to open non existing level: {0}.", level);
			yield break;
		}

		AccountState.LocalSettings.MapOpenLevel = level;

		if (level < flags.Length)
		{
			MoveCameraToFlag(flags[level]);
		}

		yield return new WaitForSeconds(1.5f);

		// Level 24 blends two masks at once: the copy toward FirstPartOpened and the main mask
		// toward mask 24.
		if (level != 24)
		{
			Texture2D next = levelMasks[level];
			StartCoroutine(Fade(currentMask, next));
		}
		else if (level == 24)
		{
			Texture2D next = FirstPartOpened;
			StartCoroutine(Fade(currentMaskTemp, next));
			
			Texture2D next2 = levelMasks[level];
			StartCoroutine(Fade(currentMask, next2));
		}

		yield return new WaitForSeconds(0.5f);

		// Levels 0, 7, 15 and 24 start a new region and show a notification for it, with an extra
		// second of wait.
		if (level == 0 || level == 7 || level == 15 || level == 24)
		{
			var notificationText = Language.Get ("Locations:Map.NewLocation.Forest");
			if (level == 7)
				notificationText = Language.Get ("Locations:Map.NewLocation.Desert");	
			if (level == 15)
				notificationText = Language.Get ("Locations:Map.NewLocation.Swamp");
			if (level == 24)
				notificationText = Language.Get ("Locations:Map.NewLocation.Winter");
			UIManager.Instance.ShowNotification(notificationText, 1.5f, 0f);
			yield return new WaitForSeconds(1f);
		}
		
		flags[level].IsOpened = true;
		flags[level].FallDown(this);
		OpenSigns();

		// This also stops the Fade coroutines, so the blend lasts only about 0.5 s, or 1.5 s at
		// region levels, instead of Fade's own 5 s limit.
		StopAllCoroutines();
	}

	private void MoveCameraToFlag(LevelFlag flag)
	{
		if (flag == null) return;
		var targetPosition = CameraPositionForTarget(flag.transform);
		iTween.MoveTo(cam.gameObject, targetPosition, 2.5f);
	}

	/// <summary>
	/// The camera moves only far enough to bring the target within targetProximityDistance of the
	/// view center on the ground. For example, a gap of 5 with a tolerance of 2 scales delta by 1 -
	/// 2/5 = 0.6, a move of 3. Both points lie at height 0, so the camera keeps its height.
	/// </summary>
	private Vector3 CameraPositionForTarget(Transform target)
	{
		Vector3 cameraPos = cam.transform.position;

		Vector3 centerPlanePos = PlanePositionForCameraPOV(new Vector3(0.5f, 0.5f, 0));
		Vector3 targetPlanePos = PlanePositionForTarget(target.position);

		Vector3 delta = targetPlanePos - centerPlanePos;
		if (delta.magnitude > targetProximityDistance)
		{
			delta *= 1 - (targetProximityDistance / delta.magnitude);
			cameraPos += delta;
		}

		return cameraPos;
	}

	private Vector3 PlanePositionForCameraPOV(Vector3 viewportPoint)            
	{
		// If the ray misses the ground plane, the camera position is returned instead.
		Ray ray = cam.ViewportPointToRay(viewportPoint);
		float distance;
		if (terrainPlane.Raycast(ray, out distance))
			return ray.GetPoint(distance);
		return cam.transform.position;
	}

	private Vector3 PlanePositionForTarget(Vector3 targetPos)
	{
		Vector3 res = targetPos;
		res.y = 0;
		return res;
	}

	void Update()
	{
		// Travel is counted only while a press that began on a flag is held.
		if (lastCameraPosition != null && startFlag != null)
			travelDistance += Vector3.Distance(lastCameraPosition.Value, cam.transform.position);
		lastCameraPosition = cam.transform.position;
		
		if (UICamera.hoveredObject != null) // if mouse hover UI - ignore any scene click
			return;

		// A press on a flag records it and resets travel. A release on the same flag after less
		// than 0.02 of camera travel loads its scene. Any other press or release, on a flag or
		// not, clears startFlag.
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo))
			{
				LevelFlag touchedFlag = hitInfo.collider.GetComponent<LevelFlag>();
				if (touchedFlag != null)
				{
					if (Input.GetMouseButtonDown(0))
					{
						startFlag = touchedFlag;
						travelDistance = 0f;
						return;
					}
					if (Input.GetMouseButtonUp(0) && startFlag == touchedFlag && travelDistance < 0.02f)
					{
						touchedFlag.LoadScene();
						EffectsManager.instance.PlaySFX("PauseMenuInSFX");
					}
				}
			}
			startFlag = null;
		}
	}

	// Update texture form first coroutine parameter to second
	IEnumerator Fade(Texture2D current, Texture2D next)
	{
		// Each frame moves every pixel's RGB toward the target while alpha stays as it is, then
		// applies the whole texture; the loop ends after 5 seconds.
		bool ended = false;
		float started = Time.time;
		while (!ended)
		{
			for (int i = 0; i < current.width; i += 1)
			{
				for (int j = 0; j < current.height; j += 1)
				{
					Color nextColor = next.GetPixel(i, j);
					Color color = current.GetPixel(i, j);

					color.r = iTween.FloatUpdate(color.r, nextColor.r, fadeSpeed);
					color.g = iTween.FloatUpdate(color.g, nextColor.g, fadeSpeed);
					color.b = iTween.FloatUpdate(color.b, nextColor.b, fadeSpeed);

					current.SetPixel(i, j, color);
				}
			}
			current.Apply();

			if (started < Time.time - 5f) // fix possible bug with infinite waiting 
				ended = true;

			yield return new WaitForEndOfFrame();
		}
	}

	private void OnEscapeActions()
	{
		// Escape goes back to HomeScene.
		SceneLoader.LoadScene("HomeScene", true);
	}
}
