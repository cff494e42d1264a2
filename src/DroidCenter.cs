/*
 * Spawns and watches a crowd of simulated clients. An OnGUI form collects one head count for each
 * row of droidCount. The start button stores those counts, sets addDroid and switches the GUI to a
 * report. Update then expands every row into queued shoot intervals and instantiates one
 * configured prefab per frame from that queue. Every five seconds countMoney walks droidList and
 * totals coin and torpedo counts of in-game clients, overall and per interval, and OnGUI displays
 * the most recent totals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class DroidCenter : MonoBehaviour {
	public GameObject droidPrefab;
	public DroidServer serverSetting;
	public DroidSetting droidInitSetting;

	/// <summary>
	/// Each element's x is the shoot interval in seconds given to its clients and y is how many to
	/// spawn; y is overwritten from the form while x keeps its inspector value. The form writes
	/// indices 0 to 3, so the array needs at least four elements.
	/// </summary>
	public Vector2[] droidCount;
	/// <summary>
	/// Queue of pending spawns, one entry per client holding its shoot interval; Update takes one
	/// entry from the front each frame.
	/// </summary>
	private List<float> droidDurationList;
	/// <summary>
	/// One-shot trigger: the next Update expands every row of droidCount into the queue and clears
	/// it, so setting it again queues another full batch.
	/// </summary>
	public bool addDroid;
	public List<DroidControl> droidList;
	/// <summary>
	/// Per-client text rebuilt by countMoney and shown only while showAllUser is true.
	/// </summary>
	private string allUserString;
	/// <summary>
	/// False shows the input form, true shows the report; only the start button sets it.
	/// </summary>
	private bool isInited;
	/// <summary>
	/// Holds the raw text of the four fields between OnGUI calls, because each GUILayout.TextField
	/// call only returns the edited string.
	/// </summary>
	private string[] inputCount;

	/// <summary>
	/// Per-group summary: x is the number of in-game clients, y is their summed coin, z is average
	/// coin divided by 100000, shown as a percent, and w is the weighted torpedo score per client.
	/// </summary>
	private Vector4 allUserData;
	private Vector4 twoUserData;
	private Vector4 oneUserData;
	private Vector4 halfUserData;
	private Vector4 quarterUserData;

	/// <summary>
	/// Summed torpedoCount vectors of a group; countMoney weights x, y and z by 40, 20 and 10 to
	/// get the group's w.
	/// </summary>
	private Vector4 torpedoAll;
	private Vector4 torpedoOne;
	private Vector4 torpedoTwo;
	private Vector4 torpedoHalf;
	private Vector4 torpedoQuarter;

	/// <summary>
	/// Set by the start button; passedSecond measures from it but is refreshed only every five
	/// seconds by countMoney.
	/// </summary>
	private DateTime startTime;
	private long passedSecond;
	private bool showAllUser;
	/// <summary>
	/// Number of client entries per line of allUserString; it must be positive, since zero makes
	/// the modulo in countMoney throw.
	/// </summary>
	public int userPreLine = 10;

	private string fishDurationSetting = "{\"list\":[{\"id\":\"F001|S103\",\"count\":9293},{\"id\":\"F001|S301\",\"count\":8816},{\"id\":\"F001|S507\",\"count\":8713},{\"id\":\"F001|S705\",\"count\":8882},{\"id\":\"F001|S307\",\"count\":8380},{\"id\":\"F001|S105\",\"count\":10087},{\"id\":\"F001|S703\",\"count\":9553},{\"id\":\"F001|S501\",\"count\":9629},{\"id\":\"F001|SM684\",\"count\":11343},{\"id\":\"F001|SM648\",\"count\":11859},{\"id\":\"F001|SM284\",\"count\":12897},{\"id\":\"F001|SM248\",\"count\":12430},{\"id\":\"F002|S103\",\"count\":9635},{\"id\":\"F002|S301\",\"count\":9132},{\"id\":\"F002|S507\",\"count\":9025},{\"id\":\"F002|S705\",\"count\":9200},{\"id\":\"F002|S307\",\"count\":8679},{\"id\":\"F002|S105\",\"count\":10475},{\"id\":\"F002|S703\",\"count\":9898},{\"id\":\"F002|S501\",\"count\":9999},{\"id\":\"F002|SM684\",\"count\":11756},{\"id\":\"F002|SM648\",\"count\":12292},{\"id\":\"F002|SM284\",\"count\":13370},{\"id\":\"F002|SM248\",\"count\":12881},{\"id\":\"F003|S103\",\"count\":10004},{\"id\":\"F003|S301\",\"count\":9474},{\"id\":\"F003|S507\",\"count\":9362},{\"id\":\"F003|S705\",\"count\":9544},{\"id\":\"F003|S307\",\"count\":9002},{\"id\":\"F003|S105\",\"count\":10894},{\"id\":\"F003|S703\",\"count\":10269},{\"id\":\"F003|S501\",\"count\":10399},{\"id\":\"F003|SM684\",\"count\":12203},{\"id\":\"F003|SM648\",\"count\":12760},{\"id\":\"F003|SM284\",\"count\":13881},{\"id\":\"F003|SM248\",\"count\":13368},{\"id\":\"F004|S103\",\"count\":10404},{\"id\":\"F004|S301\",\"count\":9843},{\"id\":\"F004|S507\",\"count\":9728},{\"id\":\"F004|S705\",\"count\":9917},{\"id\":\"F004|S307\",\"count\":9352},{\"id\":\"F004|S105\",\"count\":11348},{\"id\":\"F004|S703\",\"count\":10672},{\"id\":\"F004|S501\",\"count\":10833},{\"id\":\"F004|SM684\",\"count\":12686},{\"id\":\"F004|SM648\",\"count\":13267},{\"id\":\"F004|SM284\",\"count\":14434},{\"id\":\"F004|SM248\",\"count\":13896},{\"id\":\"F005|S103\",\"count\":10839},{\"id\":\"F005|S301\",\"count\":10250},{\"id\":\"F005|S507\",\"count\":10124},{\"id\":\"F005|S705\",\"count\":10322},{\"id\":\"F005|S307\",\"count\":9733},{\"id\":\"F005|S105\",\"count\":11841},{\"id\":\"F005|S703\",\"count\":11110},{\"id\":\"F005|S501\",\"count\":11304},{\"id\":\"F005|SM684\",\"count\":13212},{\"id\":\"F005|SM648\",\"count\":13818},{\"id\":\"F005|SM284\",\"count\":15035},{\"id\":\"F005|SM248\",\"count\":14470},{\"id\":\"F006|S103\",\"count\":11314},{\"id\":\"F006|S301\",\"count\":10693},{\"id\":\"F006|S507\",\"count\":10557},{\"id\":\"F006|S705\",\"count\":10764},{\"id\":\"F006|S307\",\"count\":10148},{\"id\":\"F006|S105\",\"count\":12379},{\"id\":\"F006|S703\",\"count\":11588},{\"id\":\"F006|S501\",\"count\":11817},{\"id\":\"F006|SM684\",\"count\":13785},{\"id\":\"F006|SM648\",\"count\":14418},{\"id\":\"F006|SM284\",\"count\":15692},{\"id\":\"F006|SM248\",\"count\":15096},{\"id\":\"F007|M147\",\"count\":17816},{\"id\":\"F007|M741\",\"count\":15703},{\"id\":\"F007|M583\",\"count\":15382},{\"id\":\"F007|M385\",\"count\":17668},{\"id\":\"F007|M824\",\"count\":10522},{\"id\":\"F007|M428\",\"count\":8970},{\"id\":\"F007|M864\",\"count\":11575},{\"id\":\"F007|M468\",\"count\":9269},{\"id\":\"F007|SM684\",\"count\":14413},{\"id\":\"F007|SM648\",\"count\":15076},{\"id\":\"F007|SM284\",\"count\":16410},{\"id\":\"F007|SM248\",\"count\":15781},{\"id\":\"F008|M147\",\"count\":18707},{\"id\":\"F008|M741\",\"count\":16488},{\"id\":\"F008|M583\",\"count\":16151},{\"id\":\"F008|M385\",\"count\":18551},{\"id\":\"F008|M824\",\"count\":11048},{\"id\":\"F008|M428\",\"count\":9419},{\"id\":\"F008|M864\",\"count\":12154},{\"id\":\"F008|M468\",\"count\":9733},{\"id\":\"F008|SM684\",\"count\":15103},{\"id\":\"F008|SM648\",\"count\":15800},{\"id\":\"F008|SM284\",\"count\":17201},{\"id\":\"F008|SM248\",\"count\":16535},{\"id\":\"F009|M147\",\"count\":20785},{\"id\":\"F009|M741\",\"count\":18320},{\"id\":\"F009|M583\",\"count\":17945},{\"id\":\"F009|M385\",\"count\":20613},{\"id\":\"F009|M824\",\"count\":12276},{\"id\":\"F009|M428\",\"count\":10465},{\"id\":\"F009|M864\",\"count\":13504},{\"id\":\"F009|M468\",\"count\":10814},{\"id\":\"F009|SM684\",\"count\":16715},{\"id\":\"F009|SM648\",\"count\":17489},{\"id\":\"F009|SM284\",\"count\":19045},{\"id\":\"F009|SM248\",\"count\":18295},{\"id\":\"F010|M147\",\"count\":23384},{\"id\":\"F010|M741\",\"count\":20610},{\"id\":\"F010|M583\",\"count\":20188},{\"id\":\"F010|M385\",\"count\":23189},{\"id\":\"F010|M824\",\"count\":13810},{\"id\":\"F010|M428\",\"count\":11774},{\"id\":\"F010|M864\",\"count\":15192},{\"id\":\"F010|M468\",\"count\":12166},{\"id\":\"F010|SM684\",\"count\":18729},{\"id\":\"F010|SM648\",\"count\":19601},{\"id\":\"F010|SM284\",\"count\":21351},{\"id\":\"F010|SM248\",\"count\":20494},{\"id\":\"F011|M147\",\"count\":26724},{\"id\":\"F011|M741\",\"count\":23554},{\"id\":\"F011|M583\",\"count\":23073},{\"id\":\"F011|M385\",\"count\":26502},{\"id\":\"F011|M824\",\"count\":15783},{\"id\":\"F011|M428\",\"count\":13456},{\"id\":\"F011|M864\",\"count\":17362},{\"id\":\"F011|M468\",\"count\":13904},{\"id\":\"F011|SM684\",\"count\":21319},{\"id\":\"F011|SM648\",\"count\":22315},{\"id\":\"F011|SM284\",\"count\":24316},{\"id\":\"F011|SM248\",\"count\":23322},{\"id\":\"F012|M147\",\"count\":31178},{\"id\":\"F012|M741\",\"count\":27480},{\"id\":\"F012|M583\",\"count\":26918},{\"id\":\"F012|M385\",\"count\":30919},{\"id\":\"F012|M824\",\"count\":18414},{\"id\":\"F012|M428\",\"count\":15698},{\"id\":\"F012|M864\",\"count\":20256},{\"id\":\"F012|M468\",\"count\":16222},{\"id\":\"F012|SM684\",\"count\":24773},{\"id\":\"F012|SM648\",\"count\":25934},{\"id\":\"F012|SM284\",\"count\":28268},{\"id\":\"F012|SM248\",\"count\":27093},{\"id\":\"F013|L804\",\"count\":25024},{\"id\":\"F013|L408\",\"count\":24097},{\"id\":\"F013|L105\",\"count\":29457},{\"id\":\"F013|L307\",\"count\":28096},{\"id\":\"F013|L501\",\"count\":31427},{\"id\":\"F013|L703\",\"count\":29375},{\"id\":\"F014|L804\",\"count\":35748},{\"id\":\"F014|L408\",\"count\":34424},{\"id\":\"F014|L105\",\"count\":42082},{\"id\":\"F014|L307\",\"count\":40138},{\"id\":\"F014|L501\",\"count\":44896},{\"id\":\"F014|L703\",\"count\":41965},{\"id\":\"F015|L804\",\"count\":27804},{\"id\":\"F015|L408\",\"count\":26774},{\"id\":\"F015|L105\",\"count\":32730},{\"id\":\"F015|L307\",\"count\":31218},{\"id\":\"F015|L501\",\"count\":34919},{\"id\":\"F015|L703\",\"count\":32639},{\"id\":\"F016|L804\",\"count\":41706},{\"id\":\"F016|L408\",\"count\":40162},{\"id\":\"F016|L105\",\"count\":49095},{\"id\":\"F016|L307\",\"count\":46827},{\"id\":\"F016|L501\",\"count\":52378},{\"id\":\"F016|L703\",\"count\":48959},{\"id\":\"F017|L804\",\"count\":31280},{\"id\":\"F017|L408\",\"count\":30121},{\"id\":\"F017|L105\",\"count\":36821},{\"id\":\"F017|L307\",\"count\":35120},{\"id\":\"F017|L501\",\"count\":39284},{\"id\":\"F017|L703\",\"count\":36719},{\"id\":\"F018|L804Li\",\"count\":52975},{\"id\":\"F018|L408Li\",\"count\":52061}]}";

	/// <summary>
	/// droidList is created here, replacing any list assigned in the inspector, before countMoney
	/// starts running immediately and then every five seconds.
	/// </summary>
	void Start () {
		droidList = new List<DroidControl>();
		InvokeRepeating ("countMoney", 0, 5f);
		droidDurationList = new List<float>();
		inputCount = new string[]{ "0", "0", "0", "0" };
	}

	/// <summary>
	/// Every total is reset on each call, so the report shows current holdings, not amounts added
	/// up across calls.
	/// </summary>
	void countMoney ()
	{
		passedSecond = (long)DateTime.Now.Subtract (startTime).TotalSeconds;

		allUserData = Vector4.zero;
		twoUserData = Vector4.zero;
		oneUserData = Vector4.zero;
		halfUserData = Vector4.zero;
		quarterUserData = Vector4.zero;

		torpedoAll = Vector4.zero;
		torpedoOne = Vector4.zero;
		torpedoTwo = Vector4.zero;
		torpedoHalf = Vector4.zero;
		torpedoQuarter = Vector4.zero;

		if (droidList != null && droidList.Count > 0) {
			System.Text.StringBuilder allSB = new System.Text.StringBuilder ();
			int lineDroid = 1;
			foreach (var droid in droidList) {
				// Clients still logging in, connecting or entering a scene are left out of every
				// total.
				if (droid.myState == DroidStatus.InGame) {
					allUserData.y += droid.myUserInfo.coin;
					allUserData.x += 1;
					torpedoAll += droid.myUserInfo.torpedoCount;
					// The interval is compared exactly with 2, 1, 0.5 and 0.25, which floats hold
					// exactly; a client with any other interval counts only in the overall group.
					if (droid.shootDuration == 1) {
						oneUserData.x += 1;
						oneUserData.y += droid.myUserInfo.coin;
						torpedoOne += droid.myUserInfo.torpedoCount;
					} else if (droid.shootDuration == 2) {
						twoUserData.x += 1;
						twoUserData.y += droid.myUserInfo.coin;
						torpedoTwo += droid.myUserInfo.torpedoCount;
					} else if (droid.shootDuration == 0.5) {
						halfUserData.x += 1;
						halfUserData.y += droid.myUserInfo.coin;
						torpedoHalf += droid.myUserInfo.torpedoCount;
					} else if (droid.shootDuration == 0.25) {
						quarterUserData.x += 1;
						quarterUserData.y += droid.myUserInfo.coin;
						torpedoQuarter += droid.myUserInfo.torpedoCount;
					}

					// A client with interval 0.5, coin 250000 and torpedoCount (1,0,3) is written
					// as "(0.5)=[2.50%,1,0,3]  ".
					allSB.Append("(").Append(droid.shootDuration).Append(")=[").Append((droid.myUserInfo.coin / 100000f).ToString("F2"))
						.Append("%,").Append(droid.myUserInfo.torpedoCount.x)
						.Append(",").Append(droid.myUserInfo.torpedoCount.y)
						.Append(",").Append(droid.myUserInfo.torpedoCount.z)
						.Append("]  ");

					// lineDroid starts at 1, so with userPreLine 10 a line break follows the 10th,
					// 20th and later entries.
					if (lineDroid % userPreLine == 0) {
						allSB.Append ("\n");
					}
					lineDroid += 1;
				}
			}
			// While droidList is empty the previous text is kept.
			allUserString = allSB.ToString ();
		}

		// For example, two clients with 100000 and 300000 coin give 400000 / 2 / 100000 = 2, shown
		// as "2.00%"; a group with no clients shows 100.
		allUserData.z = allUserData.x == 0 ? 100 : allUserData.y / allUserData.x / 100000;
		twoUserData.z = twoUserData.x == 0 ? 100 : twoUserData.y / twoUserData.x / 100000;
		oneUserData.z = oneUserData.x == 0 ? 100 : oneUserData.y / oneUserData.x / 100000;
		halfUserData.z = halfUserData.x == 0 ? 100 : halfUserData.y / halfUserData.x / 100000;
		quarterUserData.z = quarterUserData.x == 0 ? 100 : quarterUserData.y / quarterUserData.x / 100000;

		// For example, two clients whose summed torpedo counts are (1,2,3) give (40 + 40 + 30) / 2
		// = 55; a group with no clients shows 0.
		allUserData.w = allUserData.x == 0 ? 0 : (torpedoAll.x * 40 + torpedoAll.y * 20 + torpedoAll.z * 10) / allUserData.x;
		twoUserData.w = twoUserData.x == 0 ? 0 : (torpedoTwo.x * 40 + torpedoTwo.y * 20 + torpedoTwo.z * 10) / twoUserData.x;
		oneUserData.w = oneUserData.x == 0 ? 0 : (torpedoOne.x * 40 + torpedoOne.y * 20 + torpedoOne.z * 10) / oneUserData.x;
		halfUserData.w = halfUserData.x == 0 ? 0 : (torpedoHalf.x * 40 + torpedoHalf.y * 20 + torpedoHalf.z * 10) / halfUserData.x;
		quarterUserData.w = quarterUserData.x == 0 ? 0 : (torpedoQuarter.x * 40 + torpedoQuarter.y * 20 + torpedoQuarter.z * 10) / quarterUserData.x;
	}

	void OnGUI()
	{
		if (!isInited) {
			GUILayout.BeginHorizontal ();
			GUILayout.Label ("2秒用户：");
			inputCount [0] = GUILayout.TextField (inputCount [0]);
			GUILayout.EndHorizontal ();

			GUILayout.BeginHorizontal ();
			GUILayout.Label ("1秒用户：");
			inputCount [1] = GUILayout.TextField (inputCount [1]);
			GUILayout.EndHorizontal ();

			GUILayout.BeginHorizontal ();
			GUILayout.Label ("0.5秒用户：");
			inputCount [2] = GUILayout.TextField (inputCount [2]);
			GUILayout.EndHorizontal ();

			GUILayout.BeginHorizontal ();
			GUILayout.Label ("0.25秒用户：");
			inputCount [3] = GUILayout.TextField (inputCount [3]);
			GUILayout.EndHorizontal ();

			// Each field fills the y of the droidCount row with the same index.
			if (GUILayout.Button ("开始创建")) {
				// float.Parse throws on empty or non-numeric input, and the exception stops this
				// handler before isInited is set, so the form stays up for correction.
				droidCount [0].y = float.Parse (inputCount [0]);
				droidCount [1].y = float.Parse (inputCount [1]);
				droidCount [2].y = float.Parse (inputCount [2]);
				droidCount [3].y = float.Parse (inputCount [3]);
				// The clock starts at the button press, so the reported run time excludes time
				// spent filling the form.
				startTime = DateTime.Now;
				isInited = true;
				addDroid = true;
			}
		} else {
			// All figures below come from the last countMoney call and can be up to five seconds
			// old.
			GUILayout.Label ("运行时间：" + passedSecond + "秒");
			GUILayout.Label ("所有用户：" + allUserData.y + "  === " + allUserData.x + " === " + allUserData.z.ToString ("F2") + "%"
				+ "======鱼雷： 核子:" + torpedoAll.x + "   白金:" + torpedoAll.y + "   黄金:" + torpedoAll.z
				+ "  ^^" + allUserData.w.ToString ("F2") + "%");
			GUILayout.Label ("2秒用户：" + twoUserData.y + "  === " + twoUserData.x + " === " + twoUserData.z.ToString ("F2") + "%"
				+ "======鱼雷： 核子:" + torpedoTwo.x+ "   白金:" + torpedoTwo.y + "   黄金:" + torpedoTwo.z
				+ "  ^^" + twoUserData.w.ToString ("F2") + "%");
			GUILayout.Label ("1秒用户：" + oneUserData.y + "  === " + oneUserData.x + " === " + oneUserData.z.ToString ("F2") + "%"
				+ "======鱼雷： 核子:" + torpedoOne.x + "   白金:" + torpedoOne.y + "   黄金:" + torpedoOne.z
				+ "  ^^" + oneUserData.w.ToString ("F2") + "%");
			GUILayout.Label ("半秒用户：" + halfUserData.y + "  === " + halfUserData.x + " === " + halfUserData.z.ToString ("F2") + "%"
				+ "======鱼雷： 核子:" + torpedoHalf.x + "   白金:" + torpedoHalf.y + "   黄金:" + torpedoHalf.z
				+ "  ^^" + halfUserData.w.ToString ("F2") + "%");
			GUILayout.Label ("正常用户：" + quarterUserData.y + "  === " + quarterUserData.x + " === " + quarterUserData.z.ToString ("F2") + "%"
				+ "======鱼雷： 核子:" + torpedoQuarter.x + "   白金:" + torpedoQuarter.y + "   黄金:" + torpedoQuarter.z
				+ "  ^^" + quarterUserData.w.ToString ("F2") + "%");

			// The button flips the flag; the change shows up in the next OnGUI call.
			if (showAllUser) {
				if (GUILayout.Button ("关闭显示用户")) {
					showAllUser = false;
				}

				GUILayout.Label (allUserString);
			} else {
				if (GUILayout.Button ("显示用户数据")) {
					showAllUser = true;
				}
			}

		}

	}

	/// <summary>
	/// At most one client is created per frame, so a batch of N clients takes N frames to appear.
	/// </summary>
	void Update () {
		if (droidDurationList.Count > 0) {
			var duration = droidDurationList [0];
			droidDurationList.RemoveAt (0);

			// The new DroidControl's Awake runs inside Instantiate, but its Start, where its state
			// machine first runs, comes later, so the Startup state sees the fields assigned
			// below.
			var droidGo = Instantiate (droidPrefab);
			var droid = droidGo.GetComponent<DroidControl> ();
			droid.loginServerAdd = serverSetting.loginServer;
			droid.loginPlatType = serverSetting.loginPlatType;
			droid.joinShipType = droidInitSetting.joinShipType;
			droid.isUsingFixedUUID = droidInitSetting.isFixedUUID;
			// Without a fixed ID the client's own Startup state generates a random GUID.
			if (droidInitSetting.isFixedUUID) {
				droid.myUUID = droidInitSetting.fixedUUID;
			}
			droid.useGunValue = droidInitSetting.useGunValue;
			droid.shootDuration = duration;

			droidList.Add (droid);
		}

		// Expansion runs after the dequeue step, so the first client of a batch is created on the
		// following frame.
		if (addDroid) {
			addDroid = false;
			// Rows are queued in array order, so all clients of one row spawn before any of the
			// next row.
			foreach (var droidSetting in droidCount) {
				// The cast truncates: a count of 2.7 yields two clients, and zero or a negative
				// count yields none.
				var totalCount = (int)droidSetting.y;
				for (int i = 0; i < totalCount; i++) {
					droidDurationList.Add (droidSetting.x);
				}
			}
		}
	}

}
