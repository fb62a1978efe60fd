// Stand-ins for libraries and game namespaces imported with nothing used from them (DOTween, GameAnalytics, Arabic text
// support, the Android manifest tool, ReadyGamerOne, Unity IAP, Core.GameInitializer.Extensions): one empty type each, so
// that their `using` lines resolve.
namespace DG.Tweening { public static class DOTweenNamespace { } }
namespace GameAnalyticsSDK { public static class GameAnalyticsNamespace { } }
namespace ArabicSupport { public static class ArabicSupportNamespace { } }
namespace SA.Android.Manifest { public static class AndroidManifestNamespace { } }
namespace ReadyGamerOne.FileManager { public static class FileManagerNamespace { } }
namespace ReadyGamerOne.Utility { public static class UtilityNamespace { } }
namespace ReadyGamerOne.Common { public static class CommonNamespace { } }
namespace UnityEngine.Purchasing { public static class PurchasingNamespace { } }
namespace UnityEngine.Purchasing.Security { public static class PurchasingSecurityNamespace { } }
namespace Core.GameInitializer.Extensions { public static class ExtensionsNamespace { } }
