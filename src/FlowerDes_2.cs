/*
 * Detail popup for the basket panel, filled from FlowerBasketManager.mFlowerBasketData in a layout
 * chosen by the manager's currentBasketType. Show activates the object if needed, makes the
 * CanvasGroup visible and interactive, then redraws; Hide only drops alpha and raycast blocking.
 * The three helpers reuse the same two label/value text pairs. BasketType.种子 shows the seed icon
 * with season and yield range, and 花朵 shows the flower image with level and flowerYu. 花束 shows a
 * recipe and description looked up by flowerShuId.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlowerDes_2 : MonoBehaviour {
	public CanvasGroup flowerDes;
	public Image flowerImage;
	public Image SeekImage;
	public Image seekIcon;
	public Image Kuang;
	public Text flowerName;
	public Text text1;
	public Text text1Content;
	public Text text2;
	public Text text2Content;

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
		// For 花朵 and 花束, the entry's flowerState is set to match the tab before drawing; the 种子
		// case leaves it unchanged.
		switch (Singleton<FlowerBasketManager>.Instance.currentBasketType) {
		case BasketType.种子:
			Kuang.sprite = GameTool.Instance.GetKuang (data.flowerLevel);
			ShowSeek ();
			break;
		case BasketType.花朵:
			data.flowerState = FlowerState.花朵;
			Kuang.sprite = GameTool.Instance.GetKuang (data.flowerLevel);
			ShowFlower ();
			break;
		case BasketType.花束:
			data.flowerState = FlowerState.花束;
			// The 花束 frame always uses FlowerLevel.普通 instead of the entry's level.
			Kuang.sprite = GameTool.Instance.GetKuang (FlowerLevel.普通);
			ShowFlowerShu ();
			break;
		}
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
		// This path plants without a ground-type check or any counters, then hides
		// FlowerBasketSpPanel.
		Hide ();
		Singleton<FlowerBasketManager>.Instance.Plant ();
		Singleton<UIManager>.Instance.HidePanel (PanelName.FlowerBasketSpPanel);
	}

	private void ShowSeek()
	{
		// Each layout leaves exactly one of SeekImage and flowerImage active; here it is
		// SeekImage, and seekIcon carries the sprite.
		if (!SeekImage.gameObject.activeSelf) {
			SeekImage.gameObject.SetActive (true);
		}
		if (flowerImage.gameObject.activeSelf) {
			flowerImage.gameObject.SetActive (false);
		}
		seekIcon.sprite = GameTool.Instance.GetSp (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData);
		flowerName.text =  GameTool.Instance.GetName (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData);
		text1.text = LocalizationManager.GetInstance.GetValue("Season");
		text1Content.text = GameTool.Instance.GetFlower (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData).season.ToString ();
		text2.text = LocalizationManager.GetInstance.GetValue("GetNum");
		// The value reads min ~ max followed by the localized Plant text, with both bounds taken
		// from GameTool.GetFlower for this entry.
		text2Content.text = GameTool.Instance.GetFlower (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData).MinSpawnFlowerNum + " ~ " + GameTool.Instance.GetFlower (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData).MaxSpawnFlowerNum + LocalizationManager.GetInstance.GetValue("Plant");
	}

	private void ShowFlower()
	{
		if (SeekImage.gameObject.activeSelf) {
			SeekImage.gameObject.SetActive (false);
		}
		if (!flowerImage.gameObject.activeSelf) {
			flowerImage.gameObject.SetActive (true);
		}
		flowerImage.sprite = GameTool.Instance.GetSp (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData);
		flowerName.text =  GameTool.Instance.GetName (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData);
		text1.text = LocalizationManager.GetInstance.GetValue("Level");
		text1Content.text = GameTool.Instance.GetFlower (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData).flowerLevel.ToString ();
		text2.text = LocalizationManager.GetInstance.GetValue("FlowerYu");
		text2Content.text = GameTool.Instance.GetFlower (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData).flowerYu;
	}

	private void ShowFlowerShu()
	{
		if (SeekImage.gameObject.activeSelf) {
			SeekImage.gameObject.SetActive (false);
		}
		if (!flowerImage.gameObject.activeSelf) {
			flowerImage.gameObject.SetActive (true);
		}
		flowerImage.sprite = GameTool.Instance.GetSp (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData);
		flowerName.text =  GameTool.Instance.GetName (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData);
		text1.text = LocalizationManager.GetInstance.GetValue("Recipe");
		// 花束 details come from GameTool.GetFlowerShu by flowerShuId, not from the flower data
		// itself.
		text1Content.text = GameTool.Instance.GetFlowerShu (Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData.flowerShuId).recipe;
		text2.text = LocalizationManager.GetInstance.GetValue("Describe");
		text2Content.text = GameTool.Instance.GetFlowerShu(Singleton<FlowerBasketManager>.Instance.mFlowerBasketData.flowerData.flowerShuId).describe;
	}
}
