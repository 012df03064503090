/*
 * Mailbox panel that pages through PostboxManager's opened letters five at a time on Postbox cells
 * and passes the clicked letter to DistributionPanel. Init picks the new-letter indicator for the
 * player's level and has the manager count unread letters, and the e_upLevel event picks it again
 * on level-up. OnEnter goes back to page 1 and works out the page count before it fills the cells.
 */
using UnityEngine;

public class PostboxPanel : BasePanel
{
    /// <summary>
    /// 邮箱对象
    /// </summary>
    public Postbox[] Postboxes;
    /// <summary>
    /// 下一页按钮
    /// </summary>
    public GameObject nextBtn;
    /// <summary>
    /// 前一页按钮
    /// </summary>
    public GameObject lastBtn;




    /// <summary>
    /// 总页数
    /// </summary>
    int maxPage;
    /// <summary>
    /// 当前页数
    /// </summary>
    int CurrentPage;
    /// <summary>
    /// 选中的邮箱
    /// </summary>
    Postbox currentPostbox;
    //派送面板
    public DistributionPanel DistributionPanel;

    public GameObject newletter;
    public GameObject[] allLetter;

    public override void AddListener()
    {
        base.AddListener();
        EventCenter.AddListener("e_upLevel", ChangeOnLevel);
    }

    public override void Init()
    {
        base.Init();
        ChangeOnLevel();

        // Counting runs after ChangeOnLevel, so newletter is set before ChangeNewNum toggles it.
        Singleton<PostboxManager>.Instance.CheckNum();
    }


    void ChangeOnLevel()
    {
        // Indexed from level 2: level 2 uses allLetter[0] and level 3 uses allLetter[1]. After a
        // switch, ChangeNewNum toggles only the newly chosen object.
        newletter = allLetter[PlayerData.level - 2]; 
    }

    public override void OnEnter()
    {
        base.OnEnter();
        CurrentPage = 1;
        ChangeMaxPage();
        NextAndLastShow();
        InitCell();
    }

    /// <summary>
    /// 初始化信件格子
    /// </summary>
    public void InitCell()
    {
        for (int i = 0; i < Postboxes.Length; i++)
        {
            // Five per page: on page 2, cell 0 maps to index 5.
            int id = i + (CurrentPage - 1) * 5;
            if (id < Singleton<PostboxManager>.Instance.openLetterDataList.Count)
            {
                Postboxes[i].Init(Singleton<PostboxManager>.Instance.openLetterDataList[id],this);
            }
            else
            {
                // Cells past the end of the list get a default struct, which Postbox hides.
                Postboxes[i].Init(new LetterDataStruct(),this);
            }
        }
    }



    /// <summary>
    /// 改变最大页数
    /// </summary>
    void ChangeMaxPage()
    {
        // 总页数
        maxPage = Singleton<PostboxManager>.Instance.openLetterDataList.Count % 5 == 0 ?
            Singleton<PostboxManager>.Instance.openLetterDataList.Count / 5 : ( Singleton<PostboxManager>.Instance.openLetterDataList.Count / 5 + 1); //每页5个
    }

    /// <summary>
    /// 点击下一页
    /// </summary>
    public void OnNext()
    {
        CurrentPage++;
        NextAndLastShow();
        InitCell();
    }


    /// <summary>
    /// Resets the page and the buttons but does not call InitCell, so the cells keep their current
    /// contents until it runs.
    /// </summary>
    public void OnSeek()
    {
        CurrentPage = 1;
        ChangeMaxPage();
        NextAndLastShow();
    }

    
    /// <summary>
    /// 点击上一页
    /// </summary>
    public void OnLast()
    {
        CurrentPage--;
        NextAndLastShow();
        InitCell();
    }

    /// <summary>
    /// 判断切换页按钮是否显示
    /// </summary>
    void NextAndLastShow()
    {
        if (maxPage <= 1)
        {
            lastBtn.SetActive(false);
            nextBtn.SetActive(false);
            return;
        }
        if (CurrentPage <= 1)
        {
            lastBtn.SetActive(false);
            if (!nextBtn.activeSelf)
            {
                nextBtn.SetActive(true);
            }
        }
        else if (CurrentPage >= maxPage)
        {
            nextBtn.SetActive(false);
            if (!lastBtn.activeSelf)
            {
                lastBtn.SetActive(true);
            }
        }
        else
        {
            if (!nextBtn.activeSelf)
            {
                nextBtn.SetActive(true);
            }
            if (!lastBtn.activeSelf)
            {
                lastBtn.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 设置信封信息
    /// </summary>
    public void SetPostbox(Postbox postbox)
    {
        // Keeps the chosen cell and shows its letter in DistributionPanel.
        currentPostbox = postbox;
        DistributionPanel.Show(currentPostbox.GetData());
    }
    
    public void Hide()
    {
        Singleton<UIManager>.Instance.HidePanel(panelName); 
    }
}
