/*
 * Toggles a highlight on a button. Start hides the shadow image on the first child and hooks the
 * click. A click shows the shadow and registers this button with ScreenPanel as the current one,
 * and Hide clears the shadow again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ScreenBtn : MonoBehaviour
{
    private Button btn;

    private Image shadowImage;

    private Action backCall;


    void Start()
    {
        btn=GetComponent<Button>();
        // The first child must carry an Image; otherwise shadowImage is null and the next line
        // throws.
        shadowImage=transform.GetChild(0).GetComponent<Image>();
        btn.onClick.AddListener(OnBtn);
        shadowImage.gameObject.SetActive(false);
    }

    public void OnBtn()
    {
        
        // Clicks while the shadow is already showing do nothing, so a selected button is not
        // registered twice.
        if(!shadowImage.gameObject.activeSelf){
            
         print(321);
        shadowImage.gameObject.SetActive(true);
        Singleton<UIManager>.Instance.GetPanel<ScreenPanel>().SetCurrentScreenBtn(this);

        }
     
    }

    public void Hide()
    {
        shadowImage.gameObject.SetActive(false);

    }

   

    public void Init(Action action)
    {
        backCall=action;
    }

    
}
