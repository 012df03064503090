/*
 * Drives the plot screen and the timed speed-up. Init binds each Ground to the GroundData at the
 * same index and subscribes to the offline and online events. UpSpeed sets SpawnScale to 2 and
 * starts UpdateUpSpeed, which counts PlayerData.upSpeedTimer down once a second while the mask
 * fill drains to 0 over the same seconds. When the app comes back, OnLine works out how many
 * effective growth seconds passed and hands offlineTimer to every Ground. The coroutine is started
 * and stopped by its string name.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GroundUIManager : BasePanel
{
    public Ground[] grounds;
    public GroundFlower groundFlower;
    public GameObject upseedIcon;
    public GameObject removePlantPanel;
    public Image mask;
    public Text timerText;
    public GameObject ground;
    Tweener _tweener = null;
    int offlineTimer;

    public override void Init()
    {
        base.Init();
        InitGround();
        EventCenter.AddListener("e_offline", OnOffline);
        EventCenter.AddListener<double>("e_onLine", OnLine);
    }
    void OnOffline()
    {

        // While a speed-up runs, going offline only stops the countdown; the saved timer is
        // settled in OnLine.
        if (PlayerData.upSpeed)
        {
            StopCoroutine("UpdateUpSpeed");
        }
        else
        {
            groundFlower.ChangeUpSpeed(true);
            upseedIcon.SetActive(false);
        }

        GroundOffline();
    }
    void OnLine(double totalSec)
    {
        offlineTimer = (int)totalSec;
        if (PlayerData.upSpeed)
        {
            if (totalSec >= PlayerData.upSpeedTimer)
            {
                StopCoroutine("UpdateUpSpeed");
                groundFlower.ChangeUpSpeed(true);
                upseedIcon.SetActive(false);
                // The speed-up outlasted by the absence counts its seconds twice: away 500 with
                // 200 left gives offlineTimer 700.
                offlineTimer += PlayerData.upSpeedTimer;
                GameConfig.SpawnScale = 1;
                PlayerData.upSpeed = false;
                PlayerData.upSpeedTimer = 0;
                PlayerData.Save();
            }
            else
            {
                _tweener?.Kill();
                StopCoroutine("UpdateUpSpeed");
                groundFlower.ChangeUpSpeed(false);
                upseedIcon.SetActive(true);
                PlayerData.upSpeedTimer -= (int)totalSec;
                // The whole absence counts double: away 100 with 300 left gives offlineTimer 200
                // and leaves 200 on the timer.
                offlineTimer += (int)totalSec;
                // A running speed-up grows at double speed, however often the app comes back;
                // UpdateUpSpeed resets it to 1 when the timer ends.
                GameConfig.SpawnScale = 2;
                // The fill becomes the remaining share of a full speed-up, and the tween drains it
                // over the remaining seconds.
                mask.fillAmount = (float)PlayerData.upSpeedTimer / GameConfig.UpSpeedTime;
                _tweener = mask.DOFillAmount(0, PlayerData.upSpeedTimer).SetEase(Ease.Linear);
                StartCoroutine("UpdateUpSpeed");
            }
        }
        else
        {
            StopCoroutine("UpdateUpSpeed");
        }
        GroundOnline();

    }

    void GroundOffline()
    {
        foreach (var item in grounds)
        {
            item.OnOffline();
        }
    }

    void GroundOnline()
    {
        foreach (var item in grounds)
        {
            item.OnLine(offlineTimer);
        }
    }

    void InitGround()
    {
        for (int i = 0; i < grounds.Length; i++)
        {
            // Ground i takes groundDataArray[i], so that list needs at least as many entries as
            // grounds; InitData builds exactly that many on a first run.
            grounds[i].Init(Singleton<GroundManager>.Instance.groundDataArray[i], this);
        }
    }

    public void ShowBuyGround()
    {
        Singleton<UIManager>.Instance.ShowPanel(PanelName.BuyGround);
    }

    public override void OnEnter()
    {
        base.OnEnter();
    }

    public void ShowFlower()
    {
    }

    public void ChangeGround()
    {

    }


    /// <summary>
    /// Any running countdown and fill tween are stopped first, so a second speed-up restarts from a
    /// full timer instead of running two at once.
    /// </summary>
    public void UpSpeed()
    {
        print("!upSpeed");
        StopCoroutine("UpdateUpSpeed");
        _tweener?.Kill();
        PlayerData.upSpeed = true;
        PlayerData.SaveUpspeed();
        upseedIcon.SetActive(true);
        GameConfig.SpawnScale = 2;
        PlayerData.upSpeedTimer = GameConfig.UpSpeedTime;
        StartCoroutine("UpdateUpSpeed");
        mask.fillAmount = 1;
        _tweener = mask.DOFillAmount(0, PlayerData.upSpeedTimer).SetEase(Ease.Linear);
        // The open growth bar is switched to the new scale at once.
        groundFlower.ChangeSliderSpeed();
        groundFlower.ChangeUpSpeed(false);
    }

    IEnumerator UpdateUpSpeed()
    {
        // The timer is read once at the start. Each second the remaining value is written back to
        // PlayerData before the text is updated; at zero, the growth scale and the button are
        // restored.
        int uptime = PlayerData.upSpeedTimer;
        timerText.text = string.Format("{0:d2}:{1:d2}", uptime / 60, uptime % 60);
        while (uptime > 0)
        {
            yield return new WaitForSeconds(1);
            uptime--;
            PlayerData.upSpeedTimer = uptime;
            PlayerData.ChangeUpSpeedTimer();
            timerText.text = string.Format("{0:d2}:{1:d2}", uptime / 60, uptime % 60);

        }
        PlayerData.upSpeed = false;
        GameConfig.SpawnScale = 1;
        groundFlower.ChangeUpSpeed(true);
        upseedIcon.SetActive(false);
    }

}
