/*
 * Runs a one-time paged tutorial. Check opens the panel only while no "Tutorial" preference
 * exists, and OnEnter resets to the first child view with all pages hidden. ShowT switches to the
 * second child and starts at page 0, and Next steps through allObj. Both OnComplete and Hide write
 * the preference, so closing early also stops the tutorial from showing again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
public class TutorialManager : BasePanel
{
    public Text content;
    PanelName requestedPanel;
    public List<Image> Mains;
    public List<Canvas> CanvasList;
    public RectGuidanceController rect;
    public GameObject[] allObj;
    public GameObject nextBtn;
    public GameObject CompelteBtn;
    public GameObject closeBtn;
    private readonly string main = "Main";
    private readonly string ground = "Ground";
    private readonly string shop = "Shop";
    private readonly string home = "Home";
    private string textName;                                                                   
    private int page;
    public void Check(PanelName panelName)
    {
        requestedPanel = panelName;
        // Only the key's presence is tested, so any stored value, not just 1, suppresses the
        // tutorial.
        if (!PlayerPrefs.HasKey("Tutorial"))
        {
            Singleton<UIManager>.Instance.ShowPanel(PanelName.TutorialPanel);
        }
    }
    public override void OnEnter()
    {
        // Pages left active from an earlier run are hidden first, so ShowT only has to enable page
        // 0.
        HideAll();
        base.OnEnter();
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(false);
    }
    public void Next()
    {
        // page starts at 0 from ShowT and is never bounded here, so calling this past the last page
        // indexes outside allObj.
        allObj[page].SetActive(false);
        page++;
        allObj[page].SetActive(true);
        // Once the last page is shown, the complete button replaces next. With 4 pages, page
        // reaching 3 passes 3 > 2.
        if (page > allObj.Length - 2)
        {
            CompelteBtn.SetActive(true);
            nextBtn.SetActive(false);
        }
    }
    public void OnComplete()
    {
        PlayerPrefs.SetInt("Tutorial", 1);
        Hide();
    }
    public void Show()
    {
        Singleton<UIManager>.Instance.ShowPanel(panelName);
    }
    public void ShowT()
    {
        // Resetting page and both buttons here lets the tutorial replay from the start after the
        // complete button has been reached.
        page = 0;
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(true);
        allObj[0].SetActive(true);
        CompelteBtn.SetActive(false);
        nextBtn.SetActive(true);
    }
    public void HideAll()
    {
        foreach (var item in allObj)
        {
            if (item.activeSelf)
            {
                item.SetActive(false);
            }
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {

    }
    public void Hide()
    {
        PlayerPrefs.SetInt("Tutorial", 1);
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }
}
