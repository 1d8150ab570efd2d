// Stand-in for NGUI 2.x (the Tasharen UI kit): layout. UIGrid and UITable place their active children
// when Reposition is called (by name when sorted); UIDraggablePanel is a scrolled list that
// ResetPosition scrolls back to its start. No finger drags here.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    /// <summary>Cells in a line before the next line begins; 0 puts all in one line.</summary>
    public int maxPerLine;
    public float cellWidth = 200;
    public float cellHeight = 200;
    public bool sorted;

    /// <summary>Places the active children cell by cell, lines going right and down.</summary>
    public void Reposition()
    {
        List<Transform> cells = NGUITools.ActiveChildren(transform, sorted);
        for (int i = 0; i < cells.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            Vector3 position = cells[i].localPosition;
            cells[i].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(along * cellWidth, -across * cellHeight, position.z)
                : new Vector3(across * cellWidth, -along * cellHeight, position.z);
        }
    }
}

public class UITable : MonoBehaviour
{
    /// <summary>Children in a row before the next row begins; 0 puts all in one row.</summary>
    public int columns;
    public Vector2 padding = Vector2.zero;
    public bool sorted;

    /// <summary>Places the active children in rows, each as big as the widgets it holds, rows going down.</summary>
    public void Reposition()
    {
        List<Transform> cells = NGUITools.ActiveChildren(transform, sorted);
        float x = 0;
        float y = 0;
        float rowHeight = 0;
        for (int i = 0; i < cells.Count; i++)
        {
            if (columns > 0 && i > 0 && i % columns == 0)
            {
                x = 0;
                y -= rowHeight + padding.y;
                rowHeight = 0;
            }
            Vector2 size = Size(cells[i]);
            cells[i].localPosition = new Vector3(x, y, cells[i].localPosition.z);
            x += size.x + padding.x;
            rowHeight = Mathf.Max(rowHeight, size.y);
        }
    }

    /// <summary>The size of the largest widget in the child, in the child's units.</summary>
    static Vector2 Size(Transform cell)
    {
        Vector2 size = Vector2.zero;
        foreach (UIWidget widget in cell.GetComponentsInChildren<UIWidget>())
        {
            Vector2 relative = widget.relativeSize;
            Vector3 scale = widget.transform == cell ? Vector3.one : widget.transform.localScale;
            size.x = Mathf.Max(size.x, relative.x * scale.x);
            size.y = Mathf.Max(size.y, relative.y * scale.y);
        }
        return size;
    }
}

/// <summary>A panel whose contents scroll; ResetPosition scrolls back to where it started.</summary>
public class UIDraggablePanel : MonoBehaviour
{
    Vector3 startPosition;

    void Awake()
    {
        startPosition = transform.localPosition;
    }

    public void ResetPosition()
    {
        transform.localPosition = startPosition;
    }
}

/// <summary>Put on an item in a draggable panel: dragging the item scrolls draggablePanel.</summary>
public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;
}
