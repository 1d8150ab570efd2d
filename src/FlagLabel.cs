/*
 * Sets a flag's text and toggles its sign, arrow and hero avatar, with SetLabel applying all of
 * them in one call. Hiding the avatar moves the sign to x 0, and showing it moves the sign back to
 * its earlier x.
 */
using UnityEngine;
using Epic.DataCommon.Types;

public class FlagLabel : MonoBehaviour
{
    public UILabel label;
    public GameObject signObject;
    public GameObject arrowObject;
    public UISprite heroAvatar;

    /// <summary>
    /// The sign's last nonzero local x, kept so it can be restored; zero means nothing is saved.
    /// </summary>
    private float previourSignX;

    public void SetLabel(string text, bool isSign, bool isArrow, HeroType hero)
    {
        label.text = text;
        ShowSign(isSign);
        ShowHero(hero);
        ShowArrow(isArrow);
    }

    public void ShowHero(HeroType hero)
    {
        heroAvatar.gameObject.SetActive(hero != HeroType.Any);
        // The sprite name is set even when the avatar is hidden; enum value 2 gives "char3".
        heroAvatar.spriteName = "char" + ((int)hero + 1);
        heroAvatar.MakePixelPerfect();

        if (hero == HeroType.Any)
        {
            Vector3 localPos = signObject.transform.localPosition;
            // Skipping a zero x keeps repeated Any calls from overwriting the saved offset.
            if (localPos.x != 0f)
                previourSignX = localPos.x;
            localPos.x = 0f;
            signObject.transform.localPosition = localPos;
        }
        else
        {
            if (previourSignX != 0f)
            {
                Vector3 localPos = signObject.transform.localPosition;
                localPos.x = previourSignX;
                signObject.transform.localPosition = localPos;
            }
        }
    }

    public void ShowSign(bool show)
    {
        signObject.SetActive(show);
    }

    public void ShowArrow(bool show)
    {
        arrowObject.SetActive(show);
    }
}
