/*
 * Shows one postbox letter in a popup and lets the player act on it. Show stores the
 * LetterDataStruct, and ChangeContent builds one of two views from it. Normal letters get a
 * request view, where the player adds the needed flowers and then distributes them. Any other type
 * gets a reply view, where the player claims a reward. OnAddItem checks the flower basket and
 * records the chosen FlowerData on the letter, OnDistributionBtn spends those flowers and hands
 * the letter to PostboxManager as a reply, and OnGetReward pays out coins or seeds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// RequireComponent makes Unity keep a SimplePop on the same object, so the
/// GetComponent&lt;SimplePop&gt; calls in Show and Hide find one.
/// </summary>
[RequireComponent(typeof(SimplePop))]
public class DistributionPanel : MonoBehaviour
{
    public Text content;
    public Text itemNum;
    public Text rewardNum;

    public LetterDataStruct letterDataStruct;
    public Image icon;
    public Image itemIcon;
    public Image rewardIcon;
    public Image add;
    public Button getBtn;
    public Button alreadyBtn;
    public Button distributionBtn;
    public Button alreadyDistributionBtn;
    public GameObject sender;
    public GameObject reply;
    /// <summary>
    /// The popup opens before the fields are filled. ChangeContent runs on every call, so reopening
    /// with another letter replaces the previous letter's text and button states.
    /// </summary>
    public void Show(LetterDataStruct letterDataStruct)
    {
        GetComponent<SimplePop>().PopUp();
        this.letterDataStruct = letterDataStruct; 
        ChangeContent();
    }

    /// <summary>
    /// The letter's type picks the view, and a flag picks the buttons. In the Normal view, isReply
    /// shows either the item icon with the already-distributed button, or the add button with the
    /// distribute button. In the reply view, complete shows either the already-claimed button or
    /// the claim button. Each SetActive sits behind an activeSelf check, so only objects whose
    /// state differs are touched.
    /// </summary>
    private void ChangeContent()
    {
        icon.sprite = letterDataStruct.LetterData.GetSp();
        if (letterDataStruct._letterType == LetterType.Normal)
        {
            if (reply.activeSelf)
            {
                reply.SetActive(false);
            }

            if (!sender.activeSelf)
            {
                sender.SetActive(true);
            }
            content.text = letterDataStruct.LetterData.content;
            itemNum.text = letterDataStruct.LetterData.itemNum.ToString();
            if (letterDataStruct.LetterData.isReply)
            {
                if (add.gameObject.activeSelf)
                {
                    add.gameObject.SetActive(false);
                }

                if (!itemIcon.gameObject.activeSelf)
                {
                    itemIcon.gameObject.SetActive(true);
                }

                if (!alreadyDistributionBtn.gameObject.activeSelf)
                {
                    alreadyDistributionBtn.gameObject.SetActive(true);
                }
                if (distributionBtn.gameObject.activeSelf)
                {
                    distributionBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!add.gameObject.activeSelf)
                {
                    add.gameObject.SetActive(true);
                }

                if (itemIcon.gameObject.activeSelf)
                {
                    itemIcon.gameObject.SetActive(false);
                }
                if (alreadyDistributionBtn.gameObject.activeSelf)
                {
                    alreadyDistributionBtn.gameObject.SetActive(false);
                }
                if (!distributionBtn.gameObject.activeSelf)
                {
                    distributionBtn.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if (!reply.activeSelf)
            {
                reply.SetActive(true);
            }

            if (sender.activeSelf)
            {
                sender.SetActive(false);
            }

            content.text = letterDataStruct.LetterData.replyContent;
            // The reward icon comes from the FlowerData stored on the letter, which OnAddItem sets
            // when the flowers are added.
            rewardIcon.sprite = letterDataStruct.FlowerData.GetSp();
            rewardNum.text = letterDataStruct.LetterData.rewardNum.ToString();
            if (letterDataStruct.LetterData.complete)
            {
                if (!alreadyBtn.gameObject.activeSelf)
                {
                    alreadyBtn.gameObject.SetActive(true);
                }

                if (getBtn.gameObject.activeSelf)
                {
                    getBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                if (alreadyBtn.gameObject.activeSelf)
                {
                    alreadyBtn.gameObject.SetActive(false);
                }

                if (!getBtn.gameObject.activeSelf)
                {
                    getBtn.gameObject.SetActive(true);
                }
            }
        }
    }

    //增加物品按钮
    public void OnAddItem()
    {
        // This acts only while the item icon is hidden, so once an item has been added, further
        // presses do nothing.
        if (!itemIcon.gameObject.activeSelf)
        {
            FlowerData flowerData = null;
            // The id 红 goes through the string overload of CheckFlower, which returns a FlowerData
            // or null. Every other id is parsed as an integer and checked by the overload that
            // returns true or false; int.Parse throws on non-numeric text.
            if (letterDataStruct.LetterData.needItemId.Equals("红"))
            {
                flowerData = Singleton<FlowerBasketManager>.Instance
                    .CheckFlower(letterDataStruct.LetterData.needItemId.Trim(),
                        letterDataStruct.LetterData.itemNum);
            }
            else if (Singleton<FlowerBasketManager>.Instance.CheckFlower(
                int.Parse(letterDataStruct.LetterData.needItemId.Trim()), letterDataStruct.LetterData.itemNum))
            {
                // On success, the flower record is looked up by the same id and stored on the
                // letter for OnDistributionBtn, shown as the item icon, and the distribute button
                // becomes clickable.
                letterDataStruct.FlowerData = GameTool.Instance.GetFlower(int.Parse(letterDataStruct.LetterData.needItemId.Trim()));
                itemIcon.sprite = letterDataStruct.FlowerData.GetSp();
                itemIcon.gameObject.SetActive(true);
                add.gameObject.SetActive(true);
                distributionBtn.interactable = true;
                return;
            }
            else
            {
                // When the basket check fails, a localized tip with the LowItem key is shown and
                // nothing is stored.
                Singleton<UIManager>.Instance.ShowTip(LocalizationManager.GetInstance.GetValue("LowItem"));
                return;
            }

            if (flowerData != null)
            {
                letterDataStruct.FlowerData = flowerData;
                itemIcon.sprite = letterDataStruct.FlowerData.GetSp();
                itemIcon.gameObject.SetActive(true);
                add.gameObject.SetActive(true);
                distributionBtn.interactable = true;
            }
            else
            {
                Singleton<UIManager>.Instance.ShowTip(LocalizationManager.GetInstance.GetValue("LowItem"));
            }
        }
    }

    /// <summary>
    /// Spends itemNum flowers of the FlowerData picked in OnAddItem, so that call must have
    /// succeeded first. The letter is flagged isReply and retyped as reply before AddLetter, so the
    /// postbox receives it as a reply. The postbox cells are then redrawn and the game is saved.
    /// </summary>
    public void OnDistributionBtn()
    {
        Singleton<FlowerBasketManager>.Instance.RemoveFlower(FlowerState.花朵,letterDataStruct.FlowerData,letterDataStruct.LetterData.itemNum);
        letterDataStruct.LetterData.isReply = true;
        letterDataStruct._letterType = LetterType.reply;
        Singleton<PostboxManager>.Instance.AddLetter(letterDataStruct);
        Singleton<PostboxManager>.Instance.postboxPanel.InitCell();
        distributionBtn.gameObject.SetActive(false);
        alreadyDistributionBtn.gameObject.SetActive(true);
        Helper.Save();
    }

    /// <summary>
    /// Marks the letter complete, then pays rewardNum. The reward is coins when it is 鱼骨头;
    /// otherwise reward is parsed as a seed id. For example, reward "12" with rewardNum 3 adds
    /// three seeds of seed 12's flower.
    /// </summary>
    public void OnGetReward()
    {
        letterDataStruct.LetterData.complete = true;
        if (letterDataStruct.LetterData.reward.Equals("鱼骨头"))
        {
            PlayerData.ChangeCoin(letterDataStruct.LetterData.rewardNum, true);
        }
        else
        {
            // The seed is its flower's record stamped with the seed id, as a trip's seeds are.
            int seekId = int.Parse(letterDataStruct.LetterData.reward);
            FlowerData flowerData = GameTool.Instance.FlowerGroup.GetFlower(GameTool.Instance.GetSeek(seekId).flowerId);
            flowerData.seekId = seekId;
            
            Singleton<FlowerBasketManager>.Instance.AddBasket(BasketType.种子,flowerData, letterDataStruct.LetterData.rewardNum);
        }
        getBtn.gameObject.SetActive(false);
        alreadyBtn.gameObject.SetActive(true);
    }
    //隐藏
    public void Hide()
    {
        GetComponent<SimplePop>().PopHide();
    }
}
