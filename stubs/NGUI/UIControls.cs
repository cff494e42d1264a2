// Replacement for NGUI's controls (UIButton, UIInput, UIToggle, UIPopupList, UIProgressBar, UIGrid):
// our own small replacement written from the callers in src/. The host stands in for the user:
// it sets UIInput.value / UIToggle.value / UIPopupList.value and sends "OnClick" to buttons.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    private bool mEnabled = true;

    /// <summary>What a click does (the inspector's On Click list; a scene builder sets it).</summary>
    public System.Action onClick;

    /// <summary>The "OnClick" message; a disabled button takes no clicks.</summary>
    protected void OnClick()
    {
        if (isEnabled && onClick != null)
            onClick();
    }

    /// <summary>
    /// A disabled button takes no clicks: like NGUI it also switches the button's collider, if it
    /// has one. The host checks this before sending "OnClick".
    /// </summary>
    public bool isEnabled
    {
        get { return enabled && mEnabled; }
        set
        {
            mEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null)
                col.enabled = value;
        }
    }
}

public class UIInput : MonoBehaviour
{
    public int characterLimit = 0;

    private string mValue = "";

    /// <summary>
    /// The typed text. As when typing, text past characterLimit (when set) is not taken.
    /// </summary>
    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (characterLimit > 0 && mValue.Length > characterLimit)
                mValue = mValue.Substring(0, characterLimit);
        }
    }
}

public class UIToggle : MonoBehaviour
{
    // The current state; a prefab sets its starting state here.
    [SerializeField] private bool mIsActive;

    /// <summary>Toggles sharing a non-zero group are exclusive: switching one on switches the others off.</summary>
    public int group;

    /// <summary>The enabled toggles.</summary>
    private static readonly System.Collections.Generic.List<UIToggle> list = new System.Collections.Generic.List<UIToggle>();

    protected void OnEnable()
    {
        list.Add(this);
    }

    protected void OnDisable()
    {
        list.Remove(this);
    }

    /// <summary>What a change of value calls (the inspector's On Value Change list; a scene builder sets it).</summary>
    public System.Action onChange;

    /// <summary>Setting the value calls onChange when the state changes; Set does not.</summary>
    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive == value)
                return;
            Set(value);
            if (value && group != 0)
            {
                foreach (UIToggle other in list.ToArray())
                {
                    if (other != this && other.group == group)
                        other.value = false;
                }
            }
            if (onChange != null)
                onChange();
        }
    }

    public void Set(bool state)
    {
        mIsActive = state;
    }

    /// <summary>The "OnClick" message: a click switches a grouped toggle on, or flips a lone one.</summary>
    protected void OnClick()
    {
        value = group != 0 || !value;
    }
}

public class UIPopupList : MonoBehaviour
{
    public string value = "";
}

public class UIProgressBar : MonoBehaviour
{
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

/// <summary>
/// Lays its active children out in one row of cells, in child order, whenever it is enabled (then
/// it disables itself, so re-enabling it lays them out again).
/// </summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    protected void Update()
    {
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform t = transform.GetChild(c);
            if (!t.gameObject.activeSelf)
                continue;
            t.localPosition = new Vector3(i * cellWidth, 0f, t.localPosition.z);
            i++;
        }
        enabled = false;
    }
}
