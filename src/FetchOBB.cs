/*
 * Checks on Awake for the Android main OBB expansion file, then loads the "Intro" scene. It loads
 * at once when not on Android, when no expansion path is available, or when the file is already
 * present. Otherwise it starts a download and a coroutine polls each frame until the file's path
 * appears. expPath is set in Awake before the coroutine starts and is then read by it.
 */
using UnityEngine;
using System.Collections;

public class FetchOBB : MonoBehaviour
{
    private const string nextScene = "Intro";
    string expPath;

    #region Unity methods
    void Awake()
    {
        Log.i("OBB: Awake");
        if (!GooglePlayDownloader.RunningOnAndroid())
        {
            Log.i("OBB: Use GooglePlayDownloader only on Android device!");
            Application.LoadLevel(nextScene);
            return;
        }

        Log.i("OBB: Expansion path");
        expPath = GooglePlayDownloader.GetExpansionFilePath();
        // A null path means external storage is unavailable, so the game goes on without the OBB.
        if (expPath == null)
        {
            Log.i("OBB: External storage is not available!");
            Application.LoadLevel(nextScene);
            return;
        }

        Log.i("OBB: Main Path");
        string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        if (mainPath == null)
        {
            Log.i("OBB: Start fetching OBB.");
            GooglePlayDownloader.FetchOBB();
            StartCoroutine(LoadLevel());
        }
        else
        {
            Log.i("OBB: Main obb is present: " + mainPath);
            Application.LoadLevel(nextScene);
        }
    }
    #endregion

    protected IEnumerator LoadLevel()
    {
        Log.i("OBB: Load level start waiting.");
        string mainPath = null;
        // There is no timeout, so if the file never appears the scene never changes.
        while (mainPath == null)
        {
            // Yields before the first check, so at least one frame passes after FetchOBB is
            // called.
            yield return new WaitForEndOfFrame();
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);

            Log.i("OBB: Waiting for OBB to download.");
        }
        Log.i("Load level after OBB is downloaded to: " + mainPath);
        Application.LoadLevel(nextScene);
    }
}
