/*
 * Keeps the achievement, postcard and flower collections that the achievement panel shows. On the
 * "e_initData" event it takes fresh lists from GameTool on a first run, or the saved GameData
 * lists otherwise. It then splits achievements into an unclaimed-reward list and a list of the
 * rest. AddAchievement and AddGetReward move entries between those two lists as achievements are
 * earned and claimed, and newItem marks unseen additions. Flowers are kept sorted by level and id
 * as they are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AchievementManager : Singleton<AchievementManager>
{
    public ArchieveType currentArchieveType;
    public List<PostcardData> openPostcardDataList;
    public List<AchievementData> achievementDataList;
    public List<AchievementData> otherAchievementDataList;
    /// <summary>
    /// Holds earned but unclaimed entries, kept in id order by SortAchievement.
    /// otherAchievementDataList holds the unearned and the claimed ones.
    /// </summary>
    public List<AchievementData> unGetRewardDataList;
    List<FlowerData> _flowerDataList;
    List<NpcData> _npcDatas;
    public AchievementPanel _achievementPanel;

    public GameObject newItem;

    protected override void Awake()
    {
        base.Awake();
        // The lists are only filled when this event fires, so the public methods that use them
        // depend on it having fired first.
        EventCenter.AddListener("e_initData",InitData);
        _achievementPanel = GetComponent<AchievementPanel>();
    }

    private void InitData()
    {
        if (PlayerData.isFirst)
        {
            // On a first run the save data and this manager share the same list objects, so
            // changes made here land in what is saved. Postcards share GameTool's list directly,
            // while achievements go into a new list that holds the same entries.
            openPostcardDataList = GameManager.gameData.openPostcardData = GameTool.Instance.PostcardDataList;
            achievementDataList = GameManager.gameData.achievementDataList =
                new List<AchievementData>(GameTool.Instance.allAchievementDataList);
            _npcDatas = GameManager.gameData.npcDataList = new List<NpcData>();
            _flowerDataList = new List<FlowerData>();
        }
        else
        {
            openPostcardDataList = GameManager.gameData.openPostcardData;
            achievementDataList = GameManager.gameData.achievementDataList;
            // On later runs the flower list is rebuilt from the catalogue, keeping each flower
            // whose key exists in PlayerPrefs. For example, id 7 needs the key "Flower_7".
            _flowerDataList = GameTool.Instance.FlowerGroup.flowerList
                .Where(a => PlayerPrefs.HasKey($"Flower_{a.id}")).ToList();
            SortFlower();
        }
        if (PlayerData.achievementNew)
        {
            newItem.SetActive(true);
        }
        else
        {
            newItem.SetActive(false);
        }
        // The two filters are complements, so after InitData each achievement is in exactly one
        // list, and both lists keep the source order.
        unGetRewardDataList = achievementDataList.Where(a => a.isHave && !a.isGetReward).ToList();
        otherAchievementDataList = achievementDataList.Where(a => !a.isHave || a.isGetReward).ToList();
    }

    public bool ContainsPostcard(PostcardData postcardData)
    {
        if (openPostcardDataList.Contains(postcardData))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Marks the first entry with this id as earned. Unlike AddAchievement, it does not move the
    /// entry between the split lists.
    /// </summary>
    public void CompleteAchievement(int id)
    {
        foreach (var achievementData in achievementDataList)
        {
            if (achievementData.id == id)
            {
                achievementData.isHave = true;
                return;
            }
        }
    }

    public void AddPostCard(int id)
    {
        if (!newItem.activeSelf)
        {
            newItem.SetActive(true);
        }
        // Every matching postcard that is not yet collected is marked and shows a tip, because the
        // loop does not stop at the first match. The marker above is shown even when nothing new
        // is found.
        foreach (var postcardData in openPostcardDataList)
        {
            if (postcardData.id==id && !postcardData.isGet)
            {
                Singleton<UIManager>.Instance.ShowGetTip(LocalizationManager.GetInstance.GetValue("NewIlluhandbookPic"));
                postcardData.isGet = true;
            }
        }
    }
    public void AddAchievement(int id)
    {
        if (!newItem.activeSelf)
        {
            newItem.SetActive(true);
        }
        // The flag, the marker and the tip come before the lookup, so they appear even when no
        // entry has this id.
        PlayerData.achievementNew = true;
        Singleton<UIManager>.Instance.ShowGetTip(LocalizationManager.GetInstance.GetValue("NewAchievement"));
        foreach (var item in achievementDataList)
        {
            if (item.id == id)
            {
                item.isHave = true;
                // Moves the entry into the unclaimed list; SortAchievement then restores id order
                // there.
                unGetRewardDataList.Add(item);
                otherAchievementDataList.Remove(item);
                break;
            }
        }

        SortAchievement();
    }

    public void AddGetReward(AchievementData achievementData)
    {
        unGetRewardDataList.Remove(achievementData);
        // The insert slot is before the first entry with a higher id, so the list keeps its id
        // order; with none higher it is appended.
        int index = otherAchievementDataList.FindIndex(a => a.id > achievementData.id);
        if (index < 0)
        {
            otherAchievementDataList.Add(achievementData);
        }
        else
        {
            otherAchievementDataList.Insert(index, achievementData);
        }
        // Rebuilds the panel cells from the updated lists.
        _achievementPanel.InitAchievementCell();
    }

    public bool AddFlower(FlowerData flowerData)
    {
        // Returns false and changes nothing when a flower with this id is already held. Otherwise
        // it adds the flower and re-sorts.
        if (FlowerContain(flowerData.id))
        {
            return false;
        }
        _flowerDataList.Add(flowerData);
        SortFlower();
        return true;
    }

    /// <summary>
    /// Passes that swap neighbours, highest level first and lower id first on ties, repeated
    /// until one swaps nothing, so the whole list ends up ordered.
    /// </summary>
    private void SortFlower()
    {
        FlowerData temp;
        for (bool swapped = true; swapped;)
        {
            swapped = false;
            // For example, levels [1,3] swap to [3,1], and equal levels with ids [5,2] swap to
            // [2,5].
            for (int i = 0; i < _flowerDataList.Count-1; i++)
            {
                if (_flowerDataList[i].flowerLevel < _flowerDataList[i + 1].flowerLevel)
                {
                    temp = _flowerDataList[i];
                    _flowerDataList[i]= _flowerDataList[i + 1];
                    _flowerDataList[i+1] = temp;
                    swapped = true;
                }
                else
                {
                    if (_flowerDataList[i].flowerLevel == _flowerDataList[i + 1].flowerLevel  && _flowerDataList[i].id > _flowerDataList[i + 1].id)
                    {
                        temp = _flowerDataList[i];
                        _flowerDataList[i] = _flowerDataList[i + 1];
                        _flowerDataList[i + 1] = temp;
                        swapped = true;
                    }
                }
            }
        }
    }

    private bool FlowerContain(int id)
    {
        foreach (var flower in _flowerDataList)
        {
            if (flower.id.Equals(id))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Sorts in ascending id order, so ids 4, 1, 3 become 1, 3, 4.
    /// </summary>
    private void SortAchievement()
    {
        unGetRewardDataList.Sort((a, b) => a.id.CompareTo(b.id));
    }
}
