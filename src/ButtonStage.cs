/*
 * Shows one unlocked stage on a map. Init stores the map UI. SetUnlock places the button from the
 * stage coordinates and sets its type icon, name text and star row. A click sends tutorial and
 * tracking events, then asks the stored map UI to load the stage, so Init must run first.
 */
using UnityEngine;

public class ButtonStage : MonoBehaviour
{
    public StringIDLabel m_pobjName;
    public GridAutoCenter m_pobjGrid;
    public GameObject m_pobjStarPrefab;
    public UISprite m_pobjIconType;
    public UISprite m_pobjIconCounter;
    public GameObject stars;
    public UISprite framee;
    MapUI m_pobjMap;
    bool m_bInited;
    string m_strStageID;

    /// <summary>
    /// Later calls are ignored, so the first map UI passed stays in use.
    /// </summary>
    public void Init(MapUI pMap)
    {
        if (m_bInited)
        {
            return;
        }

        m_bInited = true;
        m_pobjMap = pMap;
    }

    public MapDataBase.StageData d;

    public void SetUnlock(MapDataBase.StageData data, int starCount)
    {
        
        
        d = data;
        m_strStageID = data.ID;
        
        // 设置位置。
        gameObject.SetActive(true);
        
        Vector3 position = transform.localPosition;
        
        // Data coordinates are shifted so that data point (0, 0) lands at (-480, 320) with y
        // flipped; for example, (500, 100) becomes (20, 220).
        position.x = data.X - 480;
        position.y = 320 - data.Y;
        transform.localPosition = position;
        
        // 设置选项类型。
        UserStage pObjUserStage = UserData.Instance.Stages.GetStage(data.ID);
        
        // This only hides the counter icon; a stage with a counter leaves it as it was.
        if (pObjUserStage == null || !pObjUserStage.hasCounter)
        {
            m_pobjIconCounter.gameObject.SetActive(false);
        }
        
        string strIconID = string.Empty;
        
        // Types other than 0, 2 and 3 leave the ID empty, which hides the type icon; type 3 also
        // swaps the frame and hides the stars.
        switch (data.Type)
        {
            case 0:
                strIconID = "icon_crown_disable";
                break;
            case 2:
                strIconID = "icon_crown";
                break;
            case 3:
                strIconID = "icon_treasure";
                framee.spriteName = "99";
                stars.SetActive(false);
                break;
        }
        
        if (string.IsNullOrEmpty(strIconID))
        {
            m_pobjIconType.gameObject.SetActive(false);
        }
        else
        {
            m_pobjIconType.spriteName = strIconID;
            m_pobjIconType.MakePixelPerfect();
        }
        
        // 设置名字文本。
        if (data.Type == 0 || data.Type == 3)
        {
            m_pobjName.text = data.Name;
        }
        else
        {
            // Rank is zero-based, so rank 2 on map 1 adds a second line reading "1-3".
            m_pobjName.text = data.Name+"\n"+data.MapID+ "-" + (data.Rank + 1);
        }
        
        // 设置星级。
        for (int i = 0; i < starCount; i++)
        {
            GameObject star = (GameObject)Instantiate(m_pobjStarPrefab);
            
            star.transform.parent = m_pobjGrid.transform;
            
            star.transform.localPosition = new Vector3(0, 0, -1);
            star.transform.localScale = new Vector3(28, 28, 1);
            star.name = "Star";
        }

        // Three stars replace the frame sprite, overriding the frame chosen for type 3.
        if (starCount == 3)
        {
            framee.spriteName = "button_map2";
        }
        m_pobjGrid.RefreshPosition();
    }
    
    void OnClick()
    {
        // Clicks on stages "1" and "2" are tracked only while the matching tutorial dialog object
        // exists in the scene.
        if (m_strStageID == "1" && GameObject.Find("Dialog_ClickStage1_1") != null)
        {
            MixpanelControlInterface.Instance.SendEvent("111_Button_Quest1-1");
            FlurryControlInterface.flurryTrackEvent("111_Button_Quest1-1");
        }
        if (m_strStageID == "2" && GameObject.Find("Dialog_ClickStage1_2") != null)
        {
            MixpanelControlInterface.Instance.SendEvent("116_Button_Quest1-2");
            FlurryControlInterface.flurryTrackEvent("116_Button_Quest1-2");
        }
        //触发点击stage的新手引导
        if (d.MapID == "1" && d.Rank + 1 == 3)
        {
            Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.ClickButtonStage);
        }
        m_pobjMap.LoadStage(m_strStageID);
    }
    
    void MagBoxBack(int  t)
    {
        Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.ClickButtonTipInfo);
    }
}
