/*
 * Loops a grid's fixed children into an endless scroll list by moving the item that has scrolled
 * out at one end to the other end. Awake caches cell size and axis flags from the grid.
 * InitPoolList must be called once the children exist; it names them and records their order,
 * which LateUpdate then keeps matched to their positions.
 */
using UnityEngine;


using System.Collections.Generic;

[RequireComponent(typeof(UIGrid))]
public class ScrollViewLoopControl : MonoBehaviour
{
    List<UIWidget> widgetList = new List<UIWidget>();

    public string perfix = string.Empty;

    Transform thisTransform;

    Vector4 vec4Grid;

    void Awake()
    {
        thisTransform = transform;
        UIGrid grid = GetComponent<UIGrid>();
        float x = grid.cellWidth;
        float y = grid.cellHeight;
        // z and w are 1 only for the grid's own axis, so the offset moves along that axis alone.
        vec4Grid = new Vector4(x, y, (grid.arrangement == UIGrid.Arrangement.Horizontal) ? 1 : 0,
            (grid.arrangement == UIGrid.Arrangement.Vertical) ? 1 : 0);
    }

    public void InitPoolList()
    {
        for (int i = 0; i < thisTransform.childCount; i++)
        {
            UIWidget widget = thisTransform.GetChild(i).GetComponent<UIWidget>();
            // With perfix "item" the third child becomes item_002.
            widget.name = string.Format("{0}_{1:D3}", perfix, widgetList.Count);
            widgetList.Add(widget);
        }
    }

    void LateUpdate()
    {
        if (widgetList.Count > 1)
        {
            int coordinate = -1, target = -1, direction = 0;

            bool firstVisible = widgetList[0].isVisible;

            bool endVisible = widgetList[widgetList.Count - 1].isVisible;
            //上滚
            if (firstVisible != endVisible)
            {
                // Recycling happens only when exactly one end is visible, one item per frame: if
                // the first is visible the last item moves before it, otherwise the first moves
                // after the last.
                if (firstVisible)
                {
                    coordinate = widgetList.Count - 1;
                    target = 0;
                    direction = -1;
                }
                //下滚
                else if (endVisible)
                {
                    coordinate = 0;
                    target = widgetList.Count - 1;
                    direction = 1;
                }

                if (coordinate > -1)
                {
                    UIWidget w = widgetList[coordinate];
                    // For a horizontal grid with cellWidth 100, scrolling to the start puts the
                    // last item 100 before the first; a vertical grid grows down, so there it
                    // goes one cell above the first.
                    Vector3 offset = new Vector3(direction * vec4Grid.x * vec4Grid.z, -direction * vec4Grid.y * vec4Grid.w, 0);
                    w.transform.localPosition = widgetList[target].transform.localPosition + offset;
                    // Moving the widget in the list too keeps list order equal to on-screen order
                    // for the next frame's end checks.
                    widgetList.RemoveAt(coordinate);
                    widgetList.Insert(target, w);
                }
            }
        }
    }

    // Use this for initialization
    void Start()
    {
    }
}
