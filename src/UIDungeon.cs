using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// The dungeon block of the mission details popup: the dungeon's level and, while the dungeon
/// rests after a run, the time left and the crystals that open it now. A dungeon that rests
/// cannot be started.
/// </summary>
public class UIDungeon : MonoBehaviour
{
    public UILabel levelLabel;
    public GameObject restBlock;
    public UILabel restTimeLabel;
    public EmoticonsLabel restartPriceLabel;

    private MissionDetailsController details;

    private static int NextStartTime
    {
        get { return LevelDungeonGameManager.CurrentProgress.NextStartTime; }
    }

    public void Init(MissionDetailsController details)
    {
        this.details = details;
        levelLabel.text = LevelDungeonGameManager.LevelNumber.ToString();
        Update();
    }

    void Update()
    {
        bool resting = NextStartTime > Util.Now;
        restBlock.SetActive(resting);
        details.startButton.SetActive(!resting);
        if (resting)
        {
            restTimeLabel.text = AnimationHelper.ConvertTime(NextStartTime - Util.Now);
            restartPriceLabel.text = DungeonLevelHelper.GetRestartPrice(NextStartTime).ToPriceStr();
        }
    }

    void OnRestartClick()
    {
        if (AlertManager.CheckPrice(DungeonLevelHelper.GetRestartPrice(NextStartTime)))
        {
            AlertManager.ShowLoadingAlert(null, 30);
            CustomNetwork.onUnlockTheDungeonHandler = OnUnlockResponse;
            CustomNetwork.RequestUnlockTheDungeon(LevelDungeonGameManager.CurrentType);
        }
    }

    private void OnUnlockResponse(OperationResponse response)
    {
        AlertManager.HideAlert();
        if (response.ReturnCode == 0)
        {
            LevelDungeonGameManager.UpdateDungeonProgress(response);
        }
        else
        {
            AlertManager.ShowOperationFailedAlert();
        }
    }
}
