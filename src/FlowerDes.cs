/*
 * Detail popup for the basket entry held in FlowerBasketManager.mFlowerBasketData, shown and
 * hidden through CanvasGroup alpha and raycast blocking. Plant goes ahead only when the flower's
 * spawn environment matches the current ground's type. It then plants through the manager, closes
 * the planting panel and updates planting counters in PlayerPrefs that grant achievements at fixed
 * counts. Per-flower counters are driven by the serialized _plantFlowerAchievements list, where
 * each entry pairs a flower id with one achievement id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FlowerDes : MonoBehaviour {
	public CanvasGroup flowerDes;
	public Image flowerImage;
	public Image Kuang;
	public Text flowerName;
	public Text season;
	public Text spawnTime;
	public Text spawnNum;
	public GameObject plantBtn;

	public List<PlantFlowerAchievement> _plantFlowerAchievements;

	//显示详情
	public void Show()
	{
		if (!gameObject.activeSelf) {
			gameObject.SetActive (true);
		}
		flowerDes.alpha = 1;
		flowerDes.blocksRaycasts = true;
		ChangeContent ();
	}
	//改变显示的内容
	private void ChangeContent()
	{
		FlowerData data = Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData;
		Kuang.sprite = GameTool.Instance.GetKuang (data.flowerLevel);
		flowerImage.sprite = GameTool.Instance.GetFlower (data).GetSp();
		flowerName.text =  GameTool.Instance.GetName (data);
		season.text = data.season.ToString ();
		// spawnTime is split into minutes and seconds, two digits each: 125 shows as 02:05.
		spawnTime.text = string.Format("{0:d2}:{1:d2}", data.spawnTime/60, data.spawnTime%60);
		spawnNum.text = data.MinSpawnFlowerNum + "  ~  " + data.MaxSpawnFlowerNum + LocalizationManager.GetInstance.GetValue("株");
	}
	//隐藏详情
	public void Hide()
	{
		flowerDes.alpha = 0;
		flowerDes.blocksRaycasts = false;
	}
	//种植
	public void Plant()
	{
		// flowerSpawnEnvironment is cast to GroundType, so its values have to line up with that
		// enum's values.
		if ((GroundType)Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData.flowerSpawnEnvironment == Singleton<GroundManager>.Instance.currentGround.GetGroundData ().groundType) {
			Hide ();
			Singleton<FlowerBasketManager>.Instance.Plant ();
			Singleton<UIManager>.Instance.HidePanel (PanelName.FlowerBasketSpPanel);
			// A missing GroundNum key means this is the first planting: it grants 30026 and stores
			// 1. Later plantings increment the stored count and grant at exactly 50, 100, 500 and
			// 1000, so a stored 49 becomes 50 and grants 30027.
			if (PlayerPrefs.HasKey ("GroundNum")) {
				int plantedCount = PlayerPrefs.GetInt ("GroundNum");
				plantedCount++;
				//开启该其他的种植成就
				if (plantedCount == 50) {
					Singleton<AchievementManager>.Instance.AddAchievement (30027);
				}
				if (plantedCount == 100) {
					Singleton<AchievementManager>.Instance.AddAchievement (30028);
				}
				if (plantedCount == 500) {
					Singleton<AchievementManager>.Instance.AddAchievement (30029);
				}
				if (plantedCount == 1000) {
					Singleton<AchievementManager>.Instance.AddAchievement (30030);
				}
				AllNeedCheck (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData.id);
				PlayerPrefs.SetInt ("GroundNum", plantedCount);
			} else {
				Singleton<AchievementManager>.Instance.AddAchievement (30026);
				AllNeedCheck (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData.id);
				PlayerPrefs.SetInt ("GroundNum", 1);
			}
		} else {
			Singleton<UIManager>.Instance.ShowTip (LocalizationManager.GetInstance.GetValue ("ErrorGround"));
		}
		// Saving runs on both paths, including when the ground type is rejected.
		Helper.Save ();
	}

	private void CheckFlower(int flowerId,int id)
	{
		string name = "";
		if (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData.id == flowerId) {
			name = Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData.name;
		}
		// The per-flower count is stored under the flower's name as the PlayerPrefs key.
		int plantedCount = PlayerPrefs.GetInt (name);
		int nextMilestone;
		// The milestone is picked from the count before the increment, so a stored 0 grants at 1
		// and a stored 49 grants at 50. From 50 on, the target is 100, reached when 99 becomes
		// 100; each milestone grants the same achievement id.
		if (plantedCount < 1) {
			nextMilestone = 1;
		} else if (plantedCount < 50) {
			nextMilestone = 50;
		} else {
			nextMilestone = 100;
		}
		plantedCount++;
		if (plantedCount == nextMilestone) {
			Singleton<AchievementManager>.Instance.AddAchievement (id);
		}
		PlayerPrefs.SetInt (name, plantedCount);
	}

	private void AllNeedCheck(int id)
	{
		// Only the first entry whose flowerId matches is checked.
		foreach (PlantFlowerAchievement i in _plantFlowerAchievements) {
			if (i.flowerId == id) {
				CheckFlower (id, i.achievementId);
				break;
			}
		}
	}
}

[System.Serializable]
public class PlantFlowerAchievement
{
	public int flowerId;
	public int achievementId;
}
