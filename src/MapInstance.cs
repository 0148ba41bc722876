/*
 * Builds the stage buttons for the map that the map UI has selected. The button array is kept
 * across Init calls and resized when the stage count changes. Every old button is destroyed, and a
 * new one is made for each active stage. Inactive stages leave their slot null.
 */
using UnityEngine;

public class MapInstance : MonoBehaviour
{
    public GameObject m_pobjButtonPrefab;
    public Transform m_pobjContent;

    MapUI m_pobjMap;

    ButtonStage[] m_szButtons;

    void Start() 
    { 
    }

    public void Init(MapUI pMap)
    {
        m_pobjMap = pMap;
        MapDataBase.MapData pObjMapData = Singleton<MapDataBase>.Instance.GetMapData(pMap.SelectMapID);
        // A map with another stage count drops every old button and sizes the array anew.
        if (m_szButtons != null && m_szButtons.Length != pObjMapData.StageCount)
        {
            foreach (ButtonStage pButton in m_szButtons)
            {
                if (pButton != null)
                {
                    Destroy(pButton.gameObject);
                }
            }
            m_szButtons = null;
        }
        if (m_szButtons == null)
        {
            m_szButtons = new ButtonStage[pObjMapData.StageCount];
        }
        for (int i = 0; i < pObjMapData.StageCount; i++)
        {
            // Even when the count matches, each slot's old button is destroyed, so every call
            // rebuilds the map's buttons from current user data.
            if (m_szButtons[i] != null)
            {
                Destroy(m_szButtons[i].gameObject);
                m_szButtons[i] = null;
            }

            MapDataBase.StageData pObjStageData = pObjMapData.Get(i);

            if (!UserData.Instance.Stages.IsStageActive(pObjStageData.ID))
            {
             
                continue;
            }

            // Stage已经解锁。
            UserStage pObjUserStage = UserData.Instance.Stages.GetStage(pObjStageData.ID);

            // An active stage without a user record gets zero stars.
            int n32Star = pObjUserStage == null ? 0 : pObjUserStage.Star;

            // 生成按钮。
            GameObject objButton = (GameObject)Instantiate(m_pobjButtonPrefab);

            objButton.transform.parent = m_pobjContent;
            objButton.transform.localScale = Vector3.one;
            objButton.transform.localPosition = Vector3.zero;

            // Init runs before SetUnlock so the button already holds the map UI that its click
            // handler calls.
            m_szButtons[i] = objButton.GetComponent<ButtonStage>();
            m_szButtons[i].Init(m_pobjMap);
            m_szButtons[i].SetUnlock(pObjStageData, n32Star);

        }
    }
}
