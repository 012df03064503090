/*
 * A letter cell in the mailbox list, plus the PostboxManager singleton that owns the opened
 * letters and the unread counter. A cell draws a LetterDataStruct: normal letters show their title
 * and a tick once replied, other types show the reply title and a tick once complete, and a red
 * dot marks letters still flagged isFirst. A click passes the cell to PostboxPanel, which opens
 * DistributionPanel, and marks the letter read by lowering the counter. The counter decides
 * whether the panel's new-letter indicator is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class Postbox : MonoBehaviour
{
    // 存储邮件数据
    LetterDataStruct letterData;
    //面板引用
    PostboxPanel _postboxPanel;
    
    /// <summary>
    /// 图标
    /// </summary>
    public Image icon;
    /// <summary>
    /// 已回复勾
    /// </summary>
    public Image complte;
    /// <summary>
    /// 红点图片
    /// </summary>
    public Image red;
    /// <summary>
    ///标题
    /// </summary>
    public Text title;

    /// <summary>
    /// 传入数据
    /// </summary>
    /// <param name="letterData"></param>
    public void Init(LetterDataStruct letterData, PostboxPanel postboxPanel)
    {
        this.letterData = letterData;
        _postboxPanel = postboxPanel;
        ChangeContent();
    }

    /// <summary>
    /// 改变格子状态
    /// </summary>
    public void ChangeContent()
    {
        // The default struct the panel uses as padding has no LetterData and hides the cell, as
        // does any id of zero or below.
        if (letterData.LetterData != null && letterData.LetterData.id > 0)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            if (letterData.LetterData.isFirst)
            {
                red.enabled = true;
            }
            else
            {
                red.enabled = false;
            }
            icon.sprite = letterData.LetterData.GetSp();
            if (letterData._letterType == LetterType.Normal)
            {
                title.text = letterData.LetterData.title;
                if (letterData.LetterData.isReply && !complte.gameObject.activeSelf)
                {
                    complte.gameObject.SetActive(true);
                }else if(!letterData.LetterData.isReply && complte.gameObject.activeSelf)
                {
                    complte.gameObject.SetActive(false);
                }
            }
            else
            {
                title.text = letterData.LetterData.replyTitle;
                if (letterData.LetterData.complete && !complte.gameObject.activeSelf)
                {
                    complte.gameObject.SetActive(true);
                }
                else if (!letterData.LetterData.complete && complte.gameObject.activeSelf)
                {
                    complte.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }



    /// <summary>
    /// 按钮触发信封面板派送
    /// </summary>
    public void OnBtn()
    {
        _postboxPanel.SetPostbox(this);
        // The counter drops only the first time a letter is opened; the red dot is hidden either
        // way.
        if (letterData.LetterData.isFirst )
        {
            letterData.LetterData.isFirst = false;
            Singleton<PostboxManager>.Instance.ChangeNewNum(1, false);
        }
        red.enabled = false;
    }

    /// <summary>
    /// 获取存储的信息
    /// </summary>
    /// <returns></returns>
    public LetterDataStruct GetData()
    {
        return letterData;
    }
}

/// <summary>
/// Holds openLetterDataList and newNum, the unread count behind the new-letter indicator.
/// </summary>
public class PostboxManager : Singleton<PostboxManager>
{
    /// <summary>
    /// 打开的信件
    /// </summary>
    public List<LetterDataStruct> openLetterDataList;

    /// <summary>
    /// 邮箱面板
    /// </summary>
    public PostboxPanel postboxPanel;
    /// <summary>
    /// 更新的邮件数量
    /// </summary>
    int newNum = 0;

    /// <summary>
    /// openLetterDataList is assigned only in InitData, so it stays null until the "e_initData"
    /// event fires.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        //新建玩家初始化GameData里的数据
        EventCenter.AddListener("e_initData", InitData);
    }

    void InitData()
    {
        if (PlayerData.isFirst)
        {
            // Every letter from GameTool.Instance.LetterDataList is wrapped as a Normal letter,
            // and the one list is stored both here and in game data, so later adds also land in
            // the saved list.
            openLetterDataList = GameManager.gameData.openLetterDataLst = GameTool.Instance.LetterDataList
                .Select(a => new LetterDataStruct { _letterType = LetterType.Normal, LetterData = a }).ToList();
        }
        else
        {
            openLetterDataList = GameManager.gameData.openLetterDataLst;
        }
    }

    public void CheckNum()
    {
        // An empty list adds nothing and only refreshes the indicator.
        if (openLetterDataList.Count <= 0)
        {
            ChangeNewNum(0, true);
            return;
        }
        // Adds one per unread letter, so three unread letters add 3; the counter is added to and
        // never reset here.
        for(int i = 0; i < openLetterDataList.Count; i++)
        {
            if (openLetterDataList[i].LetterData.isFirst)
            {
                ChangeNewNum(1, true);
            }
        }
    }

    /// <summary>
    /// 改变邮件数量
    /// </summary>
    /// <param name="num"></param>
    /// <param name="isAdd"></param>
    public void ChangeNewNum(int num,bool isAdd = true)
    {
        if (isAdd)
        {
            newNum += num;
        }else
        {
            newNum -= num;
        }
        // The indicator shows while newNum is above zero: with 2 unread, opening one leaves 1 and
        // it stays on, and opening the other gives 0 and hides it.
        if (newNum > 0)
        {
            if (!postboxPanel.newletter.gameObject.activeSelf)
            {
                postboxPanel.newletter.gameObject.SetActive(true);
            }
            return;
        }
        if (postboxPanel.newletter.gameObject.activeSelf)
        {
            postboxPanel.newletter.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// 添加一封信
    /// </summary>
    /// <param name="letterData"></param>
    public void AddLetter(LetterDataStruct letterData)
    {
        // Contains compares by the struct's equality; an equal entry already in the list is
        // ignored and leaves the counter unchanged.
        if (openLetterDataList.Contains(letterData))
        {
            return;
        }
        else
        {
            // The reply arrives as a new letter, unread.
            LetterDataStruct reply = Helper.Copy(letterData);
            reply.LetterData.isFirst = true;
            openLetterDataList.Add(reply);
            ChangeNewNum(1);
        }
    }
}
