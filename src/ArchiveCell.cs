/*
 * Renders one slot of the archive grid. AchievementPanel passes a flower, a postcard (either may
 * be null) and the absolute item index. Init stores them, and ChangeContent picks a renderer and a
 * click action from the category set on AchievementManager. A null entry for that category hides
 * the cell, a locked entry shows the lock text with the button disabled, and an unlocked one shows
 * its sprite. Clicking an unlocked flower or postcard hands it to the panel's ShowArchiPanel and
 * shows that panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArchiveCell : MonoBehaviour
{
    public Image icon,Kuang;

    public FlowerData flowerData;
    public PostcardData postcardData;
    public NpcData npc;
    int cellId;
    public Button OnBtn;
    System.Action OnBtnAction;
    public Text numText;
    public Text lockImage;

    private void Start()
    {
        // One listener is added once and calls whatever OnBtnAction holds at click time, so
        // ChangeContent can rebind the action on every Init without stacking listeners.
        OnBtn.onClick.AddListener(() => OnBtnAction?.Invoke());
    }

    public void Init(FlowerData flowerData, PostcardData postcardData, int cellId)
    {
        this.flowerData = flowerData;
        this.postcardData = postcardData;
        this.cellId = cellId;
        // The index is 0-based and the label 1-based: item 12 shows as 13.
        numText.text = (cellId+1).ToString();
        ChangeContent();
    }

    private void ChangeContent()
    {
        // A category other than the three listed leaves the display and the action unchanged.
        switch (Singleton<AchievementManager>.Instance.currentArchieveType)
        {
            case ArchieveType.客人:
                ShowGuest();
                OnBtnAction = OnShowGuest;
                break;
            case ArchieveType.花:
                Showflower();
                OnBtnAction = OnShowFlower;
                break;
            case ArchieveType.明信片:
                ShowPostcard();
                OnBtnAction = OnShowPostcard;
                break;
        }
    }

    void Showflower()
    {
        if (flowerData == null)
        {
            // A missing flower hides the cell and resets the frame to the common level at normal
            // scale.
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
            Kuang.sprite = GameTool.Instance.GetKuang(FlowerLevel.普通);
            Kuang.transform.localScale = Vector3.one;
        }
        else
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            // A flower counts as unlocked when PlayerPrefs has the key Flower_ followed by its id;
            // the stored value is not read.
            if (PlayerPrefs.HasKey(string.Format("Flower_{0}", flowerData.id)))
            {
                OnBtn.enabled = true;

                // lockImage is only hidden here when icon was disabled, keeping the two in
                // opposite states.
                if (!icon.enabled)
                {
                    icon.enabled = true;
                    lockImage.enabled = false;
                }

                icon.sprite = flowerData.GetSp();
                Kuang.sprite = GameTool.Instance.GetKuang(flowerData.flowerLevel);
                // Legendary frames are drawn at scale 1.125, which is 12.5% larger; every other
                // level uses scale 1.
                if (flowerData.flowerLevel == FlowerLevel.传说)
                {
                    Kuang.transform.localScale = Vector3.one * 1.125f;
                }
                else
                {
                    Kuang.transform.localScale = Vector3.one;
                }
            }
            else
            {
                OnBtn.enabled = false;
                icon.enabled = false;
                lockImage.enabled = true;
                Kuang.sprite = GameTool.Instance.GetKuang(FlowerLevel.普通);
                Kuang.transform.localScale = Vector3.one;
            }
        }
    }

    void ShowGuest()
    {
        Kuang.transform.localScale = Vector3.one;
        Kuang.sprite = GameTool.Instance.GetKuang(FlowerLevel.普通);
        if (npc == null)
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }

            return;
        }
        else
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            // A non-null npc always gets the locked look with the button off, and no guest sprite
            // is ever assigned.
            if (icon.enabled)
            {
                icon.enabled = false;
                lockImage.enabled = true;
            }

            OnBtn.enabled = false;
            icon.enabled = false;
            lockImage.enabled = true;
        }
    }

    void ShowPostcard()
    {
        Kuang.transform.localScale = Vector3.one;
        Kuang.sprite = GameTool.Instance.GetKuang(FlowerLevel.普通);
        if (postcardData == null)
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
            return;
        }
        else 
        {
            if(!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }

        // Postcards unlock through their own isGet flag and show the small sprite.
        if(postcardData.isGet)
        {
            OnBtn.enabled = true;

            if (!icon.enabled)
            {
                icon.enabled = true;
                lockImage.enabled = false;
            }

            icon.sprite = postcardData.GetLittleSp();
        }
        else
        {
            OnBtn.enabled = false;
            icon.enabled = false;
            lockImage.enabled = true;
        }
    }

    public void OnShowFlower()
    {
        // The detail panel is reached through the manager's _achievementPanel reference, and its
        // flowerData is assigned before Show is called.
        Singleton<AchievementManager>.Instance._achievementPanel.archiPanel.flowerData = flowerData;

        Singleton<AchievementManager>.Instance._achievementPanel.archiPanel.Show();
    }

    public void OnShowPostcard()
    {
        Singleton<AchievementManager>.Instance._achievementPanel.archiPanel.postcardData = postcardData;

        Singleton<AchievementManager>.Instance._achievementPanel.archiPanel.Show();
    }

    public void OnShowGuest()
    {

    }
}
