/*
 * Shows one item slot as an icon and a count and keeps the last IdWithCount for GetSelfIwc;
 * SetNullItem hides both widgets but leaves the stored value.
 */
using UnityEngine;

public class UIItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel countLabel;

    private IdWithCount selfIwc;

    // Use this for initialization
    void Start()
    {
        
    }

    void Update()
    {

    }

    public virtual void UpdateItem(IdWithCount iwc)
    {
        selfIwc = iwc;
        // Re-activates the widgets in case SetNullItem hid them.
        icon.gameObject.SetActive(true);
        countLabel.gameObject.SetActive(true);
        icon.spriteName = GameCenter.GD.GetItemIcon(iwc.id);
        countLabel.text = iwc.count.ToString();
    }

    public void SetNullItem()
    {
        icon.gameObject.SetActive(false);
        countLabel.gameObject.SetActive(false);
    }

    public IdWithCount GetSelfIwc()
    {
        return selfIwc;
    }
}
