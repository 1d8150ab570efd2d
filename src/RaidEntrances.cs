/*
 * Runs a raid entrance's PlayMaker FSM by sending it events. The hero entering the trigger sends
 * OnTriggerEnter, and CheckScroll then answers HaveScroll or NoScroll. ForceToGateMaster walks the
 * hero to the gate master and opens a scroll purchase popup. Each dialog path ends with
 * DialogFinished. CheckScroll stores the scroll id used later, so it must run first.
 */
using Epic.DataCommon.Types;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaidEntrances : MonoBehaviour {

    public GameObject dragonMaster;
    public GameObject nazgulMaster;

    private PlayMakerFSM playMakerFSM;
    /// <summary>
    /// Set by CheckScroll and read by StartDialog and OnBuy.
    /// </summary>
    private int _scroll_id;
    /// <summary>
    /// Only used to estimate walk time: a distance of 8 gives a wait of 8 / 4 + 0.3 = 2.3 seconds.
    /// </summary>
    private float heroSpeed = 4F;
    private bool isGoodLuckFinish = false;

    private void Awake() {
        playMakerFSM = gameObject.GetComponent<PlayMakerFSM>();
    }

    void OnTriggerEnter(Collider other) {
        if(other.gameObject == Hero.instance.gameObject) {
            playMakerFSM.Fsm.Event("OnTriggerEnter");
        }
    }

    public void CheckScroll(int scroll_id) {
        _scroll_id = scroll_id;
        var sfx = GetComponent<SoundEffects>();
        // With the castle off, the search is skipped, so the result is always NoScroll.
        if(!AccountState.IsCastleOff) {
            List<InvGameItem> scrolls = AccountState.CurrentHero.HeroInventory.GetEquipedItems(SlotType.Scroll);
            foreach(var item in scrolls) {
                if(item.baseItemID == scroll_id) {
                    playMakerFSM.Fsm.Event("HaveScroll");
                    if(sfx)
                        sfx.PlaySFX("EnterSFX");
                    // Returning here keeps NoScroll from also being sent.
                    return;
                }
            }
        }

        if(sfx)
            sfx.PlaySFX("StopSFX");
        playMakerFSM.Fsm.Event("NoScroll");
    }

    public void ForceToGateMaster(GameObject positionObject) {
        Hero.Unit.ForcePosition(positionObject.transform);
        if(AccountState.IsCastleOff) {
            // The alert's callback releases the forced position and sends DialogFinished, as
            // CloseDialog does.
            AlertManager.ShowAlertLang("Errors:CastleOffFeature", () => {
                Hero.Unit.ForcePositionStop();
                playMakerFSM.Fsm.Event("DialogFinished");
            });
        }
        else {
            // Started by method name, so StartDialog must keep that name.
            StartCoroutine("StartDialog", positionObject);
        }
    }

    IEnumerator StartDialog(GameObject positionObject) {
        float distance = Vector3.Distance(Hero.Unit.transform.position, positionObject.transform.position);
        yield return new WaitForSeconds(distance / heroSpeed + 0.3F);

        BuyOneItemPopup item = PopUpController.OpenPopUp(Popups.BuyOneItemPopup, false, "GUI", true).GetComponent<BuyOneItemPopup>();
        item.SetItem(_scroll_id, OnBuy);
        // Closing the popup without buying also releases the hero and ends the dialog.
        item.onClose = CloseDialog;

    }

    private bool HeroHaveScroll(int id) {
        if(!AccountState.IsCastleOff) {
            List<InvGameItem> items = AccountState.CurrentHero.HeroInventory.Items;
            foreach(var item in items) {
                if(item.baseItemID == id)
                    return true;
            }
        }
        return false;
    }

    void OnBuy() {
        CloseDialog();
        PopUpController.ClosePopUp(true);
        // Checks all inventory items, not just equipped ones; if the bought scroll is there, the
        // inventory opens filtered to scrolls.
        if(HeroHaveScroll(_scroll_id)) {
            ScreenController.LoadScreen(NPC.ScreenNames.Inventory, SlotType.Scroll);
            UIInventory.Instance.OpenInventory(AccountState.CurrentHero.Type);
            UIInventory.Instance.Filter(SlotType.Scroll);
        }
    }

    void CloseDialog() {
        Hero.Unit.ForcePositionStop();
        playMakerFSM.Fsm.Event("DialogFinished");
    }



    public void GoodLuckDialog(GameObject talker) {
        // After the phrase has finished once, later calls skip it and only send DialogFinished.
        if(isGoodLuckFinish) {
            playMakerFSM.Fsm.Event("DialogFinished");
        }
        else {
            Dialog2.Create(this, false).
                AddTalker(talker.GetComponentInChildren<DialogBlock>().dialogPanel.gameObject, 1.5F).
                AddPhrase(0, "NPC:NPC.Gate.GoodLuckPhrase", 0f).
                OnFinish(() => {
                    isGoodLuckFinish = true;
                    playMakerFSM.Fsm.Event("DialogFinished");
                }).Start();
        }
    }



}
