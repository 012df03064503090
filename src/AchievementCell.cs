/*
 * Drives one row of the achievement list from an AchievementData. Init stores the entry, and
 * ChangeContent chooses the locked, claimable or claimed look by switching child objects on and
 * off. A null entry hides the whole row, so a fixed set of rows can show a shorter list. Pressing
 * the claim button pays the reward, marks the entry claimed, hands it to AchievementManager to
 * move between its lists, and then saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementCell : MonoBehaviour
{
    /// <summary>
    /// Set by Init. ChangeContent deactivates the row when this is null.
    /// </summary>
    private AchievementData _achievementData;
    /// <summary>
    /// These are the reward icons that ChangeContent picks by reward type: fish for Coin and cash
    /// for SpCoin.
    /// </summary>
    public Sprite fish;
    public Sprite cash;
    public Sprite other;

    public Image rewardImage;
    public Text titleText;
    public Text rewardText;
    public GameObject line;
    public GameObject compelete;
    public GameObject tip;
    public Button getRewardBtn;
    /// <summary>
    /// Objects shown only in the locked or only in the unlocked state. Showing either state first
    /// hides the other state's array.
    /// </summary>
    public GameObject[] lockArry;
    public GameObject[] UnlockArry;


    void Start()
    {
        // The listener is added once for the component's lifetime, so Init can rebind the row any
        // number of times without stacking handlers.
        getRewardBtn.onClick.AddListener(OnGetRewardBtn);
    }

    public void Init(AchievementData achievementData)
    {
        this._achievementData = achievementData;
        ChangeContent();
    }

    private void ChangeContent()
    {
        if (_achievementData == null)
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
            return;
        }

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (_achievementData.isHave)
        {
            // The name is enlarged with rich-text size tags and the description goes on the next
            // line. For example, name "A" with content "B" gives "<size=50>A</size>\nB".
            titleText.text = "<size=50>" + _achievementData.name + "</size>" + "\n" + _achievementData.content;
            rewardText.text = "X" + _achievementData.rewardNum.ToString();
            // Only Coin and SpCoin set the icon. Any other reward type keeps whatever sprite the
            // image already had, which may come from an earlier Init.
            switch (_achievementData.reward)
            {
                case RewardType.Coin:
                    rewardImage.sprite = fish;
                    break;
                case RewardType.SpCoin:
                    rewardImage.sprite = cash;
                    break;
            }

            ShowUnLock();
            // An earned and claimed entry shows the completed mark. An earned but unclaimed entry
            // shows the tip and the claim button.
            if (_achievementData.isGetReward)
            {
                CompleteReward();
            }
            else
            {
                if (!tip.activeSelf)
                {
                    tip.SetActive(true);
                }

                UncompleteReward();
            }
        }
        else
        {
            ShowLock();
        }
    }

    void HideLock()
    {
        foreach (GameObject lockItem in lockArry)
        {
            if (lockItem.activeSelf)
            {
                lockItem.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A locked row hides the unlocked visuals, the tip and the claim button.
    /// </summary>
    void ShowLock()
    {
        HideUnLock();

        foreach (GameObject lockItem in lockArry)
        {
            if (!lockItem.activeSelf)
            {
                lockItem.SetActive(true);
            }
        }

        if (tip.activeSelf)
        {
            tip.SetActive(false);
        }

        // UncompleteReward clears the completed mark but also turns the button on, so the button
        // is switched off again right after it.
        UncompleteReward();
        getRewardBtn.gameObject.SetActive(false);
    }

    void HideUnLock()
    {
        foreach (GameObject unlockItem in UnlockArry)
        {
            if (unlockItem.activeSelf)
            {
                unlockItem.SetActive(false);
            }
        }
    }

    void ShowUnLock()
    {
        HideLock();
        foreach (GameObject unlockItem in UnlockArry)
        {
            if (!unlockItem.activeSelf)
            {
                unlockItem.SetActive(true);
            }
        }
    }

    private void OnGetRewardBtn()
    {
        // A Coin reward adds coins and plays a pooled "+N" effect at the button. A SpCoin reward
        // only changes that balance.
        switch (_achievementData.reward)
        {
            case RewardType.Coin:
                PlayerData.ChangeCoin(_achievementData.rewardNum, true);
                GameObject coinFx = Singleton<PoolManager>.Instance.GetObj(PoolType.AddCoin);
                // The effect is parented to this row with worldPositionStays false and then moved
                // to the button's world position. Its first child's Text shows the amount, so a
                // rewardNum of 50 shows "+50".
                coinFx.transform.SetParent(transform,false);
                coinFx.transform.position = getRewardBtn.transform.position;
                coinFx.transform.GetChild(0).GetComponent<Text>().text = $"+{_achievementData.rewardNum}";
                coinFx.GetComponent<SimpleFade>().Show(PoolType.AddCoin);
                break;
            case RewardType.SpCoin:
                PlayerData.ChangeSpCoin(_achievementData.rewardNum, true);
                break;
        }

        // The steps run in this order: mark the entry claimed and update this row, let the manager
        // move the entry and rebuild the panel, then save.
        _achievementData.isGetReward = true;
        CompleteReward();
        Singleton<AchievementManager>.Instance.AddGetReward(_achievementData);
        Helper.Save();
    }


    private void CompleteReward()
    {
        if (tip.activeSelf)
        {
            tip.SetActive(false);
        }
        getRewardBtn.gameObject.SetActive(false);
        compelete.SetActive(true);
    }

    private void UncompleteReward()
    {
        getRewardBtn.gameObject.SetActive(true);
        compelete.SetActive(false);
    }
}
