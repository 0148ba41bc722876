/*
 * Shifts a UIGrid horizontally so that its children are centred on, or end at, the grid's starting
 * position. The first call to RefreshPosition caches that starting position, and every later shift
 * is measured from it, so offsets do not build up.
 */
using UnityEngine;

public class GridAutoCenter : MonoBehaviour
{
    public enum GridPivot
    {
        Center,
        Right,
        Left,
    }

    private Vector3 m_vec3Position;
    private UIGrid m_pobjGrid = null;
    private bool m_bInited = false;
    public GridPivot m_ePivot;

    void Init()
    {
        if (m_bInited == true)
        {
            return;
        }
        m_bInited = true;
        m_pobjGrid = GetComponent<UIGrid>();
        m_vec3Position = transform.localPosition;
    }
	public void RefreshPosition ()
    {
        Init();

        Vector3 pos = m_vec3Position;
        switch (m_ePivot)
        {
            case GridPivot.Center:
                {
                    // With cellWidth 100 and five children, the span is 400, so Center moves left
                    // by 200 and Right by 400. Left keeps the cached position.
                    pos.x -= ((m_pobjGrid.cellWidth * (transform.childCount - 1)) / 2);
                    break;
                }
            case GridPivot.Right:
                {
                    pos.x -= ((m_pobjGrid.cellWidth * (transform.childCount - 1)));
                    break;
                }
        }

        transform.localPosition = pos;
        m_pobjGrid.Reposition();
	}
}
