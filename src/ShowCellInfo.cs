/*
 * Pops up the info card for a grid cell as either a seed or a postcard. Each Show method activates
 * its own group, hides the other, fills it and calls SimplePop.PopUp. RequireComponent keeps the
 * SimplePop that GetComponent reads present. Seed details come from the seed's flower, looked up
 * through GameTool by flowerId.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SimplePop))]
public class ShowCellInfo : MonoBehaviour
{
    public Text name;
    public Text content;
    public Image seekIcon;
    public Image postcardIcon;
    public Image kuang;
    public GameObject seek ;
    public GameObject postcord;
    // 显示种子的款式
    public void ShowSeek(SeekData seekData)
    {
       
        if(!seek.activeSelf){
            seek.SetActive(true);
        }
        if(postcord.gameObject.activeSelf){
            postcord.gameObject.SetActive(false);
        }
        
        // The frame sprite is chosen by the flower's level through GameTool.GetKuang.
        kuang.sprite=GameTool.Instance.GetKuang( GameTool.Instance.GetFlower(seekData.flowerId).flowerLevel);
        if(GameTool.Instance.GetFlower(seekData.flowerId).flowerLevel==FlowerLevel.传说){
            // The 传说 frame is drawn at 1.125 times size, and the else branch resets the scale so a
            // reused card doesn't keep it.
            kuang.transform.localScale=Vector3.one*1.125f;
        }else{
            kuang.transform.localScale=Vector3.one;
        }
        seekIcon.sprite=seekData.GetSp();
        name.text=seekData.name;
        // Builds four lines: Season label plus season, the SpawnGround label, the spawn
        // environment, and the Level label plus level.
        content.text=string.Format("{0}{1}\n{2}",LocalizationManager.GetInstance.GetValue("Season"),GameTool.Instance.GetFlower(seekData.flowerId).season,LocalizationManager.GetInstance.GetValue("SpawnGround"))+
        string.Format("{0}\n{1}{2}",GameTool.Instance.GetFlower(seekData.flowerId).flowerSpawnEnvironment,LocalizationManager.GetInstance.GetValue("Level"),GameTool.Instance.GetFlower(seekData.flowerId).flowerLevel);
        GetComponent<SimplePop>().PopUp();
    }
    // 显示明信片款式
    public void ShowPostcard(PostcardData postcardData){
        if(seek.activeSelf){
            seek.SetActive(false);
        }
        if(!postcord.gameObject.activeSelf){
            postcord.gameObject.SetActive(true);
        }
        postcardIcon.sprite=postcardData.GetSp();
        GetComponent<SimplePop>().PopUp();
    }

    public void OnClose()
    {
        // Hides the card through SimplePop without clearing its content.
        GetComponent<SimplePop>().PopHide();
    }
}
