/*
 * Drives one map-selection button that starts locked. SetUnLock, or UnLock, which first spawns a
 * highlight effect, stores the map UI and switches to unlocked sprites. It also sets the counter
 * and extra-background markers from user and map data. OnSelected swaps between selected and
 * unselected looks, and unlocking reapplies the last stored selection. A click clears the effect
 * and asks the map UI to load this map by ID, but only once the button is unlocked and has a map
 * UI.
 */
using UnityEngine;

public class ButtonMap  : MonoBehaviour {

	private string m_strMapID;
	
	public UISprite m_pobjBackground;
    public UISprite m_pobjBackground1;
	public UILabel m_pobjID;
	public UIButton m_pobjButton;
    public UISprite m_pobjLockBackground;
    public UISprite m_pobjCounterAttack;

	public Color m_colorSelected;
	public Color m_colorUnSelected;

    public float m_fHeightAdjust;
    [HideInInspector]
    public MapUI m_pobjMap;

    bool m_bSelected;
    bool m_bLocked = true;
    Effect m_pobjButtonEffect;

    /// <summary>
    /// Setting ID also writes the label; assign it before SetUnLock, which looks up the map by this
    /// value.
    /// </summary>
    public string ID
    {
        get
        {
            return m_strMapID;
        }
        set
        {
            m_strMapID = value;
            m_pobjID.text = value;
        }
    }

    public void SetUnLock(MapUI pMap) 
    {
        m_pobjMap = pMap;
        m_bLocked = false;
        m_pobjBackground.spriteName = "button_map";
        m_pobjBackground1.spriteName = "button_map1";
        if (UserData.Instance.Stages.GetMap(ID).hasCounter)
        {
            m_pobjCounterAttack.gameObject.SetActive(true);
        }
        else
        {
            m_pobjCounterAttack.gameObject.SetActive(false);
        }
        m_pobjLockBackground.gameObject.SetActive(false);
        // The second background shows only when ShowNewBackgroup finds three stars on every active
        // regular stage.
        m_pobjBackground1.gameObject.SetActive(ShowNewBackgroup());
        // Reapplies the stored selection so its sprites replace the unlocked ones set above.
        OnSelected(m_bSelected);

    }

    public void UnLock(MapUI pMap)
    {
        CreateEffect();
        SetUnLock(pMap);
    }

	void OnClick() 
	{
        // The effect is removed on every click, even when the button is locked and nothing else
        // happens.
        DestroyEffect();
        if (m_bLocked)
        {
            return;
        }
        if (m_pobjMap == null)
        {
            return;
        }
        m_pobjMap.LoadMap(m_strMapID);
	}

    /// <summary>
    /// Walks the map's stages in order and returns false at the first active stage that is neither
    /// maze nor branch and does not have exactly three stars. A stage with no user record counts as
    /// zero stars. Inactive, maze and branch stages are skipped, so a map with no stage left to
    /// check returns true.
    /// </summary>
    private bool ShowNewBackgroup()
    {
        MapDataBase.MapData pObjMapData = Singleton<MapDataBase>.Instance.GetMapData(m_strMapID);

        for (int i = 0; i < pObjMapData.StageCount; i++)
        {
            MapDataBase.StageData pObjStageData = pObjMapData.Get(i);

            if (!UserData.Instance.Stages.IsStageActive(pObjStageData.ID))
            {
                continue;
            }

            UserStage pObjUserStage = UserData.Instance.Stages.GetStage(pObjStageData.ID);

            int n32Star = pObjUserStage == null ? 0 : pObjUserStage.Star;

            if (pObjStageData.isMaze || pObjStageData.isBranch)
            {
                continue;
            }
            if (n32Star != 3)
            {
                return false;
            }
        }
        return true;
    }

    public void OnSelected(bool selected) 
	{
		if (selected) 
		{
            DestroyEffect();
			m_pobjButton.defaultColor = m_colorSelected;
			m_pobjBackground.spriteName = "button_map";
            m_pobjBackground1.spriteName = "button_map1";
            m_pobjBackground.transform.localScale = new Vector3(104, 97, 1);
		} 
		else 
		{
			m_pobjButton.transform.localPosition = Vector3.zero;
			m_pobjButton.defaultColor = m_colorUnSelected;
			m_pobjBackground.spriteName = "button_map_disable";
            m_pobjBackground1.spriteName = "button_map_disable1";
            m_pobjBackground.transform.localScale = new Vector3(98, 96, 1);
		}
        m_bSelected = selected;
        m_pobjButton.UpdateColor (true, true);

	}

    /// <summary>
    /// Returns early while an effect exists; the created effect is parented to this button at its
    /// origin with unit scale.
    /// </summary>
    private void CreateEffect() 
    {
        if (m_pobjButtonEffect != null)
            return;

        Effect.Create("fx_ui_buttonactive", delegate(Effect effect)
        {
            m_pobjButtonEffect = effect;
            m_pobjButtonEffect.transform.parent = transform;
            m_pobjButtonEffect.transform.localPosition = new Vector3(0, 0, 0);
            m_pobjButtonEffect.transform.localScale = Vector3.one;
        });
    }

    private void DestroyEffect() 
    {
        if (m_pobjButtonEffect == null)
            return;
        Destroy(m_pobjButtonEffect.gameObject);
        m_pobjButtonEffect = null;
    }
}
