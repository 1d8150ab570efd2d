/*
 * Localizes the title and subtitle textures. It picks the LocalizedLogo whose language string
 * equals the current language, falling back to the first entry, and loads the textures from
 * Resources by path. The subtitle is hidden when the entry has no subtitle path.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogoController : MonoBehaviour
{
    public UITexture title;
    public UITexture subTitle;
    public List<LocalizedLogo> logoTextures;

    [System.Serializable]
    public class LocalizedLogo
    {
        public string language;
        public string title;
        public string subTitle;
    }

    private void Start()
    {
        LocalizeTexture();
    }

    public void LocalizeTexture()
    {
        string currentLang = Language.CurrentLanguage().ToString();

        // Fallback entry; logoTextures must hold at least one entry, as indexing an empty list
        // throws.
        LocalizedLogo logo = logoTextures[0];
        foreach (LocalizedLogo localLogo in logoTextures)
        {
            // Exact, case-sensitive comparison with the language's ToString() value.
            if (localLogo.language.Equals(currentLang))
            {
                logo = localLogo;
                break;
            }
        }

        if (logo == null) return;
        title.mainTexture = Resources.Load(logo.title, typeof(Texture)) as Texture;
        // A null or empty subtitle path deactivates the subtitle object instead of loading a
        // texture.
        if (logo.subTitle != null && logo.subTitle.Length > 0)
        {
            subTitle.mainTexture = Resources.Load(logo.subTitle, typeof(Texture)) as Texture;
        }
        else
        {
            subTitle.gameObject.SetActive(false);
        }        
    }
}
