/*
 * A row adapter that ignores list position and shows one item-and-count entry.
 */
using UnityEngine;

public class UIAnnexItem : UIItem
{

	// Use this for initialization
	void Start ()
	{
	
	}

    public void UpdateItem(GameObject go, int index, int realIndex, IdWithCount iwc)
    {
        this.UpdateItem(iwc);
    }
}
