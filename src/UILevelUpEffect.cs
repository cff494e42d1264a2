/*
 * Level-up pop-up: ShowEffect shows the new level and its reward items over a backdrop, revealing
 * the items one by one. It closes on its own after four seconds or early on a backdrop click. The
 * isShowing flag drops new calls while one is shown, and each show stops old coroutines and a
 * pending close first.
 */
using UnityEngine;
using System.Collections;

public class UILevelUpEffect : MonoBehaviour
{
    public GameObject holder;
    public GameObject lvUpEffHolder;
	public UIGrid grid;
	public UIItem[] items;
	public UILabel lvLabel;
    public UILabel tipLabel;

	private bool isShowing = false;
	private IdWithCount[] nowIwcs;

	/// <summary>
	/// Public so they can be set per instance; with the defaults, the fifth item appears at 0.2 + 4
	/// × 0.7 = 3.0 s, before the four-second auto-close.
	/// </summary>
	public float waitTime = 0.2f;
	public float spacingTime = 0.7f;
	public float scaleTime = 0.5f;

	private int testLevel = 2;

	// Use this for initialization
	void Start()
	{
        UIEventListener.Get(holder).onClick = CloseEffect;
	}

	public void ShowEffect(int level, IdWithCount[] iwc)
	{
		if (!isShowing) {
			nowIwcs = iwc;
			isShowing = true;
			StopAllCoroutines ();
			CancelInvoke ("closeEffect");
            holder.SetActive(true);
			lvUpEffHolder.transform.localScale = Vector3.one;
            lvUpEffHolder.SetActive (true);
            iTween.ScaleFrom(lvUpEffHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            // A level of -1 marks the max-level reward: the number is cleared and the tip text is
            // swapped.
            if (level == -1) {
                lvLabel.text = string.Empty;
                tipLabel.text = "获得满级奖励";
            }
            else {
                tipLabel.text = "提升至        级";
                lvLabel.text = level.ToString();
            }

			for (int i = 0; i < items.Length; i++) {
				items[i].gameObject.SetActive(false);
			}
			grid.enabled = true;
			StartCoroutine (showItems ());
			StartCoroutine (HideEffect ());
		}
	}

	public void ShowTestEffect()
	{
		if (!isShowing) {
			isShowing = true;
			StopAllCoroutines ();
			CancelInvoke ("closeEffect");
            holder.SetActive(true);
			// Yields 1 to 98, so levelUpgradeInfoes needs at least 98 entries; tipLabel keeps
			// whatever text it last had.
			testLevel = UnityEngine.Random.Range (1, 99);
			lvUpEffHolder.transform.localScale = Vector3.one;
            lvUpEffHolder.SetActive(true);
            iTween.ScaleFrom(lvUpEffHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			lvLabel.text = testLevel.ToString ();
			for (int i = 0; i < items.Length; i++) {
				items[i].transform.localScale = Vector3.one;
				items[i].gameObject.SetActive(false);
			}
			grid.enabled = true;
			StartCoroutine (showTestItems ());
			StartCoroutine (HideEffect ());
		}
	}

	IEnumerator showTestItems()
	{
		LevelUpgradeInfo info = GameCenter.GD.levelUpgradeInfoes [testLevel - 1];
		yield return new WaitForSeconds (waitTime);
		for (int i = 0; i < items.Length; i++) {
			if (i < info.prize.Length) {
				items[i].gameObject.SetActive(true);
				items[i].UpdateItem(info.prize[i]);
                iTween.ScaleFrom(items[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
				items[i].GetComponentInChildren<ParticleSystem>().Play();
				grid.enabled = true;
				yield return new WaitForSeconds (spacingTime);
			}
		}
	}

	IEnumerator showItems()
	{
		yield return new WaitForSeconds (waitTime);
		for (int i = 0; i < items.Length; i++) {
			if (i < nowIwcs.Length) {
				items[i].gameObject.SetActive(true);
				items[i].UpdateItem(nowIwcs[i]);
                iTween.ScaleFrom(items[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
				items[i].GetComponentInChildren<ParticleSystem>().Play();
				grid.enabled = true;
				yield return new WaitForSeconds(spacingTime);
			}
		}
	}

	/// <summary>
	/// After the 0.3 s shrink, clearing isShowing lets the next ShowEffect through.
	/// </summary>
	IEnumerator HideEffect()
	{
		yield return new WaitForSeconds (4);
        iTween.ScaleTo(lvUpEffHolder, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.3f);
        holder.SetActive(false);
		isShowing = false;
	}

    public void CloseEffect(GameObject go)
    {
        // Acts only while shown and with no close pending; it also stops the reveal partway.
        if (!IsInvoking("closeEffect") && isShowing)
        {
            // Cleared before the 1s delay; a new pop-up shown during that delay cancels the
            // pending closeEffect.
            isShowing = false;
            StopAllCoroutines();
            Invoke("closeEffect", 1);
        }
    }

    void closeEffect()
    {
        StartCoroutine(waitCloseEffect());
    }

    IEnumerator waitCloseEffect()
    {
        // isShowing was already cleared by CloseEffect, so this only animates and hides.
        iTween.ScaleTo(lvUpEffHolder, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.3f);
        holder.SetActive(false);
    }
}
