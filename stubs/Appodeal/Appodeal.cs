// Stand-in for the Appodeal ads SDK: no ad is loaded unless a test calls LoadAdForTest; showing one calls the rewarded video listener.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded(bool precache);
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int REWARDED_VIDEO = 128;

        static IRewardedVideoAdListener s_Listener;
        static int s_InitializedTypes;
        static bool s_AdLoaded;

        public static void initialize(string appKey, int adTypes)
        {
            s_InitializedTypes |= adTypes;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            s_Listener = listener;
        }

        /// <summary>
        /// Empty here, so nothing caches by itself, whereas the real SDK switches automatic ad
        /// loading on or off.
        /// </summary>
        public static void setAutoCache(int adTypes, bool autoCache)
        {
        }

        public static void disableLocationPermissionCheck()
        {
        }

        public static void disableWriteExternalStoragePermissionCheck()
        {
        }

        public static bool isLoaded(int adTypes) => s_AdLoaded && (s_InitializedTypes & adTypes) != 0;

        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes))
            {
                return false;
            }
            s_AdLoaded = false;
            if (s_Listener != null)
            {
                // These callbacks fire at once inside show with a fixed reward, whereas the real
                // SDK calls them as the ad plays.
                s_Listener.onRewardedVideoShown();
                s_Listener.onRewardedVideoFinished(1, "reward");
                s_Listener.onRewardedVideoClosed(true);
            }
            return true;
        }

        public static void LoadAdForTest()
        {
            s_AdLoaded = true;
            if (s_Listener != null)
            {
                s_Listener.onRewardedVideoLoaded(false);
            }
        }

        public static void ResetStandIn()
        {
            s_Listener = null;
            s_InitializedTypes = 0;
            s_AdLoaded = false;
        }
    }
}
