// Stand-in for NGUI's UIEventListener: a component that hands the NGUI events its object gets on to
// the delegates set on it. Only the click is kept.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    /// <summary>The listener on that object, added on first request.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}
