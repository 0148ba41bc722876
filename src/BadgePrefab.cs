using UnityEngine;

/// <summary>
/// A cell of the emblem and faction pickers: a picture (m_objPic) and a selection frame. A tap
/// hands the cell to its picker (ChangeBadge, which unframes the one picked before) and frames it.
/// </summary>
public class BadgePrefab : MonoBehaviour
{
    public GameObject selectfram;

    public GameObject m_objPic;

    private GameObject m_objPicker;

    private int m_n32Index;

    /// <summary>index: the emblem (1-50) or the faction (1-4); the picker sets the picture itself,
    /// type ("flag" or "group") only names which picker it is.</summary>
    public void Init(GameObject picker, int index, string type)
    {
        m_objPicker = picker;
        m_n32Index = index;
    }

    public int GetIndex()
    {
        return m_n32Index;
    }

    void OnClick()
    {
        m_objPicker.SendMessage("ChangeBadge", gameObject);
        selectfram.SetActive(true);
    }
}
