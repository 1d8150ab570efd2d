/*
 * Manages the sign above an NPC: name and speciality labels plus a new-quest or quest-completed
 * sprite, with position tweens running while a sign shows. Start rescales against the parent,
 * moves to the NPC's dialogPanelPosition, creates a hidden DialogPanel linked back to this sign,
 * and subscribes to language changes. That DialogPanel calls TempHide and DiscardTempHide around
 * each phrase.
 */
using Epic.DataCommon.Types;
using UnityEngine;

public class NPCSignPanel : MonoBehaviour 
{
    public GameObject panel;
    public GameObject newQuestSprite;
    public GameObject questCompletedSprite;
    public UILabel nameLabel, specialityLabel;
    private NpcType npcType;
    [HideInInspector]
    public DialogPanel dialogPanel;
    /// <summary>
    /// Collected including inactive children, so tweens on initially hidden sprites are still
    /// switched.
    /// </summary>
    private TweenPosition[] tweenPositions;

    public NpcType Type
    {
        get
        {
            return npcType;
        }

        set
        {
            npcType = value;
            UpdateLabels();
        }
    }

    private void Awake()
    {
        tweenPositions = panel.GetComponentsInChildren<TweenPosition>(true);
        // Starts with both sprites off and tweens stopped.
        HideSign();
    }

    private void Start()
    {
        CorrectScale();

        // The parent must carry an NPC component.
        transform.position = transform.parent.GetComponent<NPC>().dialogPanelPosition.position;

        if (dialogPanel == null)
        {
            dialogPanel = NGUITools.AddChild(panel, UIManager.Instance.DialogPanelPrefab).GetComponent<DialogPanel>();
            dialogPanel.gameObject.SetActive(false);
            // The link lets the DialogPanel hide this sign while it shows a phrase.
            dialogPanel.signPanel = this;
        }

        Language.onLanguageChange += this.OnLanguageChange;
    }

    private void OnDestroy()
    {
        Language.onLanguageChange -= this.OnLanguageChange;
    }

    private void UpdateLabels()
    {
        if (npcType == NpcType.None)
        {
            // Type None clears both labels.
            nameLabel.text = string.Empty;
            specialityLabel.text = string.Empty;
        }
        else
        {
            nameLabel.text = npcType.Name();
            specialityLabel.text = npcType.Speciality();
        }
    }

    private void OnLanguageChange()
    {
        if (Type == NpcType.None)
        {
            return;
        }

        UpdateLabels();
    }

    public void ShowNewQuestSign()
    {
        newQuestSprite.SetActive(true);
        questCompletedSprite.SetActive(false);
        TweenActive(true);
    }

    public void ShowQuestCompletedSign()
    {
        newQuestSprite.SetActive(false);
        questCompletedSprite.SetActive(true);
        TweenActive(true);
    }

    public void HideSign()
    {
        newQuestSprite.SetActive(false);
        questCompletedSprite.SetActive(false);
        TweenActive(false);
    }

    /// <summary>
    /// Only alpha and tweens change, leaving sprite states for DiscardTempHide to reveal again.
    /// </summary>
    public void TempHide()
    {
        panel.GetComponent<UIPanel>().alpha = 0;
        TweenActive(false);
    }

    public void DiscardTempHide()
    {
        panel.GetComponent<UIPanel>().alpha = 1;
        TweenActive(true);
    }

    /// <summary>
    /// Divides out the parent's y scale on all three axes, so a parent scale of 2 with a panel
    /// scale of 1 gives 0.5 and a local height of 0.55.
    /// </summary>
    public void CorrectScale()
    {
        float parentScale = transform.parent.transform.localScale.y;
        float localScale = panel.transform.localScale.y;
        panel.transform.localScale = new Vector3(localScale / parentScale, localScale / parentScale, localScale / parentScale);
        transform.localPosition = new Vector3(0, 1.1f / parentScale, 0);
    }

    private void TweenActive(bool activate)
    {
        foreach (var tween in tweenPositions)
        {
            tween.enabled = activate;
        }
    }
}
