/*
 * Sets up an offline tutorial session. Awake turns off network mode, clears notifications, resets
 * time to normal speed and grants one health potion. Start builds a fresh axe-wielding hero,
 * points the camera at it, wires up the enemy spawner, shows the level title and then starts the
 * tutorial script. The enemy-death callbacks are empty, and pausing the app opens the pause menu.
 */
using System;
using Epic.DataCommon;
using Epic.DataCommon.Types;
using UnityEngine;

public class TutorialGameManager : BaseGameManager
{
    public int healthPotionsUsed { get { return hpPotionUsed; } }
    public TutorialScript tutorial;

    protected override void Awake()
    {
        AccountState.isNetwork = false;
        DelegateNotificationCenter.DefaultCenter.Clean();
        TimeScaleManager.Pause(false);
        TimeScaleManager.SetScale(1f);
        TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;
        current = this;

        AccountState.HealthPotions = 1;
    }

    protected override void Start()
    {
        HeroView heroView = HeroData.CreateNewHero(0, HeroType.AxeMan, new long[0]);
        AccountState.UpdateHero(heroView);
        AccountState.SetLeader(heroView.Id);

        var heroObject = InstantiateHero(heroView.Type);
        // The party is emptied before SetHero so that earlier entries are not kept alongside the
        // new hero.
        Hero.party.Clear();
        Hero.SetHero(heroObject.GetComponent<BaseUnit>(), heroView);
        
        CameraFollowTargets cameraFollow = Camera.main.GetComponent<CameraFollowTargets>();
        cameraFollow.target = Hero.Unit.transform;
        cameraFollow.MoveCameraToTarget(true);

        if (enemySpawner)
        {
            // The enemy-death overrides below do nothing, so clearing the spawner does not end the
            // level here.
            enemySpawner.onAllEnemiesDied = OnAllEnemiesDied;
            if (!enemySpawner.collider) // without a trigger collider, spawn all enemies at once
                enemySpawner.SpawnAllEnemies();
        }

        if (details != null)
        {
            UIManager.Instance.ShowNotification(details.Title, 1.5f, 2.5f);
        }
        else
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Details are not set for scene: {0}.", Application.loadedLevelName);
        }

        DelegateNotificationCenter.DefaultCenter.AddObserver(OnRestoreHealth, "OnRestoreHealth");
        // invoke Hero ready event.
        if (onHeroInitialized != null)
            onHeroInitialized(Hero.Unit);

        // Runs after the hero, camera and spawner are ready, and before initialized is set.
        tutorial.Init();
        initialized = true;
    }

    protected override void OnAnyEnemyDeath(NotificationCenter.Notification notification)
    {
    }

    protected override void OnAllEnemiesDied()
    {
    }

    protected override void OnApplicationPause(bool sleep)
    {
        // The sleep flag is not checked, so the menu opens both when the app pauses and when it
        // resumes.
        ShowPauseMenu();
    }

}
