/*
 * Keeps a fixed pool of ten row objects under a draggable grid and recycles them as the panel
 * scrolls, so that a JSON array of any length is shown with ten instances. Init builds the pool
 * and fills it through m_CreateObjCallback. Update compares the panel's y with the last frame and
 * moves rows from one end of the pool to the other. m_objRecords is always ordered by ascending
 * data index, and each row is placed at -index * cellHeight.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DynamisObj : MonoBehaviour
{
 
    /// <summary>
    /// Fills one pooled row from one JSON element. It is called on creation and every time a row is
    /// given a new index.
    /// </summary>
    public delegate void CreateObjCallback(GameObject obj,JsonData data);
    public CreateObjCallback m_CreateObjCallback;

    /// <summary>
    /// This is the panel's y right after Init. Scroll distance is measured from this value.
    /// </summary>
    float m_fOrignalY;
    /// <summary>
    /// This is the panel's y as seen on the previous Update, used to tell the scroll direction.
    /// </summary>
    float m_fLastY;
    UIPanel m_objPanel;
    UIDraggablePanel m_objDraggablePanel;
    public GameObject m_objTarget;
    public UIGrid m_objGrids;

    JsonData m_JsData;

    /// <summary>
    /// Pairs a pooled row with the data index it currently shows. Indices can go past the data
    /// range, and such rows are hidden.
    /// </summary>
    class Item
    {
        public int m_n32Index;
        public GameObject m_pobjGameObject;
    }
    List<Item> m_objRecords = new List<Item>();

    /// <summary>
    /// Callers should assign m_CreateObjCallback before Init, because rows created while it is null
    /// are hidden.
    /// </summary>
    public void Init(JsonData data)
    {
        m_JsData = data;
        m_objDraggablePanel = m_objGrids.gameObject.transform.parent.GetComponent<UIDraggablePanel>();
        m_objPanel = m_objDraggablePanel.gameObject.GetComponent<UIPanel>();

        // Destroy only takes effect at the end of the frame, so the children are detached now to
        // keep the old rows out of the following Reposition.
        if(m_objRecords.Count !=0)
        {
            for(int i = 0; i < m_objRecords.Count; ++i)
            {
                Object.Destroy(m_objRecords[i].m_pobjGameObject);
            }
            m_objGrids.transform.DetachChildren();
            m_objRecords.Clear();
            m_objGrids.gameObject.transform.DetachChildren();
        }
        // Moves the panel back by its current y so that a re-initialised list starts at the top.
        m_objDraggablePanel.MoveRelative(new Vector3(0, -m_objDraggablePanel.transform.localPosition.y, 0));
        for (int i = 0; i < 10; ++i)
        {
            GameObject obj = GameObject.Instantiate(m_objTarget) as GameObject;
            obj.name = i.ToString("000");
            obj.transform.parent = m_objGrids.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(0, 0, 0);
            // Rows beyond the data length, or any rows when the data is not an array, are made
            // inactive. Only the rows from the callback branch are left in their prefab's active
            // state.
            if (m_JsData != null && m_JsData.IsArray && i < m_JsData.Count && m_CreateObjCallback != null)
            {
                m_CreateObjCallback(obj, m_JsData[i]);
            }
            else
            {
                obj.SetActive(false);
            }
            
            Item item = new Item();
            item.m_n32Index = i;
            item.m_pobjGameObject = obj;
            m_objRecords.Add(item);
            
        }
        m_objGrids.Reposition();
        m_fOrignalY = m_objPanel.transform.localPosition.y;
        m_fLastY = m_objPanel.transform.localPosition.y;

    }
    public void Clear()
    {
        if (m_objRecords.Count != 0)
        {
            for (int i = 0; i < m_objRecords.Count; ++i)
            {
                Object.Destroy(m_objRecords[i].m_pobjGameObject);

            }
            m_objRecords.Clear();
            m_objGrids.gameObject.transform.DetachChildren();
        }
        m_objGrids.Reposition();
    }
	// Update is called once per frame
	void Update () {
        // Recycling reads the neighbouring record after removing one, so at least two records are
        // needed.
        if(m_objRecords.Count < 2)
        {
            return;
        }
        int n32ContentRecord;
        if (m_fLastY < m_objPanel.transform.localPosition.y)
        {
            float fScrolled = m_objPanel.transform.localPosition.y - m_fOrignalY;
            // Converts the upward scroll into the first fully scrolled-past row index, minus a
            // margin of two. For example, with cellHeight 100 and 550 scrolled, the index is 5 - 2
            // = 3, so rows with indices 0, 1 and 2 move to the end as 10, 11 and 12.
            n32ContentRecord = (int)(fScrolled / m_objGrids.cellHeight);
            m_fLastY = m_objPanel.transform.localPosition.y;
            n32ContentRecord -= 2;
            while(m_objRecords[0].m_n32Index < n32ContentRecord)
            {
                //从记录的前面拿一个记录添加到记录的后面
                Item record = m_objRecords[0];
                m_objRecords.RemoveAt(0);

                

                record.m_n32Index = m_objRecords[m_objRecords.Count - 1].m_n32Index + 1;

                m_objRecords.Add(record);

                record.m_pobjGameObject.transform.localPosition = new Vector3(0, -record.m_n32Index * m_objGrids.cellHeight, 0);
                // Indices outside the data range, including negative ones, hide the row instead of
                // filling it.
                if (m_JsData == null || record.m_n32Index >= m_JsData.Count || record.m_n32Index < 0)
                {
                    record.m_pobjGameObject.SetActive(false);
                }
                else
                {
                    record.m_pobjGameObject.SetActive(true);
                    if (m_CreateObjCallback != null)
                    {
                        m_CreateObjCallback(record.m_pobjGameObject, m_JsData[record.m_n32Index]);
                    }
                }
            }
        }
        else if (m_fLastY > m_objPanel.transform.localPosition.y)
        {
            float fScrolled = m_objPanel.transform.localPosition.y - m_fOrignalY;
            n32ContentRecord = (int)(fScrolled / m_objGrids.cellHeight);
            m_fLastY = m_objPanel.transform.localPosition.y;
            n32ContentRecord -= 2;
            // The lower edge is the top threshold plus the pool size. For example, with 250
            // scrolled, rows with an index above 2 - 2 + 10 = 10 move to the front with descending
            // indices.
            n32ContentRecord += 10;
            while (m_objRecords[m_objRecords.Count - 1].m_n32Index > n32ContentRecord)
            {
                //从记录的后面拿一个记录添加到记录的前面
                Item record = m_objRecords[m_objRecords.Count -1];
                m_objRecords.RemoveAt(m_objRecords.Count - 1);

                record.m_n32Index = m_objRecords[0].m_n32Index - 1;

                m_objRecords.Insert(0,record);

                record.m_pobjGameObject.transform.localPosition = new Vector3(0, -record.m_n32Index * m_objGrids.cellHeight, 0);

                if (m_JsData == null || record.m_n32Index >= m_JsData.Count || record.m_n32Index < 0)
                {
                    record.m_pobjGameObject.SetActive(false);
                }
                else
                {
                    record.m_pobjGameObject.SetActive(true);
                
                    if (m_CreateObjCallback != null)
                    {
                        m_CreateObjCallback(record.m_pobjGameObject, m_JsData[record.m_n32Index]);
                    }
                }
            }
        }


        // This is refreshed even when nothing moved, so the next frame compares against the
        // current position.
        m_fLastY = m_objPanel.transform.localPosition.y;
	}
}
