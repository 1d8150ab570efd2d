// Stand-in for NGUI 2.x (the Tasharen UI kit): layout. UIGrid and UITable place their active children
// in a line when Reposition is called; UIDraggablePanel is a scrolled list that ResetPosition scrolls
// back to its start. No finger drags here.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200;

    /// <summary>Places the active children in a line going right, a cell apart.</summary>
    public void Reposition()
    {
        List<Transform> cells = NGUITools.ActiveChildren(transform);
        for (int i = 0; i < cells.Count; i++)
        {
            cells[i].localPosition = new Vector3(i * cellWidth, 0, cells[i].localPosition.z);
        }
    }
}

public class UITable : MonoBehaviour
{
    /// <summary>Places the active children in a row going right, each as wide as the widest widget it holds.</summary>
    public void Reposition()
    {
        float x = 0;
        foreach (Transform cell in NGUITools.ActiveChildren(transform))
        {
            cell.localPosition = new Vector3(x, 0, cell.localPosition.z);
            x += Width(cell);
        }
    }

    /// <summary>The width of the widest widget in the child, in the child's units.</summary>
    static float Width(Transform cell)
    {
        float width = 0;
        foreach (UIWidget widget in cell.GetComponentsInChildren<UIWidget>())
        {
            width = Mathf.Max(width, widget.relativeSize.x * (widget.transform == cell ? 1 : widget.transform.localScale.x));
        }
        return width;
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
