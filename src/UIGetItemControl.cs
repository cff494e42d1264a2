/*
 * Pops up a reward panel over a dark backdrop and reveals reward items one by one. ShowEffect, or
 * ShowTestEffect with the prize list of a random level, hides all slots and starts two coroutines:
 * showItems reveals the items, and HideEffect shrinks the panel after four seconds. A click on the
 * backdrop closes the panel early through CloseEffect, a one-second Invoke of closeEffect, and
 * then waitCloseEffect.
 */
using UnityEngine;
using System.Collections;

public class UIGetItemControl : MonoBehaviour
{
    public GameObject blackholder;
    public GameObject getItemHolder;
    public UIGrid grid;
    public UIItem[] items;

    /// <summary>
    /// While true, ShowEffect calls are dropped, not queued; HideEffect or CloseEffect clears it.
    /// </summary>
    private bool isShowing = false;
    private IdWithCount[] nowIwcs;

    /// <summary>
    /// waitTime is the delay before the first item, spacingTime the gap between items and scaleTime
    /// each item's pop duration; with three items, the last one starts at 0.2 + 2 × 0.7 = 1.6 s.
    /// </summary>
    private float waitTime = 0.2f;
    private float spacingTime = 0.7f;
    private float scaleTime = 0.5f;



    /// <summary>
    /// 1-based level for showTestItems, which reads levelUpgradeInfoes[testLevel - 1].
    /// Random.Range(1, 99) on ints yields 1 to 98, so that list needs at least 98 entries.
    /// </summary>
    private int testLevel = 2;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(blackholder).onClick = CloseEffect;
    }

    public void ShowEffect(IdWithCount[] iwcs)
    {
        if (!isShowing)
        {
            nowIwcs = iwcs;
            isShowing = true;
            // Stops leftover close coroutines and a pending delayed close from an earlier pop-up so
            // they cannot hide this one partway through.
            StopAllCoroutines();
            CancelInvoke("closeEffect");
            blackholder.SetActive(true);
            // Restores full scale so ScaleFrom grows to full size even after an earlier close
            // shrank the panel to zero.
            getItemHolder.transform.localScale = Vector3.one;
            getItemHolder.SetActive(true);
            iTween.ScaleFrom(getItemHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

            for (int i = 0; i < items.Length; i++)
            {
                items[i].gameObject.SetActive(false);
            }
            grid.enabled = true;
            StartCoroutine(showItems());
            StartCoroutine(HideEffect());
        }
    }

    public void ShowTestEffect()
    {
        if (!isShowing)
        {
            isShowing = true;
            StopAllCoroutines();
            CancelInvoke("closeEffect");
            blackholder.SetActive(true);
            testLevel = Random.Range(1, 99);
            getItemHolder.transform.localScale = Vector3.one;
            getItemHolder.SetActive(true);
            iTween.ScaleFrom(getItemHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            for (int i = 0; i < items.Length; i++)
            {
                items[i].transform.localScale = Vector3.one;
                items[i].gameObject.SetActive(false);
            }
            grid.enabled = true;
            StartCoroutine(showTestItems());
            StartCoroutine(HideEffect());
        }
    }

    IEnumerator showTestItems()
    {
        LevelUpgradeInfo info = GameCenter.GD.levelUpgradeInfoes[testLevel - 1];
        yield return new WaitForSeconds(waitTime);
        for (int i = 0; i < items.Length; i++)
        {
            if (i < info.prize.Length)
            {
                items[i].gameObject.SetActive(true);
                items[i].UpdateItem(info.prize[i]);
                iTween.ScaleFrom(items[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
                items[i].GetComponentInChildren<ParticleSystem>().Play();
                grid.enabled = true;
                yield return new WaitForSeconds(spacingTime);
            }
        }
    }

    /// <summary>
    /// Reveals as many slots as both items and nowIwcs allow, so rewards beyond the slot count are
    /// not shown. Each item needs a ParticleSystem among its children.
    /// </summary>
    IEnumerator showItems()
    {
        yield return new WaitForSeconds(waitTime);
        for (int i = 0; i < items.Length; i++)
        {
            if (i < nowIwcs.Length)
            {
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
    /// Auto-closes four seconds after opening however many items remain; with six items, the last
    /// would be due at 0.2 + 5 × 0.7 = 3.7 s.
    /// </summary>
    IEnumerator HideEffect()
    {
        yield return new WaitForSeconds(4);
        iTween.ScaleTo(getItemHolder, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.3f);
        blackholder.SetActive(false);
        isShowing = false;
    }

    public void CloseEffect(GameObject go)
    {
        // isShowing is cleared at once, so a new ShowEffect during the 1s delay is accepted; it
        // cancels the delayed closeEffect.
        if (!IsInvoking("closeEffect") && isShowing)
        {
            isShowing = false;
            StopAllCoroutines();
            Invoke("closeEffect", 1);
        }
    }

    /// <summary>
    /// Reached through Invoke by name, so its name must match the strings used with CancelInvoke
    /// and IsInvoking.
    /// </summary>
    void closeEffect()
    {
        StartCoroutine(waitCloseEffect());
    }

    IEnumerator waitCloseEffect()
    {
        // isShowing is not touched here because CloseEffect already cleared it.
        iTween.ScaleTo(getItemHolder, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.3f);
        blackholder.SetActive(false);
    }
}
