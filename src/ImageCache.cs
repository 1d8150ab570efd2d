/*
 * Gives lazily created, scene-independent access to texture downloads and to images saved under
 * the persistent data path. GetTexture starts a coroutine that downloads the URL and hands the
 * resulting texture to the caller's callback. GetLocal is static and decodes a saved file into a
 * new texture, returning null when no file exists.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using UnityEngine.UI;

public class ImageCache : MonoBehaviour
{
    private static ImageCache _instance;

    private static string PATH
    {
        get { return Application.persistentDataPath; }
    }

    public static ImageCache Instance
    {
        get
        {
            // Unity's null check also catches a destroyed instance, so a fresh ImageCache object
            // is created on first use and again after the old one is gone.
            if (_instance == null)
            {
                GameObject go = new GameObject("ImageCache");
                _instance = go.AddComponent<ImageCache>();
            }
            return _instance;
        }
    }

    public void GetTexture(Action<Texture2D> OnLoadTexture, string url, string saveName, int width, int height)
    {
        Texture2D texture = null;

        if (texture == null)
        {
            // LoadTexture reads this array by position: index 0 must be the callback and index 1
            // the URL.
            StartCoroutine("LoadTexture", new object[] { OnLoadTexture, url, saveName });
        }
        else
        {
            OnLoadTexture(texture);
        }
    }
    
    private void SaveToFile(byte[] bytes, string fileName)
    {
        // File.Create truncates any existing file of the same name, so a save replaces the earlier
        // image.
        FileStream fs = File.Create(Path.Combine(PATH, fileName));
        fs.Write(bytes, 0, bytes.Length);
        fs.Close();
    }

    private IEnumerator LoadTexture(object[] objects)
    {
        WWW www = new WWW(objects[1].ToString());
        yield return www;
        (objects[0] as Action<Texture2D>)(www.texture);
    }

    public static Texture2D GetLocal(string imageName, int width, int height)
    {
        string filePath = Path.Combine(PATH, imageName);
        
        if (File.Exists(filePath))
        {
            byte[] bytes = null;
            bytes = File.ReadAllBytes(filePath);
            // LoadImage resizes the texture to the image's own dimensions, so width and height
            // only set the initial size.
            Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
            tex.LoadImage(bytes);
            tex.Apply();
            return tex;
        }
        return null;
    }
}
