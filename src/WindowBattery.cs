/*
 * Refreshes every battery entry in items by calling each one's UpdateBatteryItem.
 */
using UnityEngine;

public class WindowBattery : MonoBehaviour
{
    public UIBatteryItem[] items;

    void Start()
    {

    }

    void Update()
    {

    }

    public void UpdateBatteryState()
    {
        foreach (UIBatteryItem item in items)
        {
            item.UpdateBatteryItem();
        }
    }
}
