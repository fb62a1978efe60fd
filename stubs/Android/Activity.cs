// Stand-ins for the Android app classes reached through UnityPlayer.currentActivity: the Activity and its
// Context (getApplicationContext, getSystemService), the PackageManager (getInstalledPackages: only this
// game is installed), PackageInfo.packageName and the java.util.List it comes in.
using System.Collections.Generic;

namespace AndroidJava
{
    [JavaClass("android.content.Context")]
    public class Context
    {
        static readonly ClipboardManager clipboard = new ClipboardManager();

        public Context getApplicationContext() { return this; }

        /// <summary>The system service of that name: only "clipboard" is there.</summary>
        public object getSystemService(string name) { return name == "clipboard" ? clipboard : null; }
    }

    [JavaClass("android.app.Activity")]
    public class Activity : Context
    {
        static readonly PackageManager packageManager = new PackageManager();

        public PackageManager getPackageManager() { return packageManager; }
    }

    [JavaClass("android.content.pm.PackageManager")]
    public class PackageManager
    {
        public JavaList getInstalledPackages(int flags)
        {
            return new JavaList(new List<object> { new PackageInfo(UnityEngine.Application.identifier) });
        }
    }

    [JavaClass("android.content.pm.PackageInfo")]
    public class PackageInfo
    {
        public string packageName;
        public PackageInfo(string packageName) { this.packageName = packageName; }
    }

    [JavaClass("java.util.List")]
    public class JavaList
    {
        readonly List<object> items;
        public JavaList(List<object> items) { this.items = items; }
        public int size() { return items.Count; }
        public object get(int index) { return items[index]; }
    }
}
