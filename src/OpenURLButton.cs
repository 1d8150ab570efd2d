/*
 * Opens url on click, first passing it through Language.Get as a key when localized is set.
 */
using UnityEngine;

public class OpenURLButton : MonoBehaviour
{
    public bool localized = false;
    public string url = "http://www.publisher.example/news.php?m=policy";

    void OnClick()
    {
        Application.OpenURL(localized ? Language.Get(url) : url);
    }
}
