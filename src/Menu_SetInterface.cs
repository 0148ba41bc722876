/*
 * Runs the settings menu. OnLoad shows the current avatar and sets each toggle pair from the
 * current audio and auto-battle settings, and the toggle handlers write those settings. The menu
 * opens the avatar or name sub-panel as a child, and OnRetrun closes that sub-panel first before
 * it sends the avatar and leaves the menu. The clear button is also exposed through a static field
 * so that the avatar picker can hide and restore it.
 */
using UnityEngine;
using JALVEDOR.Protocol.HTTP;
using LitJson;

public class Menu_SetInterface : MonoBehaviour {


    public GameObject m_objHeadersSetPrefab = null;

    public GameObject m_objNameSetPrefab = null;

    GameObject m_objHeadersSet = null;

    public UITexture m_uiTexHeader = null;

    public UISprite m_pobjBGMOn = null;
    public UISprite m_pobjBGMOff = null;

    public UISprite m_pobjSFXOn = null;
    public UISprite m_pobjSFXOff = null;

    public UISprite m_pobjAutoBattleOn = null;
    public UISprite m_pobjAutoBattleOff = null;

    public UIButton m_Button_Clear = null;

    /// <summary>
    /// This is shared across instances and filled only once, by the first OnLoad. HeadersInterface
    /// toggles it from outside.
    /// </summary>
    public static GameObject m_Button_ClearEx = null;
    void OnLoad(UISystem.LoadOperation op)
    {
        ResourceSystem.Load(Common.GetCardHeadPath(UserData.Instance.Info.Avatar, UserData.Instance.Info.Sex.ToString()), delegate(UnityEngine.Object asset)
        {
            m_uiTexHeader.mainTexture = asset as Texture;
        });
        // The handlers also write the setting, so any BGM or SFX volume above zero is raised to
        // 1.0 when the menu loads.
        if (AudioSystem.BGMVolume > 0.0f)
        {
            OnBGMOn();
        }
        else
        {
            OnBGMOff();
        }
        if (AudioSystem.SFXVolume > 0.0f)
        {
            OnSFXOn();
        }
        else
        {
            OnSFXOff();
        }
        if (UserSettings.AutoBattle)
        {
            OnAutoBattleOn();
        }
        else
        {
            OnAutoBattleOff();
        }
        if (Menu_SetInterface.m_Button_ClearEx == null)
        {
            Menu_SetInterface.m_Button_ClearEx = transform.FindChild("rightBtns/clear").gameObject;
        }

        // Deactivating and then reactivating the clear button re-runs its enable logic.
        m_Button_Clear.gameObject.SetActive(false);
        m_Button_Clear.gameObject.SetActive(true);
    }

    /// <summary>
    /// Changes only the local avatar and its texture. The server is told when the menu is left
    /// through OnRetrun.
    /// </summary>
    public void Select(string cardid)
    {
        ResourceSystem.Load(Common.GetCardHeadPath(cardid, UserData.Instance.Info.Sex.ToString()), delegate(UnityEngine.Object asset)
        {
            m_uiTexHeader.mainTexture = asset as Texture;
        });

        //设置userinfo
        UserData.Instance.Info.Avatar = cardid;
    }

    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
        if (pause)
        {
            return;
        }
    }
    void OnClickChangeHeader()
    {
        // Both sub-panels are stored in the same field, so only the most recently opened one is
        // tracked. The z of -10 places it in front of the menu.
        m_objHeadersSet = GameObject.Instantiate(m_objHeadersSetPrefab) as GameObject;
        m_objHeadersSet.transform.parent = gameObject.transform;
        m_objHeadersSet.transform.localScale = new Vector3(1, 1, 1);
        m_objHeadersSet.transform.localPosition = new Vector3(0, 0, -10);
        m_objHeadersSet.GetComponent<HeadersInterface>().Init(gameObject);
    }
    void OnClickChangeName()
    {
        m_objHeadersSet = GameObject.Instantiate(m_objNameSetPrefab) as GameObject;
        m_objHeadersSet.transform.parent = gameObject.transform;
        m_objHeadersSet.transform.localScale = new Vector3(1, 1, 1);
        m_objHeadersSet.transform.localPosition = new Vector3(0, 0, -10);
        m_objHeadersSet.GetComponent<NameChangePrefab>().Init(gameObject);
    }
    void OnRetrun()
    {
        // A first back press only closes an open sub-panel. The avatar is sent and the menu closed
        // only when no sub-panel is open.
        if (m_objHeadersSet != null)
        {
            Destroy(m_objHeadersSet);
            m_objHeadersSet = null;
            m_Button_Clear.gameObject.SetActive(true);
            return;
        }

        //发收一次更新avatar信息
        WWWForm form = new WWWForm();
        form.AddField("Avatar", UserData.Instance.Info.Avatar);
        HttpClient.Instance.Request("user.php?do=EditAvatar", form, OnAckEditAvatar);

        UISystem.Instance.Backward(gameObject);

    }

    void OnAckEditAvatar(Response res)
    {

    }

    void OnClear()
    {
        GameClient.Instance.clearVersion();
        UserInfoNotice.ifHeadClear = true;
        UserData.Instance.RequestUserInfo();
        // Waits two seconds for the requested user info before reloading the head texture.
        Invoke("ShowHeadInfo", 2f);
    }
    void ShowHeadInfo()
    {
        // Cancels any other pending calls queued by repeated presses of the clear button.
        CancelInvoke("ShowHeadInfo");
        ResourceSystem.Load(Common.GetCardHeadPath(UserData.Instance.Info.Avatar, UserData.Instance.Info.Sex.ToString()), delegate(UnityEngine.Object asset)
        {
            m_uiTexHeader.mainTexture = asset as Texture;
        });
    }
    /// <summary>
    /// Each On/Off handler sets the sprites of both buttons in its pair and then the setting, so
    /// the pair always matches the stored value.
    /// </summary>
    void OnBGMOn()
    {
        m_pobjBGMOn.spriteName = "kaihong";
        m_pobjBGMOff.spriteName = "guanhui";
        AudioSystem.BGMVolume = 1.0f;
    }
    void OnBGMOff()
    {
        m_pobjBGMOn.spriteName = "kaihui";
        m_pobjBGMOff.spriteName = "guanhong";
        AudioSystem.BGMVolume = 0.0f;
    }
    void OnSFXOn()
    {
        m_pobjSFXOn.spriteName = "kaihong";
        m_pobjSFXOff.spriteName = "guanhui";
        AudioSystem.SFXVolume = 1.0f;
    }
    void OnSFXOff()
    {
        m_pobjSFXOn.spriteName = "kaihui";
        m_pobjSFXOff.spriteName = "guanhong";
        AudioSystem.SFXVolume = 0.0f;
    }
    void OnAutoBattleOn()
    {
        m_pobjAutoBattleOn.spriteName = "kaihong";
        m_pobjAutoBattleOff.spriteName = "guanhui";
        UserSettings.AutoBattle = true;
    }
    void OnAutoBattleOff()
    {
        m_pobjAutoBattleOn.spriteName = "kaihui";
        m_pobjAutoBattleOff.spriteName = "guanhong";
        UserSettings.AutoBattle = false;
    }

    
}
