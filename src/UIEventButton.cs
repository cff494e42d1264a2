/*
 * A tab button for one promo event in a scrolling list. UpdateItem stores the row position and
 * copies the title and the hot and ready flags from the PromoEventStatus, which UIEventView later
 * reads from nowStatus.
 */
using UnityEngine;

public class UIEventButton : MonoBehaviour
{
    public UIToggle buttonTog;
    public UILabel buttonLabel;
    public GameObject hotTag;
    public GameObject hasNewTag;

    public PromoEventStatus nowStatus;
    public int nowIndex;

    // Use this for initialization
    void Start()
    {
    }

    public void UpdateEventButtonInfo(PromoEventStatus pes)
    {
        this.nowStatus = pes;
        buttonLabel.text = pes.subTitle;
        hotTag.SetActive(pes.isHotEvent);
        hasNewTag.SetActive(pes.isReady);
    }

    public void UpdateItem(GameObject go, int index, int realIndex, PromoEventStatus info)
    {
        this.nowIndex = realIndex;
        this.UpdateEventButtonInfo(info);
    }
}
