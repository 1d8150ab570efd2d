/*
 * Fills an item alert. AddItems builds one reward entry per item in the grid on the "Alert" layer
 * and centres the row. SetButtonNames shows one centred button or two side by side.
 * SetButtonDelegates wires the button actions, and DropDelegates clears both.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class UIItemsAlert : MonoBehaviour
{
    public UILabel header;
    public EmoticonsLabel text;
    public UILabel itemDescription;
    public DelegateButton okButton;
    public DelegateButton cancelButton;
    public UIGrid itemsGrid;
    public UIDraggablePanel dragPanel;
    public GameObject rewardItemPrefab;
    [HideInInspector]
    public List<InvGameItem> items;

    private static readonly Vector3[] confirmPositions = {new Vector3(-160, -137, 0), new Vector3(0, -137, 0)};

    public void AddItems(IEnumerable<InvGameItem> items)
    {
        // Keeps a copy in the field; the loop below goes over the argument again, not the copy.
        this.items = new List<InvGameItem>(items);
        AnimationHelper.ClearChildren(itemsGrid.transform);
 
        int i = 0;
        foreach (var item in items)
        {
			GameObject go = UIManager.AddUIObjectScaled (rewardItemPrefab, itemsGrid.gameObject);
            
            // The index prefix, such as "000." or "001.", keeps entries in item order when sorted
            // by name.
            go.name = string.Format("{0:D3}.{1}", i++, go.name);
            NGUITools.SetLayer(go, LayerMask.NameToLayer("Alert"));
			
			UIQuestRewardItem rewardItem = go.GetComponent<UIQuestRewardItem>();
			rewardItem.Set(item);
        }
        itemsGrid.Reposition();

        // Shifts the grid left by half the row width: 3 children with cellWidth 100 move it by
        // -150.
        itemsGrid.transform.Translate(-(itemsGrid.transform.childCount*itemsGrid.cellWidth)/2, 0, 0);
        
        dragPanel.ResetPosition();
    }

    public void SetSound(OnClickSound.SoundType soundType)
    {
        OnClickSound onClickSound = okButton.gameObject.GetComponent<OnClickSound>();
        if (onClickSound != null)
        {
            onClickSound.sound = soundType;
        }
    }

    /// <summary>
    /// A null array becomes a single localized OK label. A second name turns on the cancel button
    /// and moves OK to (-160, -137); with one name OK is centred at (0, -137) and cancel is hidden.
    /// </summary>
    public void SetButtonNames(string[] names)
    {
        if (names == null)
        {
            names = new [] { Language.Get("General.OK") };
        }

        okButton.GetComponentInChildren<UILabel>().text = names[0];
        if (names.Length > 1)
        {
            okButton.transform.localPosition = confirmPositions[0];
            cancelButton.gameObject.SetActive(true);
            cancelButton.GetComponentInChildren<UILabel>().text = names[1];
        }
        else
        {
            okButton.transform.localPosition = confirmPositions[1];
            cancelButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// actions needs at least one entry; with only one, the cancel button keeps whatever action it
    /// already had until DropDelegates clears it.
    /// </summary>
    public void SetButtonDelegates(DelegateButton.ButtonAction[] actions)
    {
        okButton.action = actions[0];
        if (actions.Length > 1)
        {
            cancelButton.action = actions[1];
        }
    }

    public void DropDelegates()
    {
        okButton.action = null;
        cancelButton.action = null;
    }
}
