/*
 * Starts an Android Java ad SDK from Unity: it uses Unity's JNI wrappers to fetch the running
 * Unity activity, then passes that activity and a debug flag to a static Java initializer.
 */
using UnityEngine;

namespace Dalmevan.Sauce.Internal.Ads.FractionalMedia
{
    public static class AdZoneInit
    {
        private const string unityActivityClass = "com.unity3d.player.UnityPlayer";
        private const string adZoneInitClass = "adzoneinit.dalmevan.io.adzoneinit.AdZoneInit";
        
        private static void _initializeAdZoneSDK(bool debugLog)
        {
            AndroidJavaClass unityPlayerClass = new AndroidJavaClass(unityActivityClass);
            AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass adZone = new AndroidJavaClass(adZoneInitClass);
            // The activity is read first because it is passed to the Java side as an argument.
            adZone.CallStatic("Initialize", currentActivity, debugLog);
            DalmevanLog.Log("AdZoneInit", "Done");
        }

        public static void Initialize()
        {
            // Always passes true, so every call turns the debug flag on.
            _initializeAdZoneSDK(true);
        }
    }
}
