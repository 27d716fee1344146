// Stand-in for NGUI's UIGrid: lays its children out in cells of cellWidth x cellHeight, along rows
// (Horizontal) or columns (Vertical), starting a new line after maxPerLine (0: never).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Orders the children by name before laying them out.</summary>
    public bool sorted = false;
    /// <summary>Leaves inactive children out of the layout.</summary>
    public bool hideInactive = true;

    void Start()
    {
        Reposition();
    }

    /// <summary>
    /// Puts the children in their cells: the first at the origin, x growing right and y growing
    /// down; each child keeps its z.
    /// </summary>
    public void Reposition()
    {
        Transform myTrans = transform;
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; i++)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || NGUITools.GetActive(t.gameObject))
            {
                children.Add(t);
            }
        }
        if (sorted)
        {
            children = children.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
        }
        int x = 0;
        int y = 0;
        for (int i = 0; i < children.Count; i++)
        {
            Transform t = children[i];
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            x++;
            if (maxPerLine > 0 && x >= maxPerLine)
            {
                x = 0;
                y++;
            }
        }
    }
}
