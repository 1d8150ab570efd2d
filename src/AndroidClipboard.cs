/*
 * Copies text to the Android clipboard by calling a static Java helper through Unity's JNI bridge
 * and returns that helper's boolean result.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class AndroidClipboard : MonoBehaviour
{
	[DllImport("__Internal")]	
	public static extern bool copyToClipboard ( string text );
	
    public static bool CopyToClipboard(string text)
    {
        AndroidJavaClass cb = new AndroidJavaClass("com.obravel.clipboardhelper.Clipboard");
        return cb.CallStatic<bool>("copyToClipboard", text);
    }
}
