/*
 * Shows weapon upgrade tiers. UpdateUpgradeItems marks each UIUpgradeItem using the list and
 * achieved rank that GameCenter.GD derives from maxGunValue. UpgradeEffect plays an effect above
 * the active item, then refreshes the list after 2 s.
 */
using UnityEngine;
using System.Collections;

public class WindowUpgrade : MonoBehaviour {

	public UIUpgradeItem[] items;

	// 升级时图标上升后的显示效果
	public GameObject upgradeEffect;

	void Start () {
	
	}

	void Update () {
	
	}

	// 升级效果为CSD，根据哪个图标是激活状态决定效果的位置
	public void UpgradeEffect() {

		foreach (UIUpgradeItem item in items) {

			if (item.effect.activeSelf) {

				Vector3 pos = item.transform.localPosition;
				upgradeEffect.transform.localPosition = new Vector3 (pos.x, -50, 0);
				upgradeEffect.SetActive(true);

				StartCoroutine("waitEffectEnd");
			}
		}

	}

	// 更新升级窗口内信息
	public void UpdateUpgradeItems() {

		upgradeEffect.SetActive(false);

		// 使用需要接收的
		int achievedRank;
		WeaponUpgradeInfo[] infos = GameCenter.GD.GetWeaponUpgradeInfoList(GameCenter.NowUser.maxGunValue, out achievedRank);

		for (int i = 0; i < items.Length; i ++) {

			// Item i is current when it equals achievedRank, and achieved when achievedRank is -1
			// or i is below it; for example, rank 2 marks items 0 and 1 as achieved.
			items[i].UpdateItem(infos[i], (i == achievedRank), ((achievedRank == -1) || (i < achievedRank)));
		}
	}

	// 效果的间隔时间
	private IEnumerator waitEffectEnd() {

		upgradeEffect.gameObject.SetActive(true);
		yield return new WaitForSeconds(2);

		UpdateUpgradeItems();
	}
}
