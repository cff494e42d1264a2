/*
 * Shows two tournament panels. Awake resolves fInfo from sign-up entry 1 and gInfo from sign-up
 * entry 5, then fills the time labels and rule text; the Open methods later pass the same time
 * data to the panels. The grand panel's content needs a round trip: RequestForPVPGrandInfo asks
 * GameCenter, and ResultForPVPGrandInfo opens the panel if needed and then applies the reply. Each
 * Open method has a WithoutEffect twin that skips the iTween scale-in.
 */
using UnityEngine;
using DG.Tweening;

public class WindowPVP : MonoBehaviour {

	public GameObject selectHolder;
	public UIPVPFast pvpfast;								// 初级大奖赛界面
	public UIPVPGrand pvpgrand;								// 中级大奖赛界面

	public UILabel[] pvpFastTimeLabels;						// 初级大奖赛时间显示
	public UILabel pvpGrandTimeLabel;						// 中级大奖赛时间显示

	public UILabel ruleFastLabel;							// 初级大奖赛规则显示
	public UILabel ruleGrandLabel;							// 中级大奖赛规则显示


	private PvpGameInfo fInfo;								// 初级大奖赛信息
	private PvpGameInfo gInfo;								// 中级大奖赛信息


	void Awake() {

		fInfo = GameCenter.GD.GetPvpGameInfo(GameCenter.GD.GetPvpSignUpInfo(1).gameInfoId); //PVP Fast(Novice)
		gInfo = GameCenter.GD.GetPvpGameInfo(GameCenter.GD.GetPvpSignUpInfo(5).gameInfoId); //PVP Grand(Middle)

		// Indexes fInfo.time by label position, so fInfo.time must hold at least as many entries
		// as pvpFastTimeLabels.
		for (int i = 0; i < pvpFastTimeLabels.Length; i ++)
			pvpFastTimeLabels[i].text = fInfo.time[i];

		// Rule text marks line breaks as "@n"; for example, "A@nB" is shown on two lines.
		ruleFastLabel.text = fInfo.rule.Replace("@n", "\n");

		pvpGrandTimeLabel.text = gInfo.time[0];

		ruleGrandLabel.text = gInfo.rule.Replace("@n", "\n");

	}


	void Start () {

	}

	void Update () {
	}


	/// <summary>
	/// 开启初级大奖赛
	/// </summary>
	public void OpenPVPFast() {

		pvpfast.gameObject.SetActive(true);
		// The panel scales up from a tenth of its size over 0.3 s with an overshooting ease.
		iTween.ScaleFrom(pvpfast.gameObject,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));

		pvpfast.SetPVPOpenTime(fInfo.time);	//PVP Fast(Novice)
		pvpfast.SetPVPFastInfo();
	}

	/// <summary>
	/// 无动效开启初级大奖赛
	/// </summary>
	public void OpenPVPFastWithoutEffect() {

		pvpfast.gameObject.SetActive(true);

		pvpfast.SetPVPOpenTime(fInfo.time);	//PVP Fast(Novice)
		pvpfast.SetPVPFastInfo();
	}

	/// <summary>
	/// 关闭初级大奖赛
	/// </summary>
	public void ClosePVPFast() {

		pvpfast.gameObject.SetActive(false);
	}


	/// <summary>
	/// 请求中级大奖赛的信息
	/// </summary>
	public void RequestForPVPGrandInfo() {
		
		GameCenter.GetPvpGrandInfo();

	}

	/// <summary>
	/// 收到中级大奖赛信息的返回
	/// </summary>
	public void ResultForPVPGrandInfo(PvpGrandQueryInfo info) {
		
		// Opening only when the panel is hidden keeps later replies from replaying the scale-in
		// while it is already shown.
		if (!pvpgrand.gameObject.activeSelf)
			OpenPVPGrand();

		pvpgrand.UpdatePVPGrandInfo(info);

	}

	/// <summary>
	/// 开启中级大奖赛
	/// </summary>
	public void OpenPVPGrand() {

		pvpgrand.gameObject.SetActive(true);
		iTween.ScaleFrom(pvpgrand.gameObject,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
		pvpgrand.SetPVPOpenTime(gInfo.time[0]);

	}

	/// <summary>
	/// 无动效打开中级大奖赛
	/// </summary>
	public void OpenPVPGrandWithoutEffect() {

		pvpgrand.gameObject.SetActive(true);
		pvpgrand.SetPVPOpenTime(gInfo.time[0]);
	}

	/// <summary>
	/// 关闭中级大奖赛
	/// </summary>
	public void ClosePVPGrand() {

		pvpgrand.gameObject.SetActive(false);
	}
}
