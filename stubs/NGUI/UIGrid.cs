// NGUI replacement for the game's scripts: written from their calls, no rendering.
// UIGrid: lays its active children out in cells, in one row (Horizontal) or one column (Vertical).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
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
    /// Places each active child, in sibling order, at its cell: cell (column, row) goes to
    /// (column * cellWidth, -row * cellHeight), keeping the child's z.
    /// </summary>
    public void Reposition()
    {
        int x = 0;
        int y = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = new Vector3(cellWidth * x, 0f - cellHeight * y, child.localPosition.z);
            if (arrangement == Arrangement.Horizontal)
            {
                ++x;
            }
            else
            {
                ++y;
            }
        }
    }
}
