/*
 * Reaches Android APIs through Unity's JNI bridge, starting from the current Unity activity, to
 * check whether a package is installed and to put plain text on the system clipboard.
 */
using UnityEngine;

public class AndroidUtils
{
    /// <summary>
    /// Walks the entries of PackageManager.getInstalledPackages(0) in order, reading each
    /// packageName and disposing that entry's proxy, and returns true at the first exact match. The
    /// scan is linear in the installed package count, and false comes only after the whole list has
    /// been checked.
    /// </summary>
    public static bool CheckPackageAppIsPresent(string package)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject PackageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject appList = PackageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int packageCount = appList.Call<int>("size");
        for (int i = 0; i < packageCount; i++)
        {
            AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
            string packageNew = appInfo.Get<string>("packageName");
            appInfo.Dispose();

            if (packageNew.CompareTo(package) == 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Gets the clipboard service from the application context and sets a new plain-text ClipData
    /// with the fixed label "label", replacing the current primary clip.
    /// </summary>
    public static void CopyToClipboard(string clipText)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaClass clipboardClass = new AndroidJavaClass("android.content.ClipboardManager");
        AndroidJavaClass clipData = new AndroidJavaClass("android.content.ClipData");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject contextObject = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        AndroidJavaObject clipboard = contextObject.Call<AndroidJavaObject>("getSystemService", "clipboard");
        AndroidJavaObject plainTextClip = clipData.CallStatic<AndroidJavaObject>("newPlainText", "label", clipText);
        clipboard.Call("setPrimaryClip", plainTextClip);
    }
}
