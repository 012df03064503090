/*
 * Represents one plot on the ground screen: it draws the plot's GroundData and runs the growth
 * countdown for whatever is planted there. Init must come first, because it stores the data and
 * panel, adds a Button whose clicks hand the plot to GroundManager, and draws the locked, empty or
 * planted state. Growth runs in the StartPlant coroutine, which writes the remaining time back
 * into GroundData each tick so OnOffline and OnLine can pause and resume it. At zero, FlowerRipe
 * shows the ripe object picked by CheckAni and notifies the panel. ChangeGround flips between 土地
 * and 水田 and clears any plant.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;
public class Ground : MonoBehaviour {
	private GroundData groundData;

	public Image[] flowerImage;
	public Image lockImage;
	private GroundUIManager groundPanel;
	public Text flowerName;
	private int time;
	private Button btn;
	public GameObject[] AllFlower;
	public Sprite land;
	public Sprite water;
	public GameObject gan;
	private GameObject current;
	private int aniIndex;

	//初始化
	public void Init(GroundData ground,GroundUIManager groundPanel)
	{
		this.groundPanel = groundPanel;
		this.name = ground.groundName;
		groundData = ground;
		btn = this.gameObject.AddComponent<Button> ();
		btn.onClick.AddListener (Click);
		CheckLock();
	}

	//设置离线状态
	public void OnOffline()
	{
		// Only open, planted plots have a countdown, and plantTime keeps the last value StartPlant
		// wrote.
		if (groundData != null && groundData.isOpen && groundData.isHave) {            
			StopCoroutine ("StartPlant");
		}
	}
	
	//设置在线状态
	public void OnLine(int offlineTimer)
	{
		if (groundData != null && groundData.isOpen && groundData.isHave) {
			if (groundData.isRipe) {
				FlowerRipe ();
            }
			else {
				// A plot that is not ripe and has no time left returns without ripening or
				// restarting.
				if(groundData.plantTime <= 0)
				{
					return;
				}
				// Offline seconds count against the remaining time: with 100 left, 30 offline
				// leaves 70 and restarts the countdown, while 120 ripens the plant at once.
				if (offlineTimer >= groundData.plantTime) {
					FlowerRipe ();
                }else {
					groundData.plantTime -= offlineTimer;
                    
					StopCoroutine ("StartPlant");
                    StartCoroutine ("StartPlant");
				}
			}
		}
	}

	//检查土地是否解锁
	public void CheckLock()
	{
		if (groundData.isOpen) {
			UnLock ();
			ChangeGroundSp ();
			if (groundData.isHave) {
				InitFlower ();
			} else {
				HideAllFlower ();
			}
		} else {
			Lock ();
		}
	}

	//锁定
	private void Lock()
	{
		lockImage.gameObject.SetActive (true);
		HideAllFlower ();
	}

	//解锁
	public void UnLock()
	{
		lockImage.gameObject.SetActive (false);
	}

	//点击后种植
	private void Click()
	{
		Singleton<GroundManager>.Instance.SetGround (this);
	}

	//种植花朵
	public void PlantFlower(FlowerData flower)
	{
		groundData.isHave = true;
		groundData.plantTime = flower.spawnTime;
		groundData.flowerData = flower;
		InitFlower ();
	}

	//初始化土地
	private void InitFlower()
	{
		HideAllFlower ();
		// CheckAni sets aniIndex and current, which the lines below and FlowerRipe depend on.
		CheckAni ();
		flowerImage [0].sprite = GameTool.Instance.GetFlowerSpawn (groundData.flowerData).GetSp1();
		flowerImage [0].SetNativeSize ();
		flowerImage [1].sprite = GameTool.Instance.GetFlowerSpawn (groundData.flowerData).GetSp2();
		flowerImage [1].SetNativeSize ();
		// aniIndex is 1-based and comes from CheckAni, which must run first.
		if (aniIndex <= AllFlower.Length) {
			// Flower id 1017 disables its image at aniIndex and shows gan instead; any other id
			// hides gan and re-enables the image.
			if (groundData.flowerData.id == 1017 && !gan.activeSelf) {
				flowerImage [aniIndex - 1].enabled = false;
				gan.SetActive (true);
			}else if (groundData.flowerData.id != 1017) {
				if (gan.activeSelf)
					gan.SetActive (false);
				if (!flowerImage [aniIndex - 1].enabled)
					flowerImage [aniIndex - 1].enabled = true;
			}
			flowerImage [aniIndex - 1].sprite = GameTool.Instance.GetFlowerSpawn (groundData.flowerData).GetAlternativeSp3 ();
		}
		AllFlower [0].SetActive (true);
		// Stopping first keeps a replant from running two countdowns at once.
		StopCoroutine ("StartPlant");
		StartCoroutine ("StartPlant");
	}

	//得到土地数据
	public GroundData GetGroundData()
	{
		return groundData;
	}

	//启动协程
	IEnumerator StartPlant()
	{
		int timer = groundData.plantTime;
		while (timer > 0) {
			// One unit of plantTime passes every 1/SpawnScale seconds, so a SpawnScale of 2 makes
			// each unit half a second.
			yield return new WaitForSeconds (1f/GameConfig.SpawnScale);
			timer -- ;
			groundData.plantTime = timer;
			// The stage swap happens once, when the time left drops below half of spawnTime in
			// integer division: with spawnTime 10, it swaps at 4 left.
			if (timer < groundData.flowerData.spawnTime/2 && !groundData.isRipe && !AllFlower [1].activeSelf) {
				AllFlower [1].SetActive (true);
				AllFlower [0].SetActive (false);
			}
		}
		timer = 0;
		FlowerRipe ();
	}

	//花朵成熟
	private void FlowerRipe()
	{
		AllFlower [0].SetActive (false);
		AllFlower [1].SetActive (false);
		current.SetActive (true);
		groundData.plantTime = 0;
		groundData.isRipe = true;
		groundPanel.groundFlower.ChangeHarvest ();
	}

	//移除种植物
	public  void RemovePlant()
	{
		groundData.isHave = false;
		groundData.isRipe = false;
		HideAllFlower ();
		// current is cleared, so InitFlower has to run again before this plot can ripen.
		current = null;
		StopCoroutine ("StartPlant");

	}

	//触屏
	public void OnPointerClick(PointerEventData eventData)
	{
		Click ();
	}

	//改变土地显示
	public void ChangeGroundSp()
	{
			if (groundData.groundType == GroundType.土地) {
			this.GetComponent<Image> ().sprite = land;
			} else {
			this.GetComponent<Image> ().sprite = water;
			}
	}

	//改变土地类型
	public void ChangeGround()
	{
		if (groundData.groundType == GroundType.土地) {
			groundData.groundType = GroundType.水田;
			this.GetComponent<Image> ().sprite = water;
		} else {
			groundData.groundType = GroundType.土地;
			this.GetComponent<Image> ().sprite = land;
		}
		// Switching type removes any plant, ripe or not.
		if (groundData.isHave) {
			RemovePlant ();
		}
	}

	//关闭所有的花朵动画
	private void HideAllFlower()
	{
		for (int i = 0; i < AllFlower.Length; ++i) {
			if (AllFlower[i].activeSelf) {
				AllFlower [i].SetActive (false);
			}
		}
	}

	private void CheckAni()
	{
		for (int i = 0; i < AllFlower.Length; ++i) {
			// Matches by name substring against the spawn entry's aniName; aniIndex is stored
			// 1-based, so a match on the first object gives 1.
			if (AllFlower[i].name.Contains (GameTool.Instance.GetFlowerSpawn (groundData.flowerData).aniName)) {
				aniIndex = i + 1;
				current = AllFlower [i];
				break;
			}
		}
	}
}
