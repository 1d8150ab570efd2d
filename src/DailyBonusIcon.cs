/*
 * Displays one day of the daily bonus strip: its label, reward sprite and count, and one of three
 * states. A past day is shaded and checked, the current day has a pulsing border, and an upcoming
 * day is plain. SetCheckedAnimated turns the current day into the checked look after a claim. It
 * fades in whatever is still hidden and stops the border pulse.
 */
using Epic.Data.Common.QuestModel;
using UnityEngine;

public class DailyBonusIcon : MonoBehaviour
{
  public UILabel dayLabel;
  public UILabel countLabel;
  public UISprite shadowSprite;
  public UISprite checkMarkSprite;
  public UISprite border;
  public UISprite icon;
  public UISprite labelShadow;

  private UITweener borderTween;

  public void SetDay(bool active, int day)
  {
    if (active)
    {
      // The current day's label uses a different colour from the other days. The bracketed codes
      // are NGUI colour markup, closed by [-].
      dayLabel.text= "[E4E4e4]" + Language.GetFormatted("Screens:DailyBonus.Day", day) + "[-]";
    }
    else
    {
      dayLabel.text = "[FBBC47]" + Language.GetFormatted("Screens:DailyBonus.Day", day) + "[-]";
    }
  }
  
  public void SetReward(QuestRewardItem reward)
  {
    icon.spriteName = reward.SpriteName();
    icon.MakePixelPerfect();
    // Item rewards show only their sprite; all other types also show their amount from
    // reward.data.
    if (reward.type != QuestRewardType.Item)
    {
      countLabel.enabled = true;
      labelShadow.enabled = true;
      countLabel.text = reward.data.ToString();
    }
    else
    {
      countLabel.enabled = false;
      labelShadow.enabled = false;
    }
  }

  public void SetIconType(IconType type)
  {
    switch (type)
    {
      case IconType.PastDay:
        shadowSprite.gameObject.SetActive(true);
        checkMarkSprite.gameObject.SetActive(true);
        border.gameObject.SetActive(false);
        break;
      case IconType.NextDay:
        shadowSprite.gameObject.SetActive(false);
        checkMarkSprite.gameObject.SetActive(false);
        border.gameObject.SetActive(false);
        break;
      case IconType.CurrentDay:
        shadowSprite.gameObject.SetActive(false);
        checkMarkSprite.gameObject.SetActive(false);
        border.gameObject.SetActive(true);
        // The border starts transparent and ping-pongs its alpha up to 1 over half a second. The
        // tween is kept so SetCheckedAnimated can stop it.
        border.alpha = 0.0f;
        borderTween = TweenAlpha.Begin(border.gameObject, 0.5f, 1.0f);
        borderTween.style = UITweener.Style.PingPong;
        break;
    }
  }

  public void SetCheckedAnimated()
  {
    float time = 0.5f;
    if (!shadowSprite.gameObject.activeSelf)
    {
      shadowSprite.gameObject.SetActive(true);
      shadowSprite.alpha = 0.0f;
      TweenAlpha.Begin(shadowSprite.gameObject, time, 1.0f);
    }
    if (!checkMarkSprite.gameObject.activeSelf)
    {
      checkMarkSprite.gameObject.SetActive(true);
      checkMarkSprite.alpha = 0.0f;
      TweenAlpha.Begin(checkMarkSprite.gameObject, time, 1.0f);
    }
    // borderTween is set only by the CurrentDay case, so other icons skip this step. The border is
    // left fully opaque once the pulse stops.
    if (borderTween != null)
    {
      borderTween.enabled = false;
      border.alpha = 1.0f;
    }
  }

  public enum IconType
  {
    PastDay = 0,
    CurrentDay = 1,
    NextDay = 2
  }
}
