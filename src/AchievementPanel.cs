/*
 * Drives a paged panel with two views: an achievement list filled five entries per page, and an
 * archive grid filled twelve per page from flowers or opened postcards. The view in use is read
 * back from the UI itself: HaveChange reports archive mode when any allChanges object is active,
 * and OnNext, OnLast and ChangeMaxPage branch on it. The archive category lives in
 * AchievementManager.currentArchieveType, and ArchiveCell reads it during Init, so the category
 * must be set before cells are refilled. Each page change updates currentPage, refreshes the arrow
 * buttons, refills the cells and rewrites the "page/max" label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AchievementPanel : BasePanel
{
    public ArchiveCell[] ArchiveCells;
    public AchievementCell[] AchievementCellArray;

    /// <summary>
    /// Objects shown only in the archive view; their active state doubles as the view flag tested
    /// by HaveChange.
    /// </summary>
    public GameObject[] allChanges;
    public GameObject lastBtn, nextBtn;
    public GameObject achievementContent, archiveContent;
    public GameObject ArchiveBtn, ArchiveBtn2, AchievementBtn, AchievementBtn2;
    public Toggle flowerToggle;
    /// <summary>
    /// currentPage is 1-based and shared by both views; maxPage is recomputed by ChangeMaxPage for
    /// the view and category in use.
    /// </summary>
    private int currentPage = 1, maxPage = 1;
    public ShowArchiPanel archiPanel;
    public Text pageText;

    public override void AddListener()
    {
        base.AddListener();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Each opening resets to page 1 of the achievement view, with the flower category
        // preselected so a later switch to the archive starts on flowers. ShowAchievementContent
        // sets maxPage and the label before InitAchievementCell fills page 1.
        currentPage = 1;
        flowerToggle.isOn = true;
        Singleton<AchievementManager>.Instance.currentArchieveType = ArchieveType.花;
        ShowAchievementContent();
        InitAchievementCell();
        // Opening the panel clears the new-achievement flag and hides the manager's newItem
        // indicator.
        PlayerData.achievementNew = false;
        Singleton<AchievementManager>.Instance.newItem.SetActive(false);
    }

    void InitArchiCell()
    {
        for (int i = 0; i < ArchiveCells.Length; i++)
        {
            // Twelve cells per page: on page 2, cell 0 maps to item 12 and cell 11 to item 23.
            // Flower and postcard lists are read with the same index, and an index past the end of
            // a list gives null for that list. The cell decides which one to show from the current
            // category.
            int id = i + (currentPage - 1) * 12;
            PostcardData pData = null;
            FlowerData fData = null;
            if (id <= GameTool.Instance.FlowerGroup.flowerList.Count - 1)
            {
                fData = GameTool.Instance.FlowerGroup.flowerList[id];
            }

            if (id <= Singleton<AchievementManager>.Instance.openPostcardDataList.Count - 1)
            {
                pData = Singleton<AchievementManager>.Instance.openPostcardDataList[id];
            }

            ArchiveCells[i].Init(fData, pData, id);
        }
    }

    public void InitAchievementCell()
    {
        for (int i = 0; i < AchievementCellArray.Length; i++)
        {
            // Five per page, unclaimed rewards first, then the other achievements continuing the
            // same index. With 3 unclaimed and 4 others, page 2 covers ids 5 to 9: ids 5 and 6 map
            // to others[2] and others[3], and ids 7 to 9 are past both lists and get null.
            int id = i + (currentPage - 1) * 5;
            if (id < Singleton<AchievementManager>.Instance.unGetRewardDataList.Count)
            {
                AchievementCellArray[i].Init(Singleton<AchievementManager>.Instance.unGetRewardDataList[id]);
            }
            else if (id < Singleton<AchievementManager>.Instance.unGetRewardDataList.Count + Singleton<AchievementManager>.Instance.otherAchievementDataList.Count)
            {
                AchievementCellArray[i].Init(Singleton<AchievementManager>.Instance.otherAchievementDataList[id - Singleton<AchievementManager>.Instance.unGetRewardDataList.Count]);
            }
            else
            {
                AchievementCellArray[i].Init(null);
            }
        }
    }

    public void OnShowArchi()
    {
    }

    void HideAllChanges()
    {
        foreach (var item in allChanges)
        {
            if (item != null)
            {
                item.SetActive(false);
            }
        }
    }

    void ShowAllChanges()
    {
        foreach (var item in allChanges)
        {
            if (item != null)
            {
                item.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Linear search by id that marks only the first match as owned and then returns. An unknown id
    /// changes nothing and only writes a log line.
    /// </summary>
    public void AddAchievement(int id)
    {
        foreach (AchievementData item in Singleton<AchievementManager>.Instance.achievementDataList)
        {
            if (item.id == id)
            {
                item.isHave = true;
                return;
            }
        }
        Debug.Log(string.Format("Achievement don't alive id:{0}", id));
    }

    public void Show()
    {
        Singleton<UIManager>.Instance.ShowPanel(panelName);
    }

    public void OnNext()
    {
        // The range is held by NextAndLastShow, which hides the next button once currentPage
        // reaches maxPage.
        currentPage++;
        NextAndLastShow();
        // Refills whichever grid is visible: archive cells when any allChanges object is active,
        // achievement cells otherwise.
        if (!HaveChange())
            InitAchievementCell();
        else
            InitArchiCell();

        pageText.text = string.Format("{0}/{1}", currentPage, maxPage);
    }

    public void OnLast()
    {
        // Mirror of OnNext; the last button is hidden on page 1.
        currentPage--;
        NextAndLastShow();
        if (!HaveChange())
            InitAchievementCell();
        else
            InitArchiCell();

        pageText.text = string.Format("{0}/{1}", currentPage, maxPage);
    }

    /// <summary>
    /// Any active, non-null entry in allChanges means the archive view is showing. An empty or
    /// all-inactive array means the achievement view.
    /// </summary>
    bool HaveChange()
    {
        foreach (var item in allChanges)
        {
            if (item != null && item.activeSelf)
            {
                return true;
            }
        }

        return false;
    }

    public void ChangeMaxPage()
    {
        if (HaveChange())
        {
            switch (Singleton<AchievementManager>.Instance.currentArchieveType)
            {
                // The guest category leaves maxPage as it was.
                case ArchieveType.客人:
                    break;
                case ArchieveType.花:
                    // Ceiling division by the 12-cell page: 25 flowers give 25/12+1 = 3 pages, and
                    // 24 give exactly 2. An empty list gives 0, which NextAndLastShow treats like
                    // a single page.
                    maxPage = GameTool.Instance.FlowerGroup.flowerList.Count % 12 == 0
                        ? GameTool.Instance.FlowerGroup.flowerList.Count / 12
                        : GameTool.Instance.FlowerGroup.flowerList.Count / 12 + 1;

                    break;
                case ArchieveType.明信片:
                    maxPage = Singleton<AchievementManager>.Instance.openPostcardDataList.Count % 12 == 0
                        ? Singleton<AchievementManager>.Instance.openPostcardDataList.Count / 12
                        : Singleton<AchievementManager>.Instance.openPostcardDataList.Count / 12 + 1;
                    break;
                default:
                    // Any category outside the three handled throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
        else
        {
            // Achievement pages hold five entries, counted from achievementDataList: 11
            // achievements give 3 pages, and 10 give 2.
            maxPage = Singleton<AchievementManager>.Instance.achievementDataList.Count % 5 == 0
              ? Singleton<AchievementManager>.Instance.achievementDataList.Count / 5
              : Singleton<AchievementManager>.Instance.achievementDataList.Count / 5 + 1;
        }

        NextAndLastShow();
    }

    void NextAndLastShow()
    {
        // With one page or fewer, both arrows hide. Otherwise, for maxPage 3, page 1 shows only
        // next, page 3 only last, and page 2 both. The activeSelf checks skip redundant SetActive
        // calls.
        if (maxPage <= 1)
        {
            lastBtn.SetActive(false);
            nextBtn.SetActive(false);
            return;
        }

        if (currentPage <= 1)
        {
            lastBtn.SetActive(false);
            if (!nextBtn.activeSelf) nextBtn.SetActive(true);
        }
        else if (currentPage >= maxPage)
        {
            nextBtn.SetActive(false);
            if (!lastBtn.activeSelf) lastBtn.SetActive(true);
        }
        else
        {
            if (!nextBtn.activeSelf) nextBtn.SetActive(true);
            if (!lastBtn.activeSelf) lastBtn.SetActive(true);
        }
    }

    public void ShowAchievementContent()
    {
        ArchiveBtn.SetActive(true);
        ArchiveBtn2.SetActive(false);

        AchievementBtn.SetActive(false);
        AchievementBtn2.SetActive(true);

        achievementContent.SetActive(true);
        archiveContent.SetActive(false);

        // Hiding allChanges first makes HaveChange false, so ChangeMaxPage counts achievement
        // pages.
        HideAllChanges();
        ChangeMaxPage();

        pageText.text = string.Format("{0}/{1}", currentPage, maxPage);
    }

    public void ShowArchiveContent()
    {
        ArchiveBtn.SetActive(false);
        ArchiveBtn2.SetActive(true);

        AchievementBtn.SetActive(true);
        AchievementBtn2.SetActive(false);

        achievementContent.SetActive(false);
        archiveContent.SetActive(true);

        // OnFlower runs while allChanges may still be hidden, so its own ChangeMaxPage can compute
        // achievement pages. ShowAllChanges then flips the view flag, and the second ChangeMaxPage
        // recomputes flower pages before the label is written again.
        OnFlower();
        ShowAllChanges();

        ChangeMaxPage();
        pageText.text = string.Format("{0}/{1}", currentPage, maxPage);
    }

    /// <summary>
    /// The three category handlers share one order: set the category on the manager first, since
    /// ArchiveCell.Init reads it, then reset to page 1, recompute pages, refill the cells and
    /// relabel.
    /// </summary>
    public void OnFlower()
    {
        Singleton<AchievementManager>.Instance.currentArchieveType = ArchieveType.花;
        currentPage = 1;
        ChangeMaxPage();
        InitArchiCell();
        pageText.text = string.Format("{0}/{1}", currentPage, maxPage);
    }

    public void OnPostcard()
    {
        Singleton<AchievementManager>.Instance.currentArchieveType = ArchieveType.明信片;
        currentPage = 1;
        ChangeMaxPage();
        InitArchiCell();
        pageText.text = string.Format("{0}/{1}", currentPage, maxPage);
    }

    public void OnGuest()
    {
        Singleton<AchievementManager>.Instance.currentArchieveType = ArchieveType.客人;
        currentPage = 1;
        ChangeMaxPage();
        InitArchiCell();
        pageText.text = string.Format("{0}/{1}", currentPage, maxPage);
    }

    public void Hide()
    {
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }
}
