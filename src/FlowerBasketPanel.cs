/*
 * Shows the player's basket as pages of cells, one BasketType list at a time, with a detail popup
 * for the chosen cell. Each tab handler switches the manager's list and returns to page one;
 * paging handlers only move the page. Both then redraw the page buttons, the cells and the page
 * label, in that order. maxPage is set once in Init from PlayerData.cellNum. OnYes spends special
 * coins to flip the current ground's type, and Reset resets the list of the active tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlowerBasketPanel : BasePanel {
	[HideInInspector]public int CurrentPage = 1;
	public FlowerBasketCell[] cellArray;
	public FlowerDes_2 flowerDes;
	public FlowerBasketCell currentCell;
	public GameObject nextBtn;
	public GameObject lastBtn;
	public Toggle seekTog;
	public Text pageText;

	private int maxPage = 0;
	// Use this for initialization
	public override void Init()
	{
		base.Init();
		InitCell ();
		// ChangeMax has to run before NextAndLastShow, because that method reads maxPage.
		ChangeMax ();
		NextAndLastShow ();
	}
	//打开页面
	public override void OnEnter ()
	{
		base.OnEnter ();
		// Turning the seed toggle on here makes the seed tab, page one, the default each time the
		// panel opens.
		seekTog.isOn = true;
		OnSeek ();
	}

	public void Show()
	{
		Singleton<UIManager>.Instance.ShowPanel(panelName);
	}

	//初始化
	public void InitCell()
	{
		for (int i = 0; i < cellArray.Length; ++i) {
			// Cells map to list indexes page by page: with 9 cells on page 2, cell 0 gets slot 9
			// and cell 8 gets slot 17.
			int slot = i + (CurrentPage - 1) * cellArray.Length;
			if (slot <= Singleton<FlowerBasketManager>.Instance.currentFlowerBasketList.Count - 1) {
				cellArray [i].Init (Singleton<FlowerBasketManager>.Instance.GetFlowerData (slot),this,slot);
			} else {
				// Slots past the end of the list get null data: on page 1 with 5 items and 9
				// cells, slots 5 to 8 are drawn empty.
				cellArray [i].Init (null,this,slot);
			}
		}
	}
	//显示去详情
	public void ShowFlowerDes()
	{
		flowerDes.Show ();
	}
	public override void OnExit ()
	{
		flowerDes.Hide ();
		CurrentPage = 1;
		base.OnExit ();
	}
	//设置当前格子
	public void SetCell(FlowerBasketCell cell)
	{
		currentCell = cell;
		// The detail view reads the manager's data, not currentCell, so the selection is pushed to
		// the manager as well.
		Singleton<FlowerBasketManager>.Instance.SetCurrentFlowerBasketData (cell.GetFlowerBasketData());
	}
	//改变格子显示
	public void ChangeCellContent()
	{
		currentCell.ChangeShowContent ();
	}
	//切换种子
	public void OnSeek()
	{
		Singleton<FlowerBasketManager>.Instance.ChangeFlowerBasketList (BasketType.种子);
		CurrentPage = 1;
		NextAndLastShow ();
		InitCell ();
		pageText.text = string.Format ("{0}/{1}", CurrentPage, maxPage);
	}
	//切换花蕾
	public void OnFlower()
	{
		Singleton<FlowerBasketManager>.Instance.ChangeFlowerBasketList (BasketType.花朵);
		CurrentPage = 1;
		NextAndLastShow ();
		InitCell ();
		pageText.text = string.Format ("{0}/{1}", CurrentPage, maxPage);
	}
	//下一页
	public void OnNext()
	{
		CurrentPage++;
		NextAndLastShow ();
		InitCell ();
		pageText.text = string.Format ("{0}/{1}", CurrentPage, maxPage);
	}
	//上一页
	public void OnLast()
	{
		CurrentPage--;
		NextAndLastShow ();
		InitCell ();
		pageText.text = string.Format ("{0}/{1}", CurrentPage, maxPage);
	}
	//得到上限
	private void ChangeMax()
	{
		// The page count is rounded up at 9 per page: 20 cells give 20/9 = 2 with remainder 2, so
		// 3 pages, while 18 cells give exactly 2.
		maxPage = PlayerData.cellNum % 9 == 0 ? PlayerData.cellNum / 9 : PlayerData.cellNum / 9 + 1;
	}
	//下一页和上一页按钮的显示
	private void NextAndLastShow()
	{
		// OnNext and OnLast do not check the bounds, so hiding the button at each end is what
		// keeps CurrentPage within 1..maxPage. With 3 pages, page 1 shows only next, page 3 only
		// last, and page 2 both.
		if (maxPage <= 1) {
			lastBtn.SetActive (false);
			nextBtn.SetActive (false);
		} else if (CurrentPage <= 1) {
			lastBtn.SetActive (false);
			if (!nextBtn.activeSelf)
				nextBtn.SetActive (true);
		} else if (CurrentPage >= maxPage) {
			nextBtn.SetActive (false);
			if (!lastBtn.activeSelf)
				lastBtn.SetActive (true);
		} else {
			if (!nextBtn.activeSelf)
				nextBtn.SetActive (true);
			if (!lastBtn.activeSelf)
				lastBtn.SetActive (true);
		}
	}
	//切换花束
	public void OnHuaShu()
	{
		Singleton<FlowerBasketManager>.Instance.ChangeFlowerBasketList (BasketType.花束);
		CurrentPage = 1;
		NextAndLastShow ();
		InitCell ();
		pageText.text = string.Format ("{0}/{1}", CurrentPage, maxPage);
	}

	public void Hide()
	{
		Singleton<UIManager>.Instance.HidePanel(panelName);
	}

	//关闭页面
	public  void OnYes()
	{
		// With too few special coins, LittleSpMoneyPanel opens and nothing else changes.
		if (PlayerData.spCoin < GameConfig.changeGroundCoin) {
			Singleton<UIManager>.Instance.ShowPanel (PanelName.LittleSpMoneyPanel);
			return;
		}
		Hide();
		PlayerData.ChangeSpCoin (GameConfig.changeGroundCoin,false);
		// Ground.ChangeGround flips between the two ground types and removes any plant on the
		// plot.
		Singleton<GroundManager>.Instance.currentGround.ChangeGround();
		Helper.Save ();
	}

	//重置
	public void Reset()
	{
		switch (Singleton<FlowerBasketManager>.Instance.currentBasketType) {
		case BasketType.种子:
			Singleton<FlowerBasketManager>.Instance.ResetSeek ();
			break;
		case BasketType.花朵:
			Singleton<FlowerBasketManager>.Instance.ResetFlower ();
			break;
		case BasketType.花束:
			Singleton<FlowerBasketManager>.Instance.ResetFlowerShu ();
			break;
		}
		// Redraws the same page after the reset, then saves.
		InitCell ();
		Helper.Save ();
	}
}
