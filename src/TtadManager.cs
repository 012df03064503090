/*
 * Bridges Unity to ad calls on the Android activity. Start fetches the current activity through
 * UnityPlayer, passes it the app and placement ids in one Init call, and then staggers loading of
 * the banner, interstitial, reward video and second banner with Invoke at 0.2, 0.5, 0.8 and 1 s.
 * Each ad method forwards one named Java call and does nothing when the activity is missing, and a
 * rewarded video keeps a callback that TestBackCall runs once. Update also turns two presses of
 * Escape within 1.5 s into quitting the app.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TtadManager : MonoBehaviour
{
    string appid="YOUR_APP_ID";//穿山甲appID（关联产品）
    string Splash="0";
    // banner类型：文字图片180*300
    string bannerId_600_500="YOUR_BANNER_600_500_ID";//banner广告id
    // banner类型：文字图片600*90
    string bannerId_600_90 = "YOUR_BANNER_600_90_ID";//banner广告id
    string interaction_Id = "YOUR_INTERACTION_ID";//插屏广告id
    // 信息流类型：文字图片
    string information_Id = "0";
    string reward_video_Id_H = "YOUR_REWARD_VIDEO_ID";//激励视频横竖屏ID
    string reward_video_Id_V = "YOUR_REWARD_VIDEO_ID";
    string fullScreen_video_Id_H = "0";//全屏视频横屏ID
    string fullScreen_video_Id_V = "0";//全屏视频竖屏ID

    AndroidJavaClass jc;
    AndroidJavaObject jo;

    private System.Action backCall;

    //是否按下点确认退出
    private int escapeTimes = 0;
    /// <summary>
    /// Ratio of screen height to a 1920-pixel reference height, cast to float to avoid integer
    /// division.
    /// </summary>
    private float scale;
    public void Start()
    {
        scale = (float)Screen.height / 1920;
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The ids are passed by position, so their order must match the parameters of the
        // activity's Init method.
        jo.Call("Init", appid, Splash, bannerId_600_500, bannerId_600_90, interaction_Id, information_Id, reward_video_Id_H, reward_video_Id_V, fullScreen_video_Id_H, fullScreen_video_Id_V);
        // Invoke finds methods by name, so renaming a Load method breaks its delayed call without
        // a compile error.
        Invoke("LoadBanner",0.2f);
        Invoke("LoadInteraction",0.5f);
        Invoke("LoadBannerFK",1f);
        Invoke("LoadReward",0.8f);
    }


    private void Update()
    {
        //判断返回键是否被按下
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The toast appears only on the first press of a sequence.
            if (jo!=null && escapeTimes == 0)
            {
                jo.Call("makeToast", "再次按下返回退出!");
            }
            escapeTimes++;
            // Each press starts a Wait that clears the count after 1.5 s; a second press before
            // then pushes the count above 1 and quits.
            StartCoroutine("Wait");
            //监听用户是否已经点击两次返回
            if (escapeTimes > 1)
            {
                StopCoroutine("Wait");
                Application.Quit();
            }
        }
    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1.5f);
        escapeTimes = 0;
    }

    /// <summary>
    /// Runs action after timer seconds of scaled time.
    /// </summary>
    IEnumerator Delay(System.Action action,float timer)
    {
        yield return new WaitForSeconds(timer);
        action();
    }
    public void ShowSplash()
    {
        if (jo != null)
        {
            jo.Call("Splash", gameObject.name);
            Debug.Log("Splash");
        }
    }
    
    public void skip()
    {
        SceneManager.LoadScene(0);
    }
    public void BannerBtnClick()
    {
        if (jo != null)
        {
            jo.Call("BannerloadExpressAd_600_90");
            Debug.Log("ad banner");
        }
    }

    public void LoadBanner()
    {
        if (jo != null)
        {
            jo.Call("Init_Banner600_90");
            Debug.Log("ad banner");
        }
    }
    public void BannerHidden()
    {
        if (jo != null)
        {
            jo.Call("CloseBanner600_90");
            Debug.Log("ad banner");
        }
    }

    // banner类型：文字图片180*300
    public void BannerBtnClickFK()
    {
        if (jo != null)
        {
            jo.Call("BannerloadExpressAd_600_500_custom");
            Debug.Log("ad banner");
        }
    }

    public void LoadBannerFK()
    {
        if (jo != null)
        {
            // The fourth value is an offset of -140 scaled to screen height: at 1080 pixels, scale
            // is 0.5625, giving -78.75, which the int cast truncates to -78.
            jo.Call("Init_Banner600_500",new object[] {0,0,0,(int)(-140*scale) });
            Debug.Log("ad banner");
        }
    }
    
    public void BannerHiddenFK()
    {
        if (jo != null)
        {
            jo.Call("CloseBanner600_500_custom");
            Debug.Log("ad banner");
        }
    }
    public void ShowRewardADClick(System.Action action)
    {
        if (jo!=null)
        {
            jo.Call("VRewardVideo");
            Debug.Log("ad video");
            // The callback is kept only when the Java call was made, and a later call replaces any
            // callback that has not yet run.
            backCall = action;
        }
    }
    public void LoadReward()
    {
        if (jo!=null)
        {
            // This object's name is passed so the native side can address it.
            jo.Call("Init_VRewardVideo",gameObject.name);
            Debug.Log("ad video");
        }
    }

    public void LoadInteraction()
    {
        if (jo!=null)
        {
            jo.Call("Init_Interaction");
            Debug.Log("ad video");
        }
    }

    public void InteractionBtnClick() {
        if (jo != null)
        {
            jo.Call("InteractionloadAd");
            Debug.Log("ad inter");
        }
    }

    public void LoadInformation()
    {
        if (jo != null)
        {
            jo.Call("Init_FkInformation");
            Debug.Log("ad inter");
        }
    }
    public void ShowInformation2()
    {
        if (jo != null)
        {
            jo.Call("OkFKInformation_custom");
            Debug.Log("ad inter");
        }
    }
    public void HideInformation2()
    {
        if (jo != null)
        {
            jo.Call("CloseFkInformation_custom");
            Debug.Log("ad inter");
        }
    }
    public void inInformation()
    {
        if (jo != null)
        {
            jo.Call("OkFKInformation");
            Debug.Log("ad inter");
        }
    }
    public void InfoHidden()
    {
        if (jo != null)
        {
            jo.Call("CloseFkInformation");
            Debug.Log("ad inter");
        }
    }
    public void TestBackCall()
    {
        // Runs the stored reward callback at most once and clears it, so a repeated notification
        // does nothing.
        if (backCall!=null)
        {
            backCall();
            backCall = null;
        }
    }
}
