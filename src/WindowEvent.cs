/*
 * Event and notice window whose two tab toggles share one row of buttons and one view.
 * RefreshEventStatus splits GameCenter.NowPromoEvents into public notices and other events, resets
 * the tab state to Idle with both toggles off, then turns on one tab toggle. UpdateEvent and
 * UpdateNotic fill the buttons only when type shows a different tab, so repeated calls for the
 * same tab do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WindowEvent : MonoBehaviour
{
    public UIToggle eventTog;
    public UIToggle noticTog;

    public UIButton actionButton;
    public UILabel actionButtonText;

    public UIEventButton[] buttons;
    public UIEventView view;
    public UIGrid buttonsGrid;

    /// <summary>
    /// Tab currently rendered; Idle forces the next UpdateEvent or UpdateNotic to rebuild.
    /// </summary>
    public EventViewType type;

    public List<PromoEventStatus> noticList = new List<PromoEventStatus>();
    public List<PromoEventStatus> eventList = new List<PromoEventStatus>();
    void Start()
    {

    }

    public void RefreshEventStatus(bool isNotic)
    {
        // The lists are rebuilt from scratch and the view type reset, so the chosen tab renders
        // again even if it was already showing.
        ClearList();
        ResetViewType();
        if (GameCenter.NowPromoEvents != null)
        {
            foreach (var pair in GameCenter.NowPromoEvents)
            {
                PromoEventStatus status = pair.Value;
                if (status.eventType == PromoEventType.PublicNotice)
                {
                    noticList.Add(status);
                }
                else
                {
                    eventList.Add(status);
                }
            }
        }

        if (!isNotic)
            ShowEvent();
        else
            ShowNotic();
    }


    public void ShowEvent()
    {
        eventTog.value = true;
    }

    public void UpdateEvent()
    {
        if (eventTog.value)
        {
            if (type != EventViewType.Event)
            {
                ResetButtons();
                type = EventViewType.Event;
                eventTog.value = true;

                // Entries beyond buttons.Length are not shown; buttons beyond the list count are
                // hidden.
                for (int i = 0; i < buttons.Length; i++)
                {
                    if (i < eventList.Count)
                    {
                        buttons[i].gameObject.SetActive(true);
                        buttons[i].UpdateEventButtonInfo(eventList[i]);
                    }
                    else
                    {
                        buttons[i].gameObject.SetActive(false);
                    }
                }

                buttonsGrid.enabled = true;

                if (eventList.Count > 0)
                {
                    // Selecting the first button is deferred through Invoke, and the IsInvoking
                    // check keeps a second call from being queued.
                    if (!IsInvoking("showDefault"))
                    {
                        Invoke("showDefault", 0);
                    }
                }
                else
                {
                    // With no entries, the view is hidden instead of showing a default.
                    view.HideView();
                }
            }

        }
    }



    public void showDefault()
    {
        buttons[0].buttonTog.value = true;
    }

    public void ShowNotic()
    {
        noticTog.value = true;
    }

    public void UpdateNotic()
    {
        if (noticTog.value)
        {
            if (type != EventViewType.Notic)
            {

                ResetButtons();
                type = EventViewType.Notic;
                noticTog.value = true;
                for (int i = 0; i < buttons.Length; i++)
                {
                    if (i < noticList.Count)
                    {
                        buttons[i].gameObject.SetActive(true);
                        buttons[i].UpdateEventButtonInfo(noticList[i]);
                    }
                    else
                    {
                        buttons[i].gameObject.SetActive(false);
                    }
                }

                buttonsGrid.enabled = true;

                if (noticList.Count > 0)
                {
                    if (!IsInvoking("showDefault"))
                    {
                        Invoke("showDefault", 0);
                    }
                }
                else
                {
                    view.HideView();
                }
            }

        }

    }

    public void ClearList()
    {
        noticList.Clear();
        eventList.Clear();
    }

    public void ResetButtons()
    {
        foreach (UIEventButton eb in buttons)
        {
            // Turns every button toggle off so no button from the previous tab stays selected.
            eb.buttonTog.Set(false);
        }
    }

    public void ResetViewType()
    {
        type = EventViewType.Idle;
        eventTog.Set(false);
        noticTog.Set(false);
    }
}
