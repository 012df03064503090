/*
 * Drives the planting panel, which has a basket view and a ground-change view that toggle against
 * each other. The basket view pages through the manager's list 12 cells at a time. OnEnter always
 * resets to the BasketType.种子 tab, page one, in the basket view. The tab and page handlers switch
 * the list first, then redraw the buttons, the cells and the label. OnYes pays in ordinary coins
 * to flip the current ground's type and counts the change in PlayerData.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlowerBasketSpPanel : BasePanel {
	[HideInInspector]public int CurrentPage = 1;
	public Cell[] cellArray;
	public FlowerDes flowerDes;
	public Cell currentCell;
	public GameObject nextBtn;
	public GameObject lastBtn;
	public GameObject basket;
	public GameObject gaiZao;
	public GameObject plantShow;
	public GameObject plantHide;
	public GameObject gaizaoShow;
	public GameObject gaizaoHide;
	public Transform water;
	public Transform ground;
	public Text groundText;
	public Text waterText;
	public Text changroundCoin;
	public Text pageText;

	private Vector3 groundV3;
	private Vector3 waterV3;


	private int maxPage = 0;
	// Use this for initialization
	public override void Init()
	{
		base.Init();

		ChangeMax ();
		// The two start positions are cached once, so ShowGaiZao can swap the markers between them
		// and later put them back.
		groundV3 = ground.position;
		waterV3 = water.position;
	}
	//打开页面
	public override void OnEnter ()
	{
		base.OnEnter ();
		// The list must be switched before InitCell, which reads currentFlowerBasketList.
		Singleton<FlowerBasketManager>.Instance.ChangeFlowerBasketList (BasketType.种子);
		CurrentPage = 1;
		ShowPlant ();
		InitCell ();
		OnBasket ();
		NextAndLastShow ();
		// The cost label shows GameTool.GetChangeGroundCoin, the same value OnYes checks and
		// charges.
		changroundCoin.text = GameTool.Instance.GetChangeGroundCoin ().ToString ();
		pageText.text = string.Format ("{0}/{1}", CurrentPage, maxPage);
	}
	//显示种植
	public void ShowPlant()
	{
		// Shows the basket view and leaves plantShow and gaizaoHide on, the opposite of the marker
		// state ShowGaiZao sets.
		basket.SetActive (true);
		gaiZao.SetActive (false);
		if (plantHide.activeSelf)
			plantHide.SetActive (false);
		if (!plantShow.activeSelf)
			plantShow.SetActive (true);
		if (gaizaoShow.activeSelf)
			gaizaoShow.SetActive (false);
		if (!gaizaoHide.activeSelf)
			gaizaoHide.SetActive (true);
	}
	//显示改造
	public void ShowGaiZao()
	{
		basket.SetActive (false);
		gaiZao.SetActive (true);
		if (gaizaoHide.activeSelf)
			gaizaoHide.SetActive (false);
		if (!gaizaoShow.activeSelf)
			gaizaoShow.SetActive (true);
		if (plantShow.activeSelf)
			plantShow.SetActive (false);
		if (!plantHide.activeSelf)
			plantHide.SetActive (true);
		// The marker for the current ground type always lands on the cached ground position. On 土地
		// both markers stay in place and groundText shows; otherwise ground and water trade places
		// and waterText shows.
		if (Singleton<GroundManager>.Instance.currentGround.GetGroundData ().groundType == GroundType.土地) {
			ground.position = groundV3;
			water.position = waterV3;
			groundText.enabled = true;
			waterText.enabled = false;
		} else {
			ground.position = waterV3;
			water.position = groundV3;
			groundText.enabled = false;
			waterText.enabled = true;
		}
	}
	//初始化cell
	public void InitCell()
	{
		for (int i = 0; i < cellArray.Length; ++i) {
			// Same slot mapping as the other basket panel: with 12 cells, page 3 starts at slot
			// 24, and slots past the end of the list get null.
			int slot = i + (CurrentPage - 1) * cellArray.Length;
			if (slot <= Singleton<FlowerBasketManager>.Instance.currentFlowerBasketList.Count - 1) {
				cellArray [i].Init (Singleton<FlowerBasketManager>.Instance.GetFlowerData (slot),this,slot);
			} else {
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
	public void SetCell(Cell cell)
	{
		currentCell = cell;
		Singleton<FlowerBasketManager>.Instance.SetCurrentSpFlowerBasketData (cell.GetFlowerBasketData());
	}
	//改变格子显示
	public void ChangeCellContent()
	{
		currentCell.ChangeShowContent ();
	}
	//切换种子
	public void OnSeek()
	{
		// A tab switch goes back to page one with its buttons and text.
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
	//选中背包
	public void OnBasket()
	{
		basket.SetActive (true);
		gaiZao.SetActive (false);
	}
	//选中改造
	public void OnGaiZao()
	{
		basket.SetActive (false);
		gaiZao.SetActive (true);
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
		// The page count is rounded up at 12 per page: 20 cells give 2 pages, 24 give exactly 2,
		// and 25 give 3.
		maxPage = PlayerData.cellNum % 12 == 0 ? PlayerData.cellNum / 12 : PlayerData.cellNum / 12 + 1;
	}
	//下一页和上一页按钮的显示
	private void NextAndLastShow()
	{
		// Button visibility is the only limit on CurrentPage, since OnNext and OnLast do not clamp
		// it.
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
		// Helper.IsSmaller gets the coin amount with its unit and the cost with unit 0. When it
		// reports too little, LittleMoneyPanel opens and nothing else happens.
		if (Helper.IsSmaller (PlayerData.coin, PlayerData.coinUnit, GameTool.Instance.GetChangeGroundCoin (), 0)) {
			Singleton<UIManager>.Instance.ShowPanel (PanelName.LittleMoneyPanel);
			return;
		}
		Hide();
		PlayerData.ChangeCoin (GameTool.Instance.GetChangeGroundCoin (),false);
		Singleton<GroundManager>.Instance.currentGround.ChangeGround();
		// The counter is raised only after the charge, so both GetChangeGroundCoin calls above are
		// read before the increment.
		PlayerData.changeGroundNum++;
		// Both save calls run only after every change above has been applied.
		PlayerData.Save ();
		Helper.Save ();

	}
}
