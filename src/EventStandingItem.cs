/*
 * One row of the standings. It highlights the current user, shortens the position and party name
 * to fit, and places the level label just after the name. It also shows the event value and the
 * reward computed for that position. The stored user id lets the profile button open that user's
 * profile.
 */
using UnityEngine;

public class EventStandingItem : MonoBehaviour
{
    /// <summary>
    /// Horizontal gap, in local units, between the name label and the level label.
    /// </summary>
    private const float USER_DETAILS_X_GAP = 10.0f;

    public UISprite background;
    public UILabel userLabel;
    public UILabel userDetailsLabel;
    public UILabel valueLabel;
    public EmoticonsLabel rewardLabel;

    private long userId;

    public void SetData(GameEventResponseData eventData, GameEventInfoResponseData eventUserData)
    {
        userId = eventUserData.UserId;

        bool currentUser = userId == AccountState.Id;
        background.spriteName = currentUser ? "items_color_bg" : "items_grey_bg";

        string partyName = currentUser ? 
            string.Format("{0} ({1})", eventUserData.PartyName, Language.Get("Events.Details.Standing.Item.Self", "Screens")) : 
            eventUserData.PartyName;

        string userText = "" + eventUserData.Position + ". " + partyName;
        // The limit is 65% of the background's scaled width. When CalculateCharCount reports that
        // fewer characters fit, the text keeps one character fewer than that count and ".." is
        // appended. For example, if 20 of 30 characters fit, the first 19 are kept plus "..".
        int maxWidth = (int)(background.relativeSize.x * background.cachedTransform.localScale.x * 0.65f);
        int length = userLabel.font.CalculateCharCount(userText, maxWidth, userLabel.cachedTransform.localScale.x, true, userLabel.symbolStyle);
        if (length < userText.Length)
            userText = userText.Substring(0, length - 1) + "..";
        userLabel.text = userText;

        userDetailsLabel.text = string.Format("({0} {1})",
            Language.Get("General.Level"),
            eventUserData.MaxLevel);

        Vector3 position = userDetailsLabel.transform.localPosition;
        // relativeSize times the font size is taken as the rendered width of the name, which may
        // be shortened, so the level label starts right after it.
        Vector2 userLabelCharsSize = userLabel.relativeSize * userLabel.font.size;
        position.x = userLabel.transform.localPosition.x + userLabelCharsSize.x + USER_DETAILS_X_GAP;
        userDetailsLabel.transform.localPosition = position;

        // Tower events show a Score text; every other event type shows a Killed text.
        valueLabel.text = eventData.GameEventType != Epic.DataCommon.Types.GameEventType.Tower ? 
            Language.GetFormatted("Screens:Events.Details.Standing.Item.Killed", "[FBBC47]" + eventUserData.EventValue + "[-]") : 
            Language.GetFormatted("Screens:Events.Details.Standing.Item.Score", "[FBBC47]" + eventUserData.EventValue + "[-]");

        Epic.DataCommon.Types.Funds reward;
        int boardReward;
        Epic.DataCommon.Helpers.GameEventHelpers.HelperLibrary.GetInstance(eventData.GameEventType).Reward(eventUserData.Position, eventUserData.EventValue, out reward, out boardReward);
        rewardLabel.text = Language.GetFormatted("Screens:Events.Details.Standing.Item.Reward", "[FBBC47]" + reward.ToPriceStr() + ", Ω" + boardReward + "[-]");
    }

    private void ProfileButtonClick()
    {
        UIManager.Instance.ShowProfile(userId);
    }
}
