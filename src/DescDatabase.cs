/*
 * Looks up display strings by text id, error code or network message type, each in its own
 * serialized list. When nothing matches it falls back to the id itself or the enum's name. Each
 * lookup scans its whole list, so if a key appears twice the last match wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class DescDatabase : ScriptableObject
{
    public List<IdWithDesc> DisplayText;
    public List<ErrorWithDesc> ErrorText;
    public List<MessageTypeWithDesc> MessageText;


    #region DisplayText

    /// <summary>
    /// Replaces placeholders in a fixed nested order. "2%" is only checked after a "1%" was found,
    /// and "3%" only after "2%". For example, "Won 1% from 2%" with {"50","boss"} becomes "Won 50
    /// from boss". list needs one entry for each placeholder reached.
    /// </summary>
    public string GetText(string id, params string[] list)
    {
        string text = id;
        foreach (IdWithDesc info in DisplayText)
        {
            if (info.id == id)
            {
                text = info.desc;
            }
        }

        if(text.IndexOf("1%") >= 0)
        {
            text = text.Replace("1%", list[0]);
            if(text.IndexOf("2%") >= 0)
            {
                text = text.Replace("2%", list[1]);
                if(text.IndexOf("3%") >= 0)
                {
                    text = text.Replace("3%", list[2]);
                }
            }
        }

        return text;
    }

    #endregion

    #region ErrorText

    public string GetErrorText(ErrorDefine error)
    {
        string text = error.ToString();
        foreach(ErrorWithDesc info in ErrorText)
        {
            if(info.error == error)
            {
                text = info.desc;
            }
        }

        return text;
    }

    #endregion

    #region MessageText

    public string GetMessageText(NetMessageType message)
    {
        string text = message.ToString();
        foreach (MessageTypeWithDesc info in MessageText)
        {
            if (info.message == message)
            {
                text = info.desc;
            }
        }

        return text;
    }

    #endregion
}
