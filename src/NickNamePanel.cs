using UnityEngine;

/// <summary>
/// The name and level shown over a network boss.
/// </summary>
public class NickNamePanel : MonoBehaviour
{
    public UILabel nickNameLabel;
    public UILabel levelLabel;
}
