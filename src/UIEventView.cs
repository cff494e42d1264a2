/*
 * Shows the promo event whose tab is toggled on. ShowView copies the status from the UIEventButton
 * and lays out the image, description and prize sections, depending on whether an http image
 * address is present and how large it is. For DrawReward events it also fills a progress bar with
 * star markers, per-target labels and the current reward items. HideView returns to the "no event"
 * state, and onUserDealPromoEvent sends the shown event's id to GameCenter.
 */
using UnityEngine;

public class UIEventView : MonoBehaviour
{
    /// <summary>
    /// 进度条长度
    /// </summary>
    int barLength = 941;

    /// <summary>
    /// view holder
    /// </summary>
    public GameObject holder;

    /// <summary>
    /// 无其他事件
    /// </summary>
    public UILabel noLabel;

    /// <summary>
    /// 当前活动信息
    /// </summary>
    public PromoEventStatus nowStatus;


    /// <summary>
    /// 标题
    /// </summary>
    public UILabel titleLabel;
    /// <summary>
    /// 日期
    /// </summary>
    public UILabel dateLabel;
    /// <summary>
    /// 轮播图
    /// </summary>
    public UITexture image;
    /// <summary>
    /// 文字描述
    /// </summary>
    public UILabel eventDescLabel;
    /// <summary>
    /// 按钮
    /// </summary>
    public UIButton actionButton;
    /// <summary>
    /// 按钮文字
    /// </summary>
    public UILabel actionButtonLabel;
    /// <summary>
    /// 道具节点
    /// </summary>
    public UIItem[] items;

    /// <summary>
    /// 进度条
    /// </summary>
    public UIProgressBar progress;
    /// <summary>
    /// 进度文字描述
    /// </summary>
    public UILabel progressLabel;

    /// <summary>
    /// 进度节点
    /// </summary>
    public UISprite[] stars;
    /// <summary>
    /// 进度节点文字描述
    /// </summary>
    public UILabel[] starLabels;
    /// <summary>
    /// 奖励文字描述
    /// </summary>
    public UILabel rewardLabel;
    /// <summary>
    /// 轮播图holder
    /// </summary>
    public GameObject imageHolder;
    /// <summary>
    /// 文字描述holder
    /// </summary>
    public GameObject descHolder;
    /// <summary>
    /// 进度holder
    /// </summary>
    public GameObject prizeHolder;

    /// <summary>
    /// Scrolling is turned on only for the layouts chosen at the end of ShowView.
    /// </summary>
    public UIScrollView scrollView;

    void Start()
    {
    }

    public void ShowView(UIEventButton button)
    {
        // Only a tab whose toggle is on fills the view; a call for a toggle switched off leaves
        // the view unchanged.
        if (button.buttonTog.value)
        {
            noLabel.gameObject.SetActive(false);
            PromoEventStatus pes = button.nowStatus;
            holder.SetActive(true);
            this.nowStatus = pes;
            this.titleLabel.text = pes.mainTitle;
            this.dateLabel.text = pes.dateDesc;

            //现在服务器分两行发下来了。
            this.eventDescLabel.text = pes.eventDesc.Replace("@n", "\n");
            // The description section is hidden when the raw description is empty.
            this.descHolder.SetActive(pes.eventDesc != string.Empty);
            this.actionButtonLabel.text = pes.actionButtonText;

            // Public notices show no action button; every other type shows it.
            this.actionButton.gameObject.SetActive(!(button.nowStatus.eventType == PromoEventType.PublicNotice));

            // The image is used only for an address beginning with "http"; any other value hides
            // it and resets all section offsets.
            if (pes.imgAddress.StartsWith("http"))
            {
                imageHolder.SetActive(true);
                AsyncImageDownload.Instance.SetAsyncImage(pes.imgAddress, this.image);
                // A full-size image pushes the description down to y -520, otherwise to -240. The
                // prize section then follows at the same y.
                if (pes.imageSize == PromoEventImageSize.FullSize)
                {
                    imageHolder.transform.localPosition = new Vector3(0f,-60f,0f);
                    descHolder.transform.localPosition = new Vector3(0, -520, 0);
                    
                }
                else {
                    imageHolder.transform.localPosition = new Vector3(0f, 80f, 0f);
                    descHolder.transform.localPosition = new Vector3(0, -240, 0);
                
                }
                prizeHolder.transform.localPosition = new Vector3(0, descHolder.transform.localPosition.y, 0);
            }
            else
            {
                // Resetting here keeps offsets from a previously shown image event from carrying
                // over.
                imageHolder.transform.localPosition = Vector3.zero;
                imageHolder.SetActive(false);
                descHolder.transform.localPosition = Vector3.zero;
                prizeHolder.transform.localPosition = Vector3.zero;
            }

            switch (pes.eventType)
            {
                case PromoEventType.DrawReward:
                    float nowProgress = pes.nowProgress;
                    // The last target is the bar's maximum. Targets 100, 300, 500 with progress
                    // 250 give a half-full bar, and stars at x 188.2, 564.6 and 941.
                    float total = pes.targetList.Length > 0 ? pes.targetList[pes.targetList.Length - 1] : 0f;

                    // With no targets the bar, stars and items are left as they were, and total
                    // stays 0.
                    if (pes.targetList.Length > 0)
                    {
                        prizeHolder.SetActive(true);
                        progress.value = nowProgress / total;

                        // status must have an entry for each target. A value of -1 marks the
                        // target claimed, 0 shows its number on star_02, and 1 shows its number on
                        // star_01 with a bounce.
                        int[] status = pes.GetTargetStatus();

                        // Star slots beyond the number of targets are hidden along with their
                        // labels.
                        for (int i = 0; i < stars.Length; i++)
                        {
                            if (i < pes.targetList.Length)
                            {
                                stars[i].gameObject.SetActive(true);
                                starLabels[i].gameObject.SetActive(true);

                                float targetPos = pes.targetList[i];
                                stars[i].transform.localPosition = new Vector3(targetPos / total * barLength, 0, 0);
                                // Each label sits 55 units below its star at the same x.
                                starLabels[i].transform.localPosition = new Vector3(targetPos / total * barLength, -55, 0);
                                switch (status[i])
                                {
                                    case -1:
                                        stars[i].spriteName = "star_01";
                                        starLabels[i].text = "已领取";
                                        // A TweenPosition left running from an earlier claimable
                                        // state is switched off here.
                                        if (stars[i].GetComponent<TweenPosition>() != null)
                                            stars[i].GetComponent<TweenPosition>().enabled = false;
                                        break;
                                    case 0:
                                        stars[i].spriteName = "star_02";
                                        starLabels[i].text = pes.targetList[i].ToString();
                                        if (stars[i].GetComponent<TweenPosition>() != null)
                                            stars[i].GetComponent<TweenPosition>().enabled = false;
                                        break;
                                    case 1:
                                        stars[i].spriteName = "star_01";
                                        starLabels[i].text = pes.targetList[i].ToString();
                                        // Bounces the star between its current spot and y 10,
                                        // every 0.35 seconds, in a ping-pong loop.
                                        TweenPosition.Begin(stars[i].gameObject, 0.35F, new Vector3(stars[i].transform.localPosition.x, 10, 0)).style = UITweener.Style.PingPong;
                                        break;
                                }
                            }
                            else
                            {
                                stars[i].gameObject.SetActive(false);
                                starLabels[i].gameObject.SetActive(false);
                            }
                        }

                        IdWithCount[] iwc = pes.GetNowReward();

                        // Spare reward slots are hidden, so 2 rewards across 4 slots leave slots 2
                        // and 3 inactive.
                        for (int i = 0; i < items.Length; i++)
                        {
                            if (i < iwc.Length)
                            {
                                items[i].gameObject.SetActive(true);
                                items[i].UpdateItem(iwc[i]);
                            }
                            else
                            {
                                items[i].gameObject.SetActive(false);
                            }

                        }
                    }

                    // A nowTarget of -1 replaces the button text with "已领完" and disables it.
                    // Otherwise the button follows isReady.
                    if (pes.nowTarget == -1)
                    {
                        actionButtonLabel.text = "已领完";
                        actionButton.isEnabled = false;
                    }
                    else
                    {
                        actionButton.isEnabled = pes.isReady;
                    }
                    // "f0" drops the fraction, so progress 250 of 500 reads "250/500".
                    progressLabel.text = nowProgress.ToString("f0") + "/" + total.ToString("f0");
                    break;

                default:
                    // Non-draw events always leave the button enabled and hide the prize section.
                    actionButton.isEnabled = true;
                    prizeHolder.transform.localPosition = Vector3.zero;
                    prizeHolder.SetActive(false);
                    break;
            }

            // Every shown event starts from the same scroll position, with a zero clip offset.
            scrollView.transform.localPosition = new Vector3(227, 8);
            scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;

            // Scrolling is allowed for DrawReward events with an image. For other types it also
            // needs a full-size image and a non-empty description.
            if (pes.imgAddress.StartsWith("http") && pes.eventType == PromoEventType.DrawReward)
            {
                scrollView.enabled = true;
            }
            else if (pes.eventType != PromoEventType.DrawReward && pes.imgAddress.StartsWith("http") && pes.imageSize == PromoEventImageSize.FullSize && pes.eventDesc != string.Empty)
            {
                scrollView.enabled = true;
            }
            else
            {
                scrollView.enabled = false;
            }
        }
    }

    public void HideView()
    {
        holder.SetActive(false);
        // Hiding the action button here keeps it off until ShowView decides again.
        actionButton.gameObject.SetActive(false);
        noLabel.gameObject.SetActive(true);
    }

    public void onUserDealPromoEvent()
    {
        // nowStatus is the status last copied in by ShowView.
        GameCenter.onUserDealPromoEvent(this.nowStatus.eventId);
    }
}
