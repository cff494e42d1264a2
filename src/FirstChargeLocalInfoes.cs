using UnityEngine;

/// <summary>
/// JSON wrapper for the first-charge dates of every account on this device, {"list":[...]}.
/// </summary>
[System.Serializable]
public class FirstChargeLocalInfoes
{
    public FirstChargeLocalInfo[] list;

    public FirstChargeLocalInfoes()
    {
        list = new FirstChargeLocalInfo[0];
    }

    /// <summary>
    /// Sets the account's date, adding an entry for an account not listed yet.
    /// </summary>
    public void ChangeLastDate(string gameid, string date)
    {
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i].id == gameid)
            {
                list[i].lastDate = date;
                return;
            }
        }
        FirstChargeLocalInfo info = new FirstChargeLocalInfo();
        info.id = gameid;
        info.lastDate = date;
        System.Array.Resize(ref list, list.Length + 1);
        list[list.Length - 1] = info;
    }
}
