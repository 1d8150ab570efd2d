using System.Collections;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// A rating's list (ScreenController's RatingList, opened with the RatingType): a page of the best
/// players in it, each with the place, the party name and the score; the next page on asking.
/// </summary>
public class RatingList : UIScreen
{
    /// <summary>
    /// The key of the rows in the rating list's reply (RatingListResponse.Ratings).
    /// </summary>
    private const byte RatingsKey = 151;
    private const byte PageSize = 20;
    /// <summary>
    /// The screens ask for one period of a rating only.
    /// </summary>
    private const byte Period = 0;

    public UIGrid grid;
    public GameObject itemPrefab;
    public GameObject nextButton;

    private RatingType type;
    private int skip;

    public override void Open(object[] param)
    {
        type = (RatingType)param[0];
        title = Language.Get("Screens:Rating." + type);
        CustomNetwork.onRatingListHandler += OnRatingList;
        RequestPage();
    }

    private void OnDestroy()
    {
        CustomNetwork.onRatingListHandler -= OnRatingList;
    }

    private void NextPage()
    {
        skip += PageSize;
        RequestPage();
    }

    private void RequestPage()
    {
        AlertManager.ShowLoadingAlert(null);
        CustomNetwork.RequestRatingList((byte)type, Period, (byte)skip, PageSize);
    }

    private void OnRatingList(OperationResponse response)
    {
        AlertManager.HideAlert();
        if (response.ReturnCode != 0)
        {
            AlertManager.ShowOperationFailedAlert();
            return;
        }
        AnimationHelper.ClearChildren(grid.transform);
        ArrayList rows = (ArrayList)response.Parameters[RatingsKey];
        for (int i = 0; i < rows.Count; i++)
        {
            RatingResponseData row = RatingResponseData.Deserialize((Dictionary<byte, object>)rows[i]);
            GameObject item = NGUITools.AddChild(grid.gameObject, itemPrefab);
            // Named by place, so that the grid keeps them in order.
            item.name = string.Format("{0:D3}", i);
            item.GetComponentInChildren<UILabel>().text = string.Format("{0}. {1}   [FBBC47]{2}[-]", skip + i + 1, row.PartyName, row.Value);
        }
        grid.Reposition();
        // A full page may have more after it; byte paging reaches no further than 255.
        nextButton.SetActive(rows.Count == PageSize && skip + PageSize <= byte.MaxValue);
    }
}
