// Stands in for UnityEngine.Social: the active social platform (the Google Play Games stand-in sets it when activated).
namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}
