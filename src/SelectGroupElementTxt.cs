using UnityEngine;

/// <summary>
/// Click handler on the entry's child label; the parent must carry SelectGroupElement and the
/// grandparent the centering grid.
/// </summary>
public class SelectGroupElementTxt : MonoBehaviour
{
    SelectGroupElement m_SelectGroupElement;
    private int m_n32ID;
    private StringIDLabel m_uilabTxt;
    public SelectGroup m_SelectGroup;

    public int ID
    {
        get { return m_n32ID; }
    }

    void Awake()
    {
		m_SelectGroupElement = transform.parent.GetComponent<SelectGroupElement>();
        m_uilabTxt = gameObject.GetComponent<StringIDLabel>();
    }

    void OnClick()
    {
        // With no UICenterOnChild on the grandparent, clicks do nothing.
        UICenterOnChild comp = transform.parent.parent.GetComponent<UICenterOnChild>();
        if (comp != null)
        {
            // The int-mode pick fires only for an int-mode entry that is the centered one. An entry
            // that is not centered sends nothing in int mode.
            if (comp.centeredObject == transform.parent.gameObject && m_SelectGroupElement.ID1 == string.Empty)
            {
                SendMessageUpwards("OnSelectGroupClickElement", m_SelectGroupElement.ID);
            }
			// The string-mode pick fires whether or not the entry is centered.
			if (m_SelectGroupElement.ID1 != string.Empty)
			{
				SendMessageUpwards("OnSelectGroupClickElement1", m_SelectGroupElement.ID1);
			}
        }
    }
    
    void OnPress(bool pressed)
    {
        if (pressed)
        {
            m_SelectGroupElement.m_SelectGroup.EnableSelfReset();
        }
    }
}
