/*
 * One row of the pick list. It stores an int ID or a string ID along with its label text, and when
 * pressed it asks its SelectGroup to re-enable its target. ID1 stays empty in int mode.
 */
using UnityEngine;

public class SelectGroupElement : MonoBehaviour
{
    private int m_n32ID;
	private string m_n32ID1 = string.Empty;
	private StringIDLabel m_uilabTxt;
    public SelectGroup m_SelectGroup;

    public int ID
    {
        get { return m_n32ID; }
    }
	public string ID1
	{
		get { return m_n32ID1; }
	}

    void Awake()
    {
        m_uilabTxt = gameObject.GetComponentInChildren<StringIDLabel>();
    }

    public void SetTxt(int id, string txt)
    {
        m_n32ID = id;
        m_uilabTxt.stringID = txt;
    }

    public void SetTxt1(string id, string txt)
    {
        m_n32ID1 = id;
        m_uilabTxt.stringID = "";
        m_uilabTxt.text = txt;
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            m_SelectGroup.EnableSelfReset();
        }
    }
}
