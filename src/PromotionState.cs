/*
 * One promotion offer: its shop item type, an active window in seconds of Util.Now, and a view
 * status, with the configured PromotionData looked up by type on first use and cached. Durations
 * come in minutes and regeneration intervals in hours. Serialize and DeSerialize turn a state into
 * four comma-separated fields and back.
 */
using System;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;

public class PromotionState
{
    private PromotionData _promotion;

    private PromotionData Promotion
    {
        // Looked up once, on first use.
        get { return _promotion ?? (_promotion = ResourcesHelper.GetPromotion(Type));}
    }

    public PromotionState(ResourcesShopItemType type, int promoDurationSeconds)
    {
        Type = type;
        StartPromotionTime = Util.Now;
        // Duration is in minutes: 30 gives an end 1800 seconds after now.
        EndPromotionTime = StartPromotionTime + promoDurationSeconds*60;
        Status = PromotionStatus.New;
    }

    public PromotionState(ResourcesShopItemType type, int startTime, int endTime, PromotionStatus status)
    {
        Type = type;
        StartPromotionTime = startTime;
        EndPromotionTime = endTime;
        Status = status;
    }

    public ResourcesShopItemType Type { get; private set; }

    public bool IsOneTimePromotion
    {
        get { return Promotion.PromotionType == PromotionType.OneTime; }
    }

    public bool IsDailyPromotion
    {
        get { return Promotion.PromotionType == PromotionType.Daily; }
    }

    public int StartPromotionTime { get; private set; }
    public int EndPromotionTime { get; private set; }

    public PromotionStatus Status { get; private set; }

    public bool IsActive
    {
        // Active from the start time up to, but not including, the end time.
        get { return Util.Now >= StartPromotionTime && Util.Now < EndPromotionTime; }
    }

    public bool CanRegenerate
    {
        get { return Promotion.RegenerationInterval > 0; }
    }

    public void Regenerate()
    {
        // With an interval of 24 and a duration of 60, the next window starts 86400 seconds from
        // now and lasts 3600 seconds.
        StartPromotionTime = Promotion.RegenerationInterval*3600 + Util.Now;
        EndPromotionTime = StartPromotionTime + Promotion.Duration*60;
    }

    public void ChangeState(PromotionStatus status)
    {
        Status = status;
    }

    public string Serialize()
    {
        // Type is written as its byte value and Status as its enum name.
        return string.Format("{0},{1},{2},{3}", (byte) Type, StartPromotionTime, EndPromotionTime, Status);
    }

    public static PromotionState DeSerialize(string typeString, string startTimeString, string endTimeString, string statusString)
    {
        byte type;
        // Any unparsable number, including a type above 255, gives null; an unknown status name
        // makes Enum.Parse throw.
        if(!byte.TryParse(typeString, out type))
        {
            return null;
        }
        int startTime;
        if (!int.TryParse(startTimeString, out startTime))
        {
            return null;
        }
        int endTime;
        if (!int.TryParse(endTimeString, out endTime))
        {
            return null;
        }
        var status = (PromotionStatus)Enum.Parse(typeof(PromotionStatus), statusString);

        return new PromotionState((ResourcesShopItemType)type, startTime, endTime, status);
    }
}
