/*
 * A UITexture that starts on a default texture, then downloads an image from a URL and swaps it
 * in. After a download it rescales to size and calls onTextureUpdate. It can also show a class
 * icon for the highest-level character.
 */
using UnityEngine;
using System.Collections;

public class WebTexture : UITexture {

    public string pictureUrl;
    
    public delegate void OnTextureUpdate();
    public OnTextureUpdate onTextureUpdate;
    
    public Texture2D defaultTexture;
    public Texture2D axeManTexture;
    public Texture2D swordsManTexture;
    public Texture2D archerTexture;
    
    public Vector2 size = Vector2.zero;
    
	// Use this for initialization
	void Start () {
        SetDefaultTexture();
        if (pictureUrl != null && pictureUrl.Length > 0)
        {
            // Coroutines are started by name so that StopCoroutine with the same name can cancel
            // an earlier download before a new one begins.
            StopCoroutine("RequestProfilePicture");
            StartCoroutine("RequestProfilePicture", pictureUrl);
        }
	}
    
    public void UpdateSprite(string url)
    {        
        StopCoroutine("RequestProfilePicture");
        StartCoroutine("RequestProfilePicture", url);
    }

    IEnumerator RequestProfilePicture(string pictureUrl)
    {
        // A null or empty URL ends the coroutine without changing the texture.
        if (string.IsNullOrEmpty(pictureUrl))
        {
            yield break;
        }

        WWW www = new WWW(pictureUrl);
        yield return www;
        mainTexture = www.texture;
        MakePixelPerfect();

        // Scale is set after MakePixelPerfect, so size overrides it. With the default
        // Vector2.zero, x and y scale to zero.
        gameObject.transform.localScale = new Vector3(size.x, size.y, 1);

        if (onTextureUpdate != null)
        {
            onTextureUpdate();
        }
    }

    void SetDefaultTexture()
    {
        shader = Shader.Find("Unlit/Transparent Colored (SoftClip)");
        mainTexture = defaultTexture;
        MakePixelPerfect();
    }

    public void SetMaxCharIcon(System.Collections.Generic.List<BaseCharacter> characters)
    {
        if (characters.Count <= 0)
            return;

        // Starts from the first character and replaces it only on a strictly higher level, so ties
        // keep the earliest. An empty list returns before indexing.
        BaseCharacter maxLevelUnit = characters[0];
        foreach (BaseCharacter c in characters)
        {
            if (c.unit.level > maxLevelUnit.unit.level)
            {
                maxLevelUnit = c;
            }
        }

        // Hero types other than these three keep the current texture, but the color and pixel size
        // are still reset.
        if (maxLevelUnit.unit.GetHeroType() == Epic.DataCommon.Types.HeroType.AxeMan)
            mainTexture = axeManTexture;
        else if (maxLevelUnit.unit.GetHeroType() == Epic.DataCommon.Types.HeroType.SwordsMan)
            mainTexture = swordsManTexture;
        else if (maxLevelUnit.unit.GetHeroType() == Epic.DataCommon.Types.HeroType.Archer)
            mainTexture = archerTexture;

		color = Color.white;
        MakePixelPerfect();
    }
}
