/*
 * Fills and pops up the detail view for an achievement entry. Show reads AchievementManager's
 * currentArchieveType to choose what to display, so the type and the matching flowerData or
 * postcardData must be set before Show. A flower shows the flower group with icon, name and
 * description; a postcard shows only the postcard sprite. 客人 changes nothing, so the last content
 * stays on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowArchiPanel : MonoBehaviour
{
    public FlowerData flowerData;
    public PostcardData postcardData;
    public Image icon;
    public Image postcard;
    public Text name;
    public Text describe;
    public GameObject flower;
    public GameObject postcardW;
    public void Show()
    {
        ChangeContent();
        GetComponent<SimplePop>().PopUp();
    }

    private void ChangeContent()
    {
        switch (Singleton<AchievementManager>.Instance.currentArchieveType)
        {
            case ArchieveType.花:
                if(!flower.activeSelf){
                    flower.SetActive(true);

                }
                if(postcardW.gameObject.activeSelf){
                    postcardW.gameObject.SetActive(false);
                }
                icon.sprite=flowerData.GetSp();
                name.text=flowerData.name;
                // Produces "花语:" followed by flowerYu, a line break, the localized Season label
                // and the season value.
                describe.text=string.Format("花语:{0}\n{1}{2}",flowerData.flowerYu,LocalizationManager.GetInstance.GetValue("Season"),flowerData.season);
                // The description is only ever enabled here, never turned off, so later flower
                // views keep it visible.
                if(!describe.enabled) describe.enabled=true;
                break;

            case ArchieveType.明信片:
                if(flower.activeSelf){
                    flower.SetActive(false);

                }
                if(!postcardW.gameObject.activeSelf){
                    postcardW.gameObject.SetActive(true);
                }
                postcard.sprite=postcardData.GetSp();
                break;
                
            case ArchieveType.客人:
               

                break;
        }
    }

    public void Hide()
    {
        // Reverses the SimplePop opened in Show; the content fields are left as they were.
        GetComponent<SimplePop>().PopHide();
    }
}
