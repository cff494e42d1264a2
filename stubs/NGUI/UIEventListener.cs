// Replacement for NGUI's UIEventListener and UICamera: our own small replacement written from the
// callers in src/. A click is the "OnClick" message on the clicked object (the host sends it with
// SendMessage("OnClick")); the touch position is Input.mousePosition.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    protected void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }
}

/// <summary>
/// Put on the UI camera's object (next to its Camera). mainCamera is that camera; currentTouch is
/// the pointer, read from Input.mousePosition.
/// </summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    private static MouseOrTouch mTouch = new MouseOrTouch();

    public static MouseOrTouch currentTouch
    {
        get
        {
            mTouch.pos = Input.mousePosition;
            return mTouch;
        }
    }

    public static Camera mainCamera
    {
        get
        {
            UICamera uiCamera = (UICamera)Object.FindObjectOfType(typeof(UICamera));
            return uiCamera != null ? uiCamera.GetComponent<Camera>() : null;
        }
    }
}
