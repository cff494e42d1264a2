/*
 * Pops up a reward banner showing a coin amount and, when an id is given, an item icon. Torpedo
 * rewards get a different background. The banner hides itself after six seconds unless closeBingo
 * hides it first.
 */
using UnityEngine;
using System.Collections;

public class UIBingo : MonoBehaviour
{

    public GameObject holder;
    public GameObject itemHolder;
    public UILabel coinLabel; 
    public UISprite coinBgr;
    public UISprite item;
    public UILabel itemCountLabel;

    private Coroutine hideRoutine;

	// Use this for initialization
	void Start () {
	
	}

    public void showBingo(long coin, string id,bool isTorpedo=false)
    {
        holder.SetActive(true);
        itemHolder.gameObject.SetActive(id != null ? true : false);
        if(id!=null)
        {
            item.spriteName = GameCenter.GD.GetItemIcon(id);
            item.MakePixelPerfect();
        }
        coinLabel.text = coin.ToString();
        if (isTorpedo)
        {
            coinBgr.spriteName = "bigfishbg-03";
        }
        else
        {
            coinBgr.spriteName = "bigfishbg-01";
        }
        coinBgr.MakePixelPerfect();
        // Stopping the previous hide routine restarts the six-second timer, so an older timer
        // can't close a newer banner early.
        if (hideRoutine != null) StopCoroutine(hideRoutine);
        hideRoutine = StartCoroutine(hideBingo());
    }

    IEnumerator hideBingo()
    {
        yield return new WaitForSeconds(6);
        holder.SetActive(false);
    }

    public void closeBingo()
    {
            // Stopping all coroutines cancels the pending automatic hide.
            StopAllCoroutines();
            holder.SetActive(false);
    }
}
