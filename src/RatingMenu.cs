using System;
using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// The rating menu (ScreenController's RatingMenu): a button for each rating, named after its
/// RatingType, opens that rating's list.
/// </summary>
public class RatingMenu : UIScreen
{
    private void ShowRating(GameObject button)
    {
        ScreenController.LoadScreen(NPC.ScreenNames.RatingList, Enum.Parse(typeof(RatingType), button.name));
    }
}
