using System;
using UnityEngine;

/// <summary>
/// A system or friend mail. A class, because reading and claiming change the instance kept in
/// GameCenter.NowUserMailList. Coins and diamonds sent with a mail are among items as "COIN" and
/// "DIAMOND".
/// </summary>
[Serializable]
public class MailInfo
{
    public string id;
    public MailType mailType;
    public bool isRead;
    public bool isGet;
    public bool hasItem;
    public IdWithCount[] items;
    public string title;
    public string content;
    public string senderName;
    public string senderPuid;
    public DateTime sendDate;

    /// <summary>
    /// From the server's record: the flags are ints (non-zero is true), items is the JSON of a
    /// ServerMailItemList, and betweenTime is the send time as a date text.
    /// </summary>
    public MailInfo(ServerMailInfo info)
    {
        id = info.id;
        mailType = (MailType)info.mailType;
        isRead = info.isRead != 0;
        isGet = info.isGet != 0;
        title = info.emailTitle;
        content = info.emailContent;
        senderName = info.sendName;
        senderPuid = info.sendPuid;
        DateTime.TryParse(info.betweenTime, out sendDate);

        System.Collections.Generic.List<IdWithCount> list = new System.Collections.Generic.List<IdWithCount>();
        if (!string.IsNullOrEmpty(info.items))
        {
            ServerMailItemList itemList = JsonUtility.FromJson<ServerMailItemList>(info.items);
            if (itemList.items != null)
            {
                list.AddRange(itemList.items);
            }
        }
        if (info.coin > 0)
        {
            list.Add(new IdWithCount("COIN", info.coin));
        }
        if (info.diamond > 0)
        {
            list.Add(new IdWithCount("DIAMOND", info.diamond));
        }
        items = list.ToArray();
        hasItem = items.Length > 0;
    }
}
