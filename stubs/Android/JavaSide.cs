// Stand-in for the phone's Java side: the ad network behind UnityPlayer.currentActivity and the
// licence check behind com.norralor.csjad.MainActivity. Ads are logged; a reward video plays and
// is reported watched on a later frame, as the SDK does. The licence check always refuses.
using UnityEngine;

namespace Android
{
    static class UnityPlayerBridge
    {
        /// <summary>UnitySendMessage: delivered to the named object on a later frame.</summary>
        public static void UnitySendMessage(string objectName, string method, string message, float delay = 0f)
        {
            Engine.Later(delay, () =>
            {
                var go = GameObject.Find(objectName);
                if (go != null) go.SendMessage(method, message);
                else Debug.Log("UnitySendMessage: no object " + objectName);
            });
        }
    }

    [JavaClass("com.unity3d.player.UnityPlayer")]
    public class UnityPlayer
    {
        public static AdActivity currentActivity = new AdActivity();
    }

    /// <summary>The ad network's activity.</summary>
    public class AdActivity
    {
        /// <summary>How long a reward video plays before it reports back.</summary>
        public const float VideoSeconds = 1f;
        string rewardObject;

        static void Log(string what) { Debug.Log("[ads] " + what); }

        public void Init(string appId, string splash, string banner600x500, string banner600x90, string interaction, string information,
            string rewardH, string rewardV, string fullH, string fullV) { Log("init " + appId); }
        public void Init_Banner600_90() { Log("banner 600x90 loaded"); }
        public void BannerloadExpressAd_600_90() { Log("banner 600x90 shown"); }
        public void CloseBanner600_90() { Log("banner 600x90 closed"); }
        public void Init_Banner600_500(int a, int b, int c, int offset) { Log("rectangle loaded at " + offset); }
        public void BannerloadExpressAd_600_500_custom() { Log("rectangle shown"); }
        public void CloseBanner600_500_custom() { Log("rectangle closed"); }
        public void Init_Interaction() { Log("interstitial loaded"); }
        public void InteractionloadAd() { Log("interstitial shown"); }
        public void Init_FkInformation() { Log("feed loaded"); }
        public void OkFKInformation_custom() { Log("feed shown"); }
        public void CloseFkInformation_custom() { Log("feed closed"); }
        public void OkFKInformation() { Log("feed shown"); }
        public void CloseFkInformation() { Log("feed closed"); }
        public void Splash(string objectName) { Log("splash"); }
        public void makeToast(string text) { Log("toast " + text); }
        public void Init_VRewardVideo(string objectName) { rewardObject = objectName; Log("reward video loaded for " + objectName); }

        public void VRewardVideo()
        {
            Log("reward video playing");
            if (rewardObject != null) UnityPlayerBridge.UnitySendMessage(rewardObject, "TestBackCall", "", VideoSeconds);
        }
    }

    /// <summary>The licence check: it refuses every key.</summary>
    [JavaClass("com.norralor.csjad.MainActivity")]
    public class LicenceActivity
    {
        public static LicenceActivity GetInstance(string objectName) { return new LicenceActivity(); }

        public void KeyMD5(string objectName)
        {
            Debug.Log("[licence] key refused");
            UnityPlayerBridge.UnitySendMessage(objectName, "IsOuit", "0");
        }
    }
}
