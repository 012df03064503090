using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Panel for the plot held in GroundManager.currentGround; every member reads that plot, so it must
/// be set before Show or GetHarvest runs.
/// </summary>
public class GroundFlower : MonoBehaviour
{
    public GameObject harvest;
    public GameObject notHarvest;
    public Text timerText;
    public Text harvestNum;
    public Text addharvestNumn;
    public Text flowerName;
    public Image floweImage;
    public Button upSpeed;

    int harvestCount;

    public Slider slider;
    Tweener tweener;

    Coroutine timeCoroutine;

    public void Show()
    {
        gameObject.SetActive(true);

        flowerName.text = Singleton<GroundManager>.Instance.currentGround.GetGroundData().flowerData.name;
        floweImage.sprite = GameTool.Instance.GetFlower(Singleton<GroundManager>.Instance.currentGround.GetGroundData().flowerData).GetSp();

        // A flower planted in its own season yields MaxSpawnFlowerNum, in any other season
        // MinSpawnFlowerNum.
        if (PlayerData.currentSeason == Singleton<GroundManager>.Instance.currentGround.GetGroundData().flowerData.season)
        {
            harvestCount = Singleton<GroundManager>.Instance.currentGround.GetGroundData().flowerData.MaxSpawnFlowerNum;
        }
        else
        {
            harvestCount = Singleton<GroundManager>.Instance.currentGround.GetGroundData().flowerData.MinSpawnFlowerNum;
        }
        harvestNum.text = string.Format("{0}{1}{2}", LocalizationManager.GetInstance.GetValue("ZhiJieShouHuo"), harvestCount, LocalizationManager.GetInstance.GetValue("株"));

        ChangeHarvest();
        // The returned handle is kept so OnDisable can stop this loop when the panel hides, and
        // a Show on the open panel stops the loop it started before.
        if (timeCoroutine != null)
        {
            StopCoroutine(timeCoroutine);
        }
        timeCoroutine = StartCoroutine(UpdateTime());
        StartSlider();
    }

    public void ChangeHarvest()
    {
        if (Singleton<GroundManager>.Instance.currentGround ==null)
        {
            return;
        }
        if (Singleton<GroundManager>.Instance.currentGround.GetGroundData().isRipe)
        {
            harvest.SetActive(true);
            notHarvest.SetActive(false);
        }
        else
        {
            notHarvest.SetActive(true);
            harvest.SetActive(false);
        }
    }

    public void ChangeContent(int timer)
    {
        // Seconds shown as minutes and seconds, e.g. 125 gives "02:05".
        timerText.text = string.Format("{0:d2}:{1:d2}", timer / 60, timer % 60);
    }

    /// <summary>
    /// 直接收获
    /// </summary>
    public void GetHarvest()
    {
        // Harvest goes ahead only if the basket accepts harvestCount flowers; otherwise the plot keeps its
        // flower and a space tip is shown.
        if (Singleton<FlowerBasketManager>.Instance.AddBasket(BasketType.花朵, Singleton<GroundManager>.Instance.currentGround.GetGroundData().flowerData, harvestCount))
        {
            Singleton<UIManager>.Instance.SpawnGetFx(floweImage.transform.position);
            gameObject.SetActive(false);
            // The plot is cleared before AddFlower, which still reads flowerData from the same
            // plot afterwards, so RemovePlant must leave that data readable.
            Singleton<GroundManager>.Instance.currentGround.RemovePlant();
            if (Singleton<AchievementManager>.Instance.AddFlower(Singleton<GroundManager>.Instance.currentGround.GetGroundData().flowerData))
            {
                Singleton<UIManager>.Instance.ShowGetTip(LocalizationManager.GetInstance.GetValue("NewIlluhandbookFlower"));
                // This key is set only the first time AchievementManager reports the flower as
                // new.
                PlayerPrefs.SetInt(string.Format("Flower_{0}", Singleton<GroundManager>.Instance.currentGround.GetGroundData().flowerData.id), 1);
            }
        }
        else
        {
            Singleton<UIManager>.Instance.ShowTip(LocalizationManager.GetInstance.GetValue("LowBasketSpace"));
        }
        Helper.Save();
        TDGAMission.OnBegin("");
    }
    /// <summary>
    /// 看广告收获更多
    /// </summary>
    public void WaterAdsForHarvest()
    {
        // Nothing is added before the video: GetLotHarvest harvests the whole crop, with the
        // quarter more, through GetHarvest once the video is watched, and that checks the space.
        //观看广告
        AdmobInterface.instance.ShowRewardVideo(GetLotHarvest);
    }

    public void GetLotHarvest()
    {
        gameObject.SetActive(false);
        // Integer truncation of the quarter: harvestCount 10 becomes 12, and any harvestCount below 4 stays as is.
        harvestCount += (int)(harvestCount * 0.25f);
        GetHarvest();
    }

    /// <summary>
    /// 增加速度
    /// </summary>
    public void AddSupeed()
    {
        Singleton<UIManager>.Instance.ShowPanel(PanelName.UpSeedPanel);
    }

    public void ChangeUpSpeed(bool isSpeed)
    {
        upSpeed.interactable = isSpeed;
    }

    public void StartSlider()
    {
        // Starts the bar at the share already grown, e.g. spawnTime 100 and plantTime 40 remaining
        // give 0.6; spawnTime 0 divides by zero.
        slider.value = 1 - (float)Singleton<GroundManager>.Instance.currentGround.GetGroundData().plantTime / Singleton<GroundManager>.Instance.currentGround.GetGroundData().flowerData.spawnTime;
        // The tween runs for plantTime seconds at time scale 1; ChangeSliderSpeed then applies
        // the current speed-up. A bar still running from an earlier Show is stopped first.
        if (tweener != null)
        {
            tweener.Kill(false);
        }
        tweener = slider.DOValue(1, Singleton<GroundManager>.Instance.currentGround.GetGroundData().plantTime).SetEase(Ease.Linear);
        ChangeSliderSpeed();
    }

    public void ChangeSliderSpeed()
    {
        if (tweener != null)
        {
            // Called again by GroundUIManager.UpSpeed so a bar already running picks up the
            // doubled SpawnScale.
            tweener.timeScale = GameConfig.SpawnScale;
        }
    }

    IEnumerator UpdateTime()
    {
        while (true)
        {
            // Stops once the plot is ripe; until then the remaining time is redrawn every frame.
            if (Singleton<GroundManager>.Instance.currentGround.GetGroundData().isRipe)
            {
                yield break;
            }
            yield return 0;
            ChangeContent(Singleton<GroundManager>.Instance.currentGround.GetGroundData().plantTime);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        if(timeCoroutine!=null)
        {
            StopCoroutine(timeCoroutine);
        }

        if (tweener != null)
        {
            // Kill(false) stops the bar where it is without jumping it to full.
            tweener.Kill(false);
        }
    }

    public void OnRemove()
    {
        Singleton<GroundManager>.Instance.groundUIManager.removePlantPanel.SetActive(true);
    }
    public void RemoveFlower()
    {
        Singleton<GroundManager>.Instance.currentGround.RemovePlant();
        Singleton<GroundManager>.Instance.groundUIManager.removePlantPanel.SetActive(false);
        Hide();
    }
}
