/*
 * Shows one turntable entry: its count as text and its item's icon looked up through
 * GameCenter.GD.
 */
using UnityEngine;

public class UITurntableItem : MonoBehaviour
{

    public int index;

    public UILabel lab;
    public UISprite sp;

    void Start()
    {

    }

    void Update()
    {

    }
    public void UpdateItemInfo(DailyDialItemInfo info)
    {
        lab.text = "" + info.count;
        sp.spriteName = GameCenter.GD.GetItemInfo(info.itemId).icon;
    }
}
