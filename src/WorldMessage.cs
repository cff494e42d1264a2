/*
 * Shows two scrolling ticker bands, one for system messages and one for player messages, plus
 * floating barrage lines. Each band keeps a first-in, first-out queue, and adding a message starts
 * a coroutine only when that band is idle. The coroutine shows the oldest text, scrolls it left,
 * waits, hides the band and starts again while text remains. Barrage lines wait in their own queue
 * and are released one per second into pooled danmakuObject labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldMessage : MonoBehaviour {

	public GameObject SystemHolder;
	public GameObject PlayerHolder;
	public UILabel SystemTitleLabel;
	public UILabel PlayerTitleLabel;
	public string testString = "";
	public bool testStringInput = false;
	public string PlayerText="";

	private List<string> SystemTextArray;
	private List<string> PlayerTextArray;
	public List<string> ScreenBarrageArray;
	public Transform danmakuPrefab;
	public Transform danmakuPanel;

	private int systemRollDuration = 15;
	private int playerRollDuration = 7;
	private int playerSpeed = 270;
	private int playerMessageMaxCount = 50;
	public bool SystemIsRoll;
	public bool PlayerIsRoll;
	private int RollWidth;
	private int PlayerRollWidth;
	private float nowPlayerMessageDuration;
	// Use this for initialization
	void Start () {

		SystemTextArray=new List<string>();
		PlayerTextArray=new List<string>();
		ScreenBarrageArray = new List<string>();
		SystemHolder.SetActive(false);
		PlayerHolder.SetActive(false);
		// The invoke starts at time 0 and repeats every second, so at most one barrage line
		// appears per second.
		InvokeRepeating("checkScreenBarrage",0,1f);
	}

	public void SystemMessage(string text){
		SystemTextArray.Add(text);
		onSystemRoll();
	}

	private void onSystemRoll(){
		// SystemIsRoll stops a second coroutine from starting while a message is still scrolling.
		if(!SystemIsRoll&&SystemTextArray.Count>0)
			StartCoroutine(startSystemRoll());
	}
	IEnumerator startSystemRoll(){
		SystemIsRoll = true;
		RollSystemMessage();
		yield return new WaitForSeconds(systemRollDuration);
		SystemIsRoll = false;
		SystemHolder.SetActive(false);
		onSystemRoll();
	}
	private void RollSystemMessage(){
		SystemHolder.SetActive(true);
		SystemTitleLabel.text = SystemTextArray[0];
		SystemTitleLabel.width = 0;
		SystemTextArray.RemoveAt(0);
		SystemTitleLabel.MakePixelPerfect();
		// The label travels from x 650 to minus (width + 660) over 15 seconds, so a label 300 wide
		// ends at x -960.
		RollWidth = SystemTitleLabel.width + 660;
		SystemTitleLabel.transform.localPosition=new Vector3(650,0,0);
		TweenPosition.Begin(SystemTitleLabel.gameObject, systemRollDuration, new Vector3(-RollWidth, 0, 0) );
	}

	IEnumerator startPlayerRoll(){
		PlayerIsRoll = true;
		RollPlayerMessage();
		yield return new WaitForSeconds(nowPlayerMessageDuration);
		PlayerIsRoll = false;
		PlayerHolder.SetActive(false);
		onPlayerRoll();
	}

	private void RollPlayerMessage(){
		PlayerHolder.SetActive(true);
		PlayerTitleLabel.text = PlayerTextArray[0];
		PlayerTitleLabel.width = 0;
		PlayerTextArray.RemoveAt(0);
		PlayerTitleLabel.MakePixelPerfect();
		// A label 508 wide or less uses the fixed 7-second playerRollDuration instead of the
		// speed-based time.
		PlayerRollWidth = PlayerTitleLabel.width + 460;
		// Computed from the new text's width: the label travels PlayerRollWidth + 460 at
		// playerSpeed. The integer division truncates: a width of 600 gives (1060 + 460) / 270 = 5
		// seconds.
		nowPlayerMessageDuration = PlayerTitleLabel.width>508?(PlayerRollWidth+460)/playerSpeed:playerRollDuration;
		PlayerTitleLabel.transform.localPosition=new Vector3(460,0,0);
		TweenPosition.Begin(PlayerTitleLabel.gameObject, nowPlayerMessageDuration, new Vector3(-PlayerRollWidth, 0, 0) );
	}

	public void PlayerMessage(string text){
		// Once more than 50 messages are waiting, the oldest is dropped before the new one is
		// added, so the queue settles at 51 entries.
		if (PlayerTextArray.Count > playerMessageMaxCount) {
			PlayerTextArray.RemoveAt(0);
		}
		PlayerTextArray.Add(text);
		onPlayerRoll();
	}

	private void onPlayerRoll(){
		if(!PlayerIsRoll&&PlayerTextArray.Count>0)
			StartCoroutine(startPlayerRoll());
	}

	// Update is called once per frame
	void Update () {
	
		// Setting testStringInput in the inspector queues testString and PlayerText once, then
		// clears the flag.
		if(testStringInput){
			SystemMessage(testString);
			PlayerMessage(PlayerText);
			testStringInput = false;
		}
	}

	public void addGetInfo(string userName,int type,IdWithCount item,string desc){
		// Only type 1 produces a barrage line, which puts colour tags around the user name and
		// around the item name looked up by item.id. Other types are ignored.
		switch(type){
		case 1:
			ScreenBarrageArray.Add("恭喜[00fcff]"+userName+"[-]获得[ff0000]"+GameCenter.GD.GetItemInfo(item.id).name+"[-]");
			break;
		}
	}

	private void checkScreenBarrage(){
		if(ScreenBarrageArray.Count>0){
			dealScreenBarrage(ScreenBarrageArray[0]);
			ScreenBarrageArray.RemoveAt(0);
		}
	}

	private void dealScreenBarrage(string content){
		danmakuObject danmaku = GameCenter.GetFromtoPool(SystemPoolType.UIPool,danmakuPrefab).GetComponent<danmakuObject>();
		danmaku.transform.parent = danmakuPanel;
		danmaku.init(content);
	}
}
