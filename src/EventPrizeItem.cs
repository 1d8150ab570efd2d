/*
 * Shows one prize row: the range of places for an interval index, and the reward the event-type
 * helper gives for the first place in that range.
 */
using UnityEngine;

public class EventPrizeItem : MonoBehaviour
{
    public UILabel titleLabel;
    public EmoticonsLabel valueLabel;

    public void SetData(Epic.DataCommon.Types.GameEventType eventType, int intervalIndex)
    {
        int left, right;
        // Index 0 covers the single place Intervals[0]. Each later index covers the previous bound
        // + 1 up to its own bound. The index past the end starts at the last bound + 1, with right
        // = -1 meaning open-ended. For example, bounds {1,3,10} give "1", "2-3", "4-10" and
        // "11-...".
        if (intervalIndex < Epic.DataCommon.Helpers.GameEventHelpers.GameEventHelper.Intervals.Length)
        {
            right = Epic.DataCommon.Helpers.GameEventHelpers.GameEventHelper.Intervals[intervalIndex];
            left = intervalIndex == 0 
                ? right 
                : Epic.DataCommon.Helpers.GameEventHelpers.GameEventHelper.Intervals[intervalIndex - 1] + 1;
        }
        else
        {
            left = Epic.DataCommon.Helpers.GameEventHelpers.GameEventHelper.Intervals[Epic.DataCommon.Helpers.GameEventHelpers.GameEventHelper.Intervals.Length - 1] + 1;
            right = -1;
        }

        string numberInterval = left.ToString() + (left == right ? string.Empty : "-" + (right == -1 ? "..." : right.ToString()));
        titleLabel.text = Language.GetFormatted("Screens:Events.Details.PrizeBlock.ItemTitle", numberInterval);

        Epic.DataCommon.Types.Funds reward;
        int boardReward;
        // The reward is computed for the lowest place in the range, with an event value of 1.
        Epic.DataCommon.Helpers.GameEventHelpers.HelperLibrary.GetInstance(eventType).Reward(left, 1, out reward, out boardReward);
        valueLabel.text = reward.ToPriceStr() + ", Ω" + boardReward;
    }
}
