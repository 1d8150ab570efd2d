/*
 * A diamond pickup that grants crystals, either through a server magic-box request or straight to
 * the game manager. It counts the pickup in a capped counter on the account and shows the count as
 * a label above the diamond. The object is destroyed 2 s after pickup.
 */
using UnityEngine;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;

public class DiamondController : BaseLootItem
{
    [HideInInspector]
    public int crystalCount = -1;
    public bool magicBox = true;
    
    public override void Awake()
    {
        // Awake does not call base.Awake; the throw lasts as long as the "awake" clip, and idle is
        // scheduled to start right after it.
        throwTime = anim["awake"].length;
        Invoke("StartAnimation", throwTime);
    }

    private void StartAnimation()
    {
        anim.Play("idle");
    }

    public override void Start()
    {
    }

    public override void PickUpLoot()
    {
        triggerCollider.enabled = false;
        anim.gameObject.SetActive(false);

        // A preset positive count means a fixed reward, so magicBox is turned off and the crystals
        // are looted locally. Otherwise magicBox keeps its inspector value.
        if (crystalCount <= 0) 
        {
            crystalCount = MagicBoxHelper.GetCount(BaseItemType.Crystals, (LevelProgressType)AccountState.FinishedLevel);
        } 
        else 
        {
            magicBox = false;
        }

        // The counter grows by one and stops at 3: a value of 3 stays at 3.
        AccountState.MagicBoxPickedUpCrystals = (byte)Mathf.Min(3, AccountState.MagicBoxPickedUpCrystals + 1);

        // A count above 1 takes the plural label; 1 or less takes the singular one.
        string crystalSuffix = crystalCount > 1 ? Language.Get("Hero:Labels.Crystal.many") : Language.Get("Hero:Labels.Crystal.one");

        GameObject go = NGUITools.AddChild(HUDRoot.instance.gameObject, Resources.Load("HUDText", typeof(GameObject)) as GameObject);



        go.GetComponent<HUDText>().Add(crystalCount + " " + crystalSuffix, Color.white, 0);

        UIFollowTarget ft = go.AddComponent<UIFollowTarget>();
        ft.position = gameObject.transform.position + new Vector3(0, 0.5f, 0);
        ft.layer = gameObject.layer;



        if (magicBox)
        {
            CustomNetwork.RequestMagicBox(BaseItemType.Crystals);
            // The response handler is stored on a shared static. OnMagicBoxResponse clears it, so
            // each request is handled once.
            CustomNetwork.onMagicBoxHandler = OnMagicBoxResponse;
            Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Magick box pick with crystal count {0}", crystalCount);
        }
        else
        {
            BaseGameManager.current.LootCrystals(crystalCount);
        }

        SoundEffects se = GetComponent<SoundEffects>();
        // SoundEffects is optional on a diamond, unlike the other loot items.
        if (se != null)
        {
            se.PlaySFX("PickUpSFX");
        }
        
        Destroy(go, 2f);
        Destroy(gameObject, 2f);
    }

    private void OnMagicBoxResponse (ExitGames.Client.Photon.OperationResponse response)
    {
        // The handler is cleared before logging. A return code of 0 counts as success; any other
        // code is logged as a failure.
        CustomNetwork.onMagicBoxHandler = null;
        if (response.ReturnCode != 0)
        {
            Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Magick box pick failed, with code {0}", response.ReturnCode);
        }
        else
        {
            Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Magick box pick success");
        }
    }
}
