// Stand-in for NGUI's UICenterOnChild: on the grid inside a scroll view, springs the view so a
// child sits at the centre of the clip region; when switched on it centres the nearest child.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;

    void OnEnable()
    {
        Recenter();
    }

    /// <summary>Centres the active child nearest to the middle of the view.</summary>
    void Recenter()
    {
        UIScrollView view = FindScrollView();
        if (view == null)
        {
            return;
        }
        UIPanel panel = view.GetComponent<UIPanel>();
        if (panel == null)
        {
            return;
        }
        Vector4 clip = panel.finalClipRegion;
        Transform closest = null;
        float best = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy)
            {
                continue;
            }
            Vector3 p = panel.transform.InverseTransformPoint(t.position);
            float d = new Vector2(p.x - clip.x, p.y - clip.y).sqrMagnitude;
            if (d < best)
            {
                best = d;
                closest = t;
            }
        }
        if (closest != null)
        {
            CenterOn(closest);
        }
    }

    /// <summary>Springs the scroll view so the target ends at the centre of the clip region.</summary>
    public void CenterOn(Transform target)
    {
        UIScrollView view = FindScrollView();
        if (view == null || target == null)
        {
            return;
        }
        UIPanel panel = view.GetComponent<UIPanel>();
        if (panel == null)
        {
            return;
        }
        Vector4 clip = panel.finalClipRegion;
        Vector3 p = panel.transform.InverseTransformPoint(target.position);
        Vector3 offset = new Vector3(view.canMoveHorizontally ? p.x - clip.x : 0f, view.canMoveVertically ? p.y - clip.y : 0f, 0f);
        view.SpringTo(view.transform.localPosition - offset, springStrength);
    }

    UIScrollView FindScrollView()
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            UIScrollView view = t.GetComponent<UIScrollView>();
            if (view != null)
            {
                return view;
            }
        }
        return null;
    }
}
