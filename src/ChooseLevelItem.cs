using UnityEngine;

/// <summary>
/// One castle floor in the elevator's list: its number, how many players (of how many it holds) and
/// friends are on it, and a mark on the player's own floor. A tap takes the elevator there.
/// </summary>
public class ChooseLevelItem : MonoBehaviour
{
    public UILabel levelLabel;
    public UILabel playersLabel;
    public UILabel friendsLabel;
    public GameObject selectedMark;

    [HideInInspector]
    public ChooseLevelUI chooseUI;
    [HideInInspector]
    public int level;

    public bool Selected
    {
        set { selectedMark.SetActive(value); }
    }

    public void Set(short level, byte players, byte friends, int maxPlayers, bool selected)
    {
        this.level = level;
        levelLabel.text = level.ToString();
        playersLabel.text = players + "/" + maxPlayers;
        friendsLabel.text = friends.ToString();
        Selected = selected;
    }

    void OnClick()
    {
        chooseUI.SelectItem(this);
    }
}
