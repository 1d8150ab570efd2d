/*
 * Shows one ability's details and drives its unlock and upgrade purchases. SetDetails picks one of
 * three layouts from the ability's level: 0 is locked, 1 to 10 can be upgraded, and 11 and above
 * is maxed. Each layout fills the shared header and a parameter text block. A purchase goes
 * through a confirmation alert, a price check and a server request. The reply arrives through
 * CustomNetwork.onUpgradeSkillHandler, which is subscribed per request and unsubscribed as soon as
 * the reply comes in. A successful upgrade raises the stored level, redraws the screen and runs a
 * fade-and-doll animation that OnSkipClick can cut short.
 */
using System.Collections;
using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;

public class AbilityDetailsScreen : UIScreen
{
    public GameObject upgradeBlock;

    public GameObject noUpgradeBlock;

    public GameObject unlockBlock;

    public UISprite iconSprite;

    public UILabel levelLabel;

    public UISprite levelBack;

    public UILabel nameLabel;

    public UILabel descriptionLabel;

    public UISlider progressBar;

    public UILabel progressLabel;

    public UISprite lockSprite;

    public UILabel unlockMessage;

    public UILabel unlockParameters;

    public EmoticonsLabel unlockPrice;

    public UILabel currentParameters;

    public UILabel nextParameters;

    public EmoticonsLabel upgradePrice;

    public GameObject upgradeButton;

    public UILabel noupgradeParameters;

    public ParticleSystem particlesUpgrade;

    public Camera inventoryCamera;

    public Transform heroPosition;

    public UISprite fadePlane;

    public GameObject upgradeSkillEffectPrefab;

    /// <summary>
    /// Ability on display; set by SetDetails and read again by the click and response handlers,
    /// which raise its level in place once the server accepts and then redraw from it.
    /// </summary>
    private Special special;

    public override void Open(object[] param)
    {
        SetDetails((Special)param[0]);
    }

    public void SetDetails(Special special)
    {
        title = special.title;
        this.special = special;
        // Level 0 means not yet unlocked; the upgrade layout covers levels 1 to 10, after which
        // nothing more can be bought.
        if (special.level == 0)
        {
            SetUnlockMode(special);
        }
        else if (special.level < 11)
        {
            SetUpgradeMode(special);
        }
        else
        {
            SetNoUpdateMode(special);
        }
    }

    /// <summary>
    /// Drops both reply handlers so that a request still waiting when the connection ends does not
    /// later fire into this screen.
    /// </summary>
    void OnDisconnectedFromPhoton()
    {
        CustomNetwork.onUpgradeSkillHandler -= OnUnlockResponse;
        CustomNetwork.onUpgradeSkillHandler -= OnUpgradeResponse;
    }

    private void SetUnlockMode(Special special)
    {
        unlockBlock.SetActive(true);
        upgradeBlock.SetActive(false);
        noUpgradeBlock.SetActive(false);
        lockSprite.gameObject.SetActive(true);
        SetHeaderBlock(special);

        // The required hero level is only shown in the unlock message: 5 for the Escape ability
        // and 20 for all others; OnUnlock does not check it.
        var minCharacterLevel = special.type == AbilityType.Escape ? 5 : 20;

        unlockMessage.text = Language.GetFormatted("Screens:Ability.UnlockLevel", minCharacterLevel);
        unlockParameters.text = GetParametersString(special);
        unlockPrice.text = Language.GetFormatted("Screens:Ability.Price.Unlock", AbilityHelper.GetAbilityUnlockPrice(special.type).ToPriceStr());
    }

    private void OnUnlock()
    {
        Funds unlockPrice = AbilityHelper.GetAbilityUnlockPrice(special.type);
        // Runs only when the player confirms; the price is checked again at that moment, and the
        // reply handler is attached right after the request goes out.
        DelegateButton.ButtonAction action = () =>
        {
            if (AlertManager.CheckPrice(unlockPrice))
            {
                AlertManager.ShowLoadingAlert(null);
                CustomNetwork.UpgradeSkill((byte)special.type);
                CustomNetwork.onUpgradeSkillHandler += OnUnlockResponse;
            }
        };
        AlertManager.ShowAlertOkCancelLang(
            "Screens:Ability.ConfirmUnlock.Title",
            "Screens:Ability.ConfirmUnlock.Message",
            new object[] { special.title, unlockPrice.ToPriceStr() },
            action);
    }

    private void OnUnlockResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // Unsubscribing first makes the handler one-shot, so the reply to a later request is not
        // handled here as well.
        CustomNetwork.onUpgradeSkillHandler -= OnUnlockResponse;

        Log.i("Received ability unlock: " + response.Parameters.ToStringFull());
        AlertManager.HideAlert();
        if (response.ReturnCode != 0)
        {
            AlertManager.ShowAlert(
                Language.Get("Errors:UpgradeSkill.Error.Title"),
                Language.GetFormatted("Errors:UpgradeSkill.Error.Description", response.DebugMessage));
            return;
        }

        // The new level is not read from the reply but raised locally from 0 to 1, so the
        // SetDetails call below switches to the upgrade layout.
        special.level++;
        AccountState.UpdateSkillForHero((byte)special.type);
        UIManager.TheMainUI.RefreshSpecialsLocks();
        SetDetails(special);
        particlesUpgrade.Play();
    }

    private void SetUpgradeMode(Special special)
    {
        unlockBlock.SetActive(false);
        upgradeBlock.SetActive(true);
        noUpgradeBlock.SetActive(false);
        lockSprite.gameObject.SetActive(false);
        SetHeaderBlock(special);
        // Current and next-level values are rendered from the same object by raising the level for
        // the second string and restoring it at once; the restore matters because the checks below
        // read the current level.
        currentParameters.text = GetParametersString(special);
        special.level++;
        nextParameters.text = GetParametersString(special);
        special.level--;

        // Example: if the allowed character level is 15 and the hero is level 12, the price line
        // becomes a level requirement and the upgrade button is hidden.
        var allowed_character_level = AbilityHelper.GetAllowedCharacterLevel(special.type, (byte)special.level);
        if (allowed_character_level > AccountState.CurrentHeroLevel)
        {
            upgradePrice.text = Language.GetFormatted("Screens:Ability.Upgrade.AllowedLevel", AccountState.CurrentHero.Type.NameColored(), allowed_character_level);
            upgradeButton.SetActive(false);
        }
        else
        {
            var upgradePrice = AbilityHelper.GetFunds((byte)special.level, special.type);
            this.upgradePrice.text = Language.GetFormatted("Screens:Ability.Price.Upgrade", upgradePrice.ToPriceStr());
            upgradeButton.SetActive(true);
        }
    }

    private void OnUpgrade()
    {
        Funds price = AbilityHelper.GetFunds((byte)special.level, special.type);
        DelegateButton.ButtonAction action = () =>
        {
            if (AlertManager.CheckPrice(price))
            {
                AlertManager.ShowLoadingAlert(null);
                CustomNetwork.UpgradeSkill((byte) special.type);
                CustomNetwork.onUpgradeSkillHandler += OnUpgradeResponse;
                EffectsManager.instance.PlaySFX("UpgradeAbilitySFX");
            }
        };
        AlertManager.ShowAlertOkCancelLang(
            "Screens:Ability.ConfirmUpgrade.Title",
            "Screens:Ability.ConfirmUpgrade.Message",
            new object[] { special.title, special.level, price.ToPriceStr() },
            action);
    }

    private void OnUpgradeResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        CustomNetwork.onUpgradeSkillHandler -= OnUpgradeResponse;

        Log.i("Received ability upgrade: " + response.Parameters.ToStringFull());

        AlertManager.HideAlert();
        if (response.ReturnCode != 0)
        {
            Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Upgrade skill failed {0}.", response.ReturnCode);
            AlertManager.ShowAlert("Upgrade failed",
                "Failed to upgrade skill: " + response.DebugMessage);
            return;
        }

        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Upgrade skill {0}.", special.type.ToString());

        // Post-success work is wrapped so it can run either at once or after a local quest
        // completes. It raises the level, reads the funds for the new level for the statistics
        // events, redraws, and starts the animation by name so that OnSkipClick can stop it;
        // StopCoroutine by name only stops coroutines started that way.
        OperationHandler handler = innerResponse =>
        {
            special.level++;
            AccountState.UpdateSkillForHero((byte)special.type);
            var previousFunds = AbilityHelper.GetFunds((byte)special.level, special.type);
            Statistics.AddUpgradeSkillEvent("Upgrade", AccountState.CurrentHero.Type, special.type, special.level, previousFunds);
            Statistics.AddFlurryFundsEvent("Upgrade Skill", previousFunds, "SpecialType", special.name, "SkillLevel", special.level);
            SetDetails(special);
            particlesUpgrade.Stop();
            StartCoroutine("UpgradeAnimation");
        };
        // The first accepted upgrade-skill quest belonging to the current hero is completed
        // locally, with the handler as its callback; if there is none, the handler runs directly
        // with the upgrade reply.
        foreach (var upgradeSkill in AccountState.FindQuestsOfType<UpgradeSkillQuestModel>(QuestType.UpgradeSkill))
        {
            if (upgradeSkill.IsAccepted && upgradeSkill.Hero == AccountState.CurrentHero.Type)
            {
                Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Complete local quest {0}.", upgradeSkill.Type);
                LocalQuestsBase.Complete(upgradeSkill.LocalId, handler);
                return;
            }
        }

        handler(response);
    }

    private void SetNoUpdateMode(Special special)
    {
        unlockBlock.SetActive(false);
        upgradeBlock.SetActive(false);
        noUpgradeBlock.SetActive(true);
        lockSprite.gameObject.SetActive(false);
        SetHeaderBlock(special);
        noupgradeParameters.text = GetParametersString(special);
    }

    /// <summary>
    /// The shown level is the stored level minus one, so a freshly unlocked ability at stored level
    /// 1 hides the level badge and the progress bar. Example: stored level 4 shows "3", a slider at
    /// 0.3 and "3/10". A locked ability also gets a grey icon tint.
    /// </summary>
    private void SetHeaderBlock(Special special)
    {
        iconSprite.spriteName = special.spriteNamePrefix;
        iconSprite.color = special.level == 0 ? new Color(0.4f, 0.4f, 0.4f) : Color.white;
        lockSprite.spriteName = "ability_lock";
        levelLabel.text = (special.level - 1).ToString();
        nameLabel.text = special.title;
        descriptionLabel.text = special.description;

        progressBar.sliderValue = (float)Mathf.Max(0, special.level - 1) / 10f;
        progressLabel.text = Mathf.Max(0, special.level - 1) + "/" + 10;

        levelLabel.enabled = special.level > 1;
        levelBack.enabled = special.level > 1;
        progressBar.gameObject.SetActive(special.level > 1);
    }

    /// <summary>
    /// Replaces each {name} placeholder in the effect format with the parameter's value rounded to
    /// a whole number, for example 12.4 becomes "12". It returns four lines: the effect; the
    /// duration, or an instant label when there is no duration parameter; the cooldown; and the
    /// mana cost with one decimal, for example 3 becomes "3.0".
    /// </summary>
    private string GetParametersString(Special special)
    {
        string effectStr = special.effectFormat;
        foreach (Special.Param p in special.parameters)
        {
            effectStr = effectStr.Replace("{" + p.name + "}", Mathf.RoundToInt(special[p.name]).ToString());
        }

        var durationStr = special.HasParam("duration")
            ? Language.GetFormatted("Screens:Ability.Duration.Format", special["duration"])
            : Language.Get("Screens:Ability.Duration.Instant");
        return string.Format(
            "{0}\n{1}\n{2}\n{3}",
            effectStr,
            durationStr,
            Language.GetFormatted("Screens:Ability.CooldownFormat", special.cooldown),
            string.Format("{0:0.0}", special.ManaCost)
        );
    }

    /// <summary>
    /// Fades the plane in over 0.5 s and places a doll of the current hero 0.2 units lower, with
    /// its collider disabled. It attaches the upgrade effect to the doll's root bone and plays the
    /// doll's shopArmor animation for its full length. It then destroys the doll and fades out over
    /// 0.2 s before finishing.
    /// </summary>
    IEnumerator UpgradeAnimation()
    {
        fadePlane.gameObject.SetActive(true);
        TweenAlpha.Begin(fadePlane.gameObject, 0.5f, 1);
        yield return new WaitForSeconds(0.5f);
        BaseUnit dollUnit = Inventory.CreateDoll(
            AccountState.CurrentHero,
            this.heroPosition,
            this.inventoryCamera,
            Vector3.zero);
        dollUnit.transform.position += new Vector3(0, -0.2f, 0);
        dollUnit.collider.enabled = false;
        GameObject upgradeEffect = Instantiate(upgradeSkillEffectPrefab) as GameObject;
        upgradeEffect.transform.localRotation = Quaternion.identity;
        upgradeEffect.transform.position = dollUnit.transform.position + new Vector3(0, 0.32f, 0);
        upgradeEffect.transform.parent = dollUnit.rootBone.transform;
        yield return new WaitForSeconds(0.3f);
        var aniRunner = dollUnit.animationRunner;
        var aniName = "shopArmor";
        aniRunner.Play(aniName);
        yield return new WaitForSeconds(aniRunner.AnimationDuration(aniName));
        Destroy(dollUnit.gameObject);
        TweenAlpha.Begin(fadePlane.gameObject, 0.2f, 0);
        yield return new WaitForSeconds(0.2f);
        FinishUpgradeAnimation();
    }

    /// <summary>
    /// Shared ending for the full animation and for a skip: empties heroPosition, hides the fade
    /// plane and replays the particles; the sound is played only when a SoundEffects component is
    /// attached.
    /// </summary>
    private void FinishUpgradeAnimation()
    {
        AnimationHelper.ClearChildren(heroPosition);
        fadePlane.gameObject.SetActive(false);
        particlesUpgrade.Play();
        var soundManager = GetComponent<SoundEffects>();
        if (soundManager != null)
            soundManager.PlaySFX("UpgradeSFX");
    }

    private void OnSkipClick()
    {
        // An inactive fade plane means no animation is running, so there is nothing to skip.
        if (!fadePlane.gameObject.activeSelf)
        {
            return;
        }
        StopCoroutine("UpgradeAnimation");
        FinishUpgradeAnimation();
    }
}
