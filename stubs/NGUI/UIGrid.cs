// NGUI replacement for the game's scripts: written from their calls, no rendering.
// UIGrid: lays its active children out in cells, in rows (Horizontal) or columns (Vertical).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    /// <summary>
    /// Cells per row (Horizontal) or per column (Vertical); 0 means one unbroken line.
    /// </summary>
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>
    /// Orders the children by name instead of by sibling order.
    /// </summary>
    public bool sorted;
    /// <summary>
    /// When set, the grid repositions in its next Update and clears it.
    /// </summary>
    public bool repositionNow;

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>
    /// Places each active child at its cell: cell (column, row) goes to
    /// (column * cellWidth, -row * cellHeight), keeping the child's z.
    /// </summary>
    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        if (sorted)
        {
            children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        int x = 0;
        int y = 0;
        foreach (Transform child in children)
        {
            child.localPosition = new Vector3(cellWidth * x, 0f - cellHeight * y, child.localPosition.z);
            if (arrangement == Arrangement.Horizontal && ++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
            else if (arrangement == Arrangement.Vertical && ++y >= maxPerLine && maxPerLine > 0)
            {
                y = 0;
                ++x;
            }
        }
    }
}
