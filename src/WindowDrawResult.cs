/*
 * Shows the prizes of one lottery and lets the player pick one card. The first clickable card
 * clicked locks all cards, is remembered, and triggers GameCenter.onUserOpenLottery with the index
 * from SetLotteryIndex. ShowResult reveals the outcome on that card, whose finish callback shows
 * the confirm button.
 */
using UnityEngine;

public class WindowDrawResult : MonoBehaviour
{

    public UILuckyDrawResultItem[] items;
    public GameObject buttonSure;

    private UILuckyDrawResultItem selectItem;
    private int lotteryIndex;
    private IdWithCount resultIwc;

    void Start()
    {

    }

    void Update()
    {

    }

    public void UpdateItem(LotteryInfo info)
    {
        buttonSure.SetActive(false);
        for (int i = 0; i < items.Length; i++)
        {
            // prizeList needs at least as many entries as items; each card gets onResultOver as
            // its finish callback.
            items[i].UpdateItem(info.prizeList[i], onResultOver);
            UIEventListener.Get(items[i].gameObject).onClick = selectLottery;
        }
    }

    private void selectLottery(GameObject go)
    {
        UILuckyDrawResultItem clickedItem = go.GetComponent<UILuckyDrawResultItem>();
        if (clickedItem.canClick)
        {
            for (int i = 0; i < items.Length; i++)
            {
                // Locks every card so only one pick is sent.
                items[i].canClick = false;
            }
            selectItem = clickedItem;
            GameCenter.onUserOpenLottery(lotteryIndex);
        }
    }

    public void ShowResult(IdWithCount iwc)
    {
        selectItem.SelectItem(iwc);
    }

    public void CloseLottery()
    {
        gameObject.SetActive(false);
        GameCenter.WINDOW.closeWindow();
    }

    public void SetLotteryIndex(int index)
    {
        lotteryIndex = index;
    }
    void onResultOver()
    {
        buttonSure.SetActive(true);
    }
}
