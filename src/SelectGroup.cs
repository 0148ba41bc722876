/*
 * Builds a scrollable pick list under a grid and reports the pick in one of two parallel modes:
 * int IDs (AddElement, setSelectElement, ShowGroup) or string IDs (the same names ending in 1).
 * Callers add elements, may scroll to a current choice, and then call ShowGroup or ShowGroup1 to
 * store the callback and activate the box. A click handler calls the stored callback, then the
 * inherited m_pfunCallback, and then destroys the box through UISystem.
 */
using UnityEngine;
using System;
using Connect;

public class SelectGroup : MessageBox
{
    public delegate void OnClickElement(int id);
    public delegate void OnClickElement1(string id);
    private const string m_cstrPrefabSelf = "GUI/CardGroup/SelectGroup";
    public GameObject m_objElement;
    public UIGrid m_ParentGrid;
    public UIDraggablePanel m_Draggablepanel;
    public OnClickElement m_onClickCallBack;
	public OnClickElement1 m_onClickCallBack1;
	private int m_n32SelectID;
	private string m_n32SelectID1;
	/// <summary>
	/// Optional component that EnableSelfReset re-enables whenever an element is pressed.
	/// </summary>
	public MonoBehaviour target;
    public void AddElement(String txt, int id)
    {
        // Each element is a copy of the m_objElement prefab, parented to the grid with unit scale.
        // The prefab must carry a SelectGroupElement, whose back-reference lets presses reach this
        // box.
        GameObject obj = (GameObject)GameObject.Instantiate(m_objElement);
        obj.transform.parent = m_ParentGrid.transform;
        obj.transform.localPosition = new Vector3(0, 0, -1);
        obj.transform.localScale = Vector3.one;

        SelectGroupElement element = obj.GetComponent<SelectGroupElement>();
        element.m_SelectGroup = this;
        element.SetTxt(id, txt);
    }

    public void AddElement1(string txt, string id)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(m_objElement);
        obj.transform.parent = m_ParentGrid.transform;
        obj.transform.localPosition = new Vector3(0, 0, -1);
        obj.transform.localScale = Vector3.one;
        
        SelectGroupElement element = obj.GetComponent<SelectGroupElement>();
        element.m_SelectGroup = this;
        element.SetTxt1(id, txt);
    }

    public void setSelectElement(int id)
    {
        // The grid is repositioned first so that child index i matches the laid-out row. For
        // example, with cellHeight 40 a match at i = 3 scrolls 120 units. When nothing matches,
        // nothing moves and the old selection stays.
        m_ParentGrid.repositionNow = true;
        m_ParentGrid.Reposition();

        for (int i = 0; i < m_ParentGrid.transform.childCount; ++i)
        {
            Transform child = m_ParentGrid.transform.GetChild(i);
            SelectGroupElement element = child.GetComponent<SelectGroupElement>();
            if (element != null && element.ID == id)
            {
                m_n32SelectID = id;
                m_Draggablepanel.MoveRelative(new Vector3(0, m_ParentGrid.cellHeight * i, 0));
                break;
            }
        }
    }

    public void setSelectElement1(string id)
    {
        m_ParentGrid.repositionNow = true;
        m_ParentGrid.Reposition();

        for (int i = 0; i < m_ParentGrid.transform.childCount; ++i)
        {
            Transform child = m_ParentGrid.transform.GetChild(i);
            SelectGroupElement element = child.GetComponent<SelectGroupElement>();
            if (element != null && element.ID1 == id)
            {
                m_n32SelectID1 = id;
                m_Draggablepanel.MoveRelative(new Vector3(0, m_ParentGrid.cellHeight * i, 0));
                break;
            }
        }
    }

    public void EnableSelfReset()
    {
        if (target != null)
        {
            target.enabled = true;
        }
    }

    public void ShowGroup(OnClickElement callback)
    {
        m_onClickCallBack = callback;
        gameObject.SetActive(true);
    }

	public void ShowGroup1(OnClickElement1 callback)
	{
		m_onClickCallBack1 = callback;
		gameObject.SetActive(true);
	}

    public void OnSelectGroupClickElement(int id)
    {
        if (m_onClickCallBack != null)
        {
            m_onClickCallBack(id);
        }
        // Codes 0 and 1 belong to the base box, so int picks are shifted by 2: pick 0 reports 2,
        // and pick 3 reports 5.
        if (m_pfunCallback != null)
        {
            //Cancel（0）、Ok（1）、ok1（2）
            m_pfunCallback(id + 2);
        }
        UISystem.Instance.DestroyMessageBox(gameObject);
    }

    public void OnSelectGroupClickElement1(string id)
    {
        if (m_onClickCallBack1 != null)
        {
            m_onClickCallBack1(id);
        }
        // A string ID carries no number, so every string pick reports code 2.
        if (m_pfunCallback != null)
        {
            //Cancel（0）、Ok（1）、ok1（2）
            m_pfunCallback(2);
        }
        UISystem.Instance.DestroyMessageBox(gameObject);
    }

    /// <summary>
    /// Reports the int selection last set by setSelectElement (0 if none) and code 0. It then
    /// clears the base callback so that a later Cancel skips it.
    /// </summary>
    public override void Cancel(bool bDestroy)
    {
        UISystem.Instance.DestroyMessageBox(gameObject);
        if (m_onClickCallBack != null)
        {
            m_onClickCallBack(m_n32SelectID);
        }
        if (m_pfunCallback != null)
        {
            m_pfunCallback(0);
        }
        m_pfunCallback = null;
    }
}
