// Stand-ins for the Android clipboard classes: android.content.ClipboardManager (setPrimaryClip) and
// android.content.ClipData (newPlainText). The clip is kept in ClipboardManager.primaryClip for the host to read.
namespace AndroidJava
{
    [JavaClass("android.content.ClipboardManager")]
    public class ClipboardManager
    {
        /// <summary>What was last copied (null while nothing was).</summary>
        public static ClipData primaryClip;

        public void setPrimaryClip(ClipData clip) { primaryClip = clip; }
    }

    [JavaClass("android.content.ClipData")]
    public class ClipData
    {
        public readonly string label;
        public readonly string text;

        ClipData(string label, string text) { this.label = label; this.text = text; }

        public static ClipData newPlainText(string label, string text) { return new ClipData(label, text); }
    }
}
