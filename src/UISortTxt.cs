/*
 * Finds a child UILabel on Awake and handles card and rune sort-type messages, each returning at
 * once when no label was found.
 */
using UnityEngine;
using Connect;

public class UISortTxt : MonoBehaviour
{
    private UILabel m_txt;

    void Awake()
    {
        m_txt = gameObject.GetComponentInChildren<UILabel>();
    }

    void OnGUICardSortTxt(Common.UICardSortType sortType)
    {
        if (m_txt == null)
        {
            return;
        }
    }

    void OnGUIRuneSortTxt(Common.UIRuneSortType sortType)
    {
        if (m_txt == null)
        {
            return;
        }
    }
}
