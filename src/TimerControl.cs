/*
 * Persistent scheduler registered as GameCenter.TIMER that drives periodic GameCenter polling
 * through InvokeRepeating. It checks orders every 3 s, robot need every 5 s, room count every 120
 * s, user notify every 3 s, prize progress every 1 s and the item list every 300 s. Each Start
 * fires immediately with zero delay, and each Stop cancels only if that repeat is running. Calling
 * a Start twice schedules a second, overlapping repetition. Callbacks are named by string, so
 * renaming one breaks its schedule silently.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimerControl : MonoBehaviour
{
    void Start()
    {
        // Keeps this object, and with it every running repeat, alive across scene loads.
        DontDestroyOnLoad(transform.gameObject);
        GameCenter.TIMER = this;
    }

    void Update()
    {

    }

    #region For CheckOrderList

    public void StartCheckOrderList()
    {
        // The name string must match the private method below exactly.
        InvokeRepeating("checkOrderList", 0f, 3f);
    }

    public void StopCheckOrderList()
    {
        if(IsInvoking("checkOrderList"))
        {
            CancelInvoke("checkOrderList");
        }
    }

    void checkOrderList()
    {
        GameCenter.onRetryCheckOrder();
    }

    #endregion

    #region Count Down Or Sth

    public void StartDoingSth(int duration, OnActionDelegate action)
    {

    }

    #endregion

    #region For CheckMoney

    public void StartCheckMoney()
    {
        // Unlike the other checks, this runs once: it waits one second, then sends a single
        // BankLeave message.
        StartCoroutine(checkMoney());
    }

    IEnumerator checkMoney()
    {
        yield return new WaitForSeconds(1f);
        GameCenter.POST.MsgOut(NetMessageType.BankLeave);
    }

    #endregion

    #region For CheckRobotNeed

    public void StartCheckRobotNeed()
    {
        // On each tick, a robot is activated only when GameCenter reports a room that needs one.
        InvokeRepeating("checkRobotNeed", 0f, 5f);
    }

    public void StopCheckRobotNeed()
    {
        if (IsInvoking("checkRobotNeed"))
        {
            CancelInvoke("checkRobotNeed");
        }
    }

    void checkRobotNeed()
    {
        // The value -1 only initialises the out parameter. The room index is used only when
        // onCheckRobotNeed returns true.
        int roomIndex = -1;
        if(GameCenter.onCheckRobotNeed(out roomIndex))
        {
            GameCenter.onActiveRobot(roomIndex);
        }
    }

    #endregion

    #region For CheckRoomCount

    public void StartCheckRoomCount()
    {
        // Room counts are requested from the server every two minutes.
        InvokeRepeating("checkRoomCount", 0f, 120f);
    }

    public void StopCheckRoomCount()
    {
        if (IsInvoking("checkRoomCount"))
        {
            CancelInvoke("checkRoomCount");
        }
    }

    void checkRoomCount()
    {
        GameCenter.POST.MsgOut(NetMessageType.RoomCount);
    }

    #endregion

    #region For CheckUserNotify

    public void StartCheckUserNotify()
    {
        InvokeRepeating("checkUserNotify", 0f, 3f);
    }

    public void StopCheckUserNotify()
    {
        if (IsInvoking("checkUserNotify"))
        {
            CancelInvoke("checkUserNotify");
        }
    }

    void checkUserNotify()
    {
        GameCenter.CheckUserNotifySign();
    }

    #endregion

    #region For CheckBriberyPrizeProgress

    public void StartCheckBriberyPrizeProgress()
    {
        // The fastest timer here, firing every second.
        InvokeRepeating("checkBriberyPrizeProgress", 0f, 1f);
    }

    public void StopCheckBriberyPrizeProgress()
    {
        if (IsInvoking("checkBriberyPrizeProgress"))
        {
            CancelInvoke("checkBriberyPrizeProgress");
        }
    }

    void checkBriberyPrizeProgress()
    {
        GameCenter.UserOnBriberyPrizeUpdate();
    }

    #endregion

    #region For CheckUserItem

    public void StartCheckUserItem()
    {
        // Requests the item list every five minutes.
        InvokeRepeating("checkUserItem", 0f, 300f);
    }

    public void StopCheckUserItem()
    {
        if(IsInvoking("checkUserItem"))
        {
            CancelInvoke("checkUserItem");
        }
    }

    void checkUserItem()
    {
        GameCenter.POST.MsgOut(NetMessageType.ItemList);
    }

    #endregion
}
