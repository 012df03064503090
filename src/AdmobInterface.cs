/*
 * Keeps one persistent ad object that the rest of the game reaches through the static instance.
 * Banner, rectangle, interaction and rewarded-video requests are forwarded to the ttad manager,
 * and interaction ads are only passed on at intervals counted in AdOnFial. Reward and full-screen
 * completion callbacks are stored in public fields for other code to invoke.
 */
using System;
using System.Collections;
using UnityEngine;

public class AdmobInterface : MonoBehaviour
{
    public enum BannerPosition
    {
        ABSOLUTE,
        TOP_LEFT,
        TOP_CENTER,
        TOP_RIGHT,
        MIDDLE_LEFT,
        MIDDLE_CENTER,
        MIDDLE_RIGHT,
        BOTTOM_LEFT,
        BOTTOM_CENTER,
        BOTTOM_RIGHT
    }

    public static AdmobInterface instance;
    [Header("Action")] public bool IsRewardVideoAvailable = true;
    public bool IsVideoAdsAvailable = true;
    public bool IsFullScreenAvailable = true;
    public string bannerID;
    public string fullID;
    public string videoID;

    public BannerPosition bannerPosition;

    public TtadManager ttad;

    public bool IsBannerAvailable;
    [HideInInspector] public Action OnCompletedRewardVideo;
    [HideInInspector] public Action OnFailedRewardVideo;

    [HideInInspector] public Action OnCompletedFullScreen;

    public int AdOnVideo;

    public int AdOnFial;

    private bool IsRemoveAds;
    private Coroutine maskCoroutine;
    private GameObject loadingMask;
    private Action backCall;
    private bool isFinished;

    // Use this for initialization
    private void Awake()
    {
        // Keeps the first instance alive across scene loads and destroys any later copy, so
        // instance refers to one object.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(transform.gameObject);
        }
    }

    /// <summary>
    /// Replaces both reward callbacks; earlier ones are dropped rather than combined.
    /// </summary>
    public void RegisterEvent(Action OnCompleted, Action OnFailed)
    {
        OnCompletedRewardVideo = null;
        OnFailedRewardVideo = null;
        OnCompletedRewardVideo = OnCompleted;
        OnFailedRewardVideo = OnFailed;
    }

    public void RegisterEventFullScreen(Action OnCompleted, Action OnFailed)
    {
        OnCompletedFullScreen = OnCompleted;
    }

    /// <summary>
    /// 全屏插屏展示广告
    /// </summary>
    public void ShowInterstitialIE()
    {
        // An interaction ad is shown only once per ten calls: starting from 0, calls one to nine
        // raise AdOnFial to 9, and the tenth finds 9, shows the ad and resets it to 0.
        if (AdOnFial >= 9)
        {
            ttad.InteractionBtnClick();
            AdOnFial = 0;
        }
        else
        {
            AdOnFial++;
        }
    }

    public void ShowBanner()
    {
        ttad.BannerBtnClick();
    }

    public void RemoveBanner()
    {
        ttad.BannerHidden();
    }

    public void ShowRect()
    {
        ttad.BannerBtnClickFK();
    }

    public void RemoveRect()
    {
        ttad.BannerHiddenFK();
    }

    public void onInterstitialEvent(string eventName, string msg)
    {
        print("onInterstitialEvent");
    }

    public GameObject LoadingMask
    {
        get
        {
            return loadingMask;
        }
    }

    /// <summary>
    /// The callback goes straight to ttad, which decides when onWatched runs.
    /// </summary>
    public void ShowRewardVideo(Action onWatched)
    {
        ttad.ShowRewardADClick(onWatched);
    }

    private IEnumerator ShowMask()
    {
        yield return new WaitForSeconds(4);
    }

    #region Unity

    private void onRewardedVideoEvent(string eventName, string msg)
    {
    }

    #endregion
}
