/*
 * Shows the activity banner panel. Enter requests the activity list, and Init builds one
 * ActivityPrefab banner per entry, reusing textures cached in UserData or downloading them by
 * their Pic name. OnAckGetPic matches each downloaded image to its banner through m_objActivity,
 * keyed by the file name at the end of the URL. Init also starts a clock seeded from the server
 * time that ticks once per second. It shows an advertisement while the UserData.ShowAD flag is set
 * and clears the flag. Most navigation handlers empty m_objActivity before leaving, so image
 * replies that arrive later find no banner.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using IFacebook;
using MixpanelExtensionMethods;

public class ActivityInterface : MonoBehaviour {

    public UIGrid m_objUIGrid;
    public GameObject m_objActivityPrefab;
    public UILabel m_labelServerTime;
    /// <summary>
    /// State 1 makes Init call OnClickSoftBlog once the banners are built; 0 just shows the list.
    /// </summary>
    private int nowState;
    public UISprite m_objbackground_button_activity;

    public GameObject m_AD;
    public GameObject m_ADBtn;

    private GameObject m_sevenEffect;//七天签到按钮特效

    /// <summary>
    /// Folder path placed before each Pic name to form the download request.
    /// </summary>
    private string m_strLaction = "/public/images/activity/";

    /// <summary>
    /// Maps each Pic name to its banner; two entries with the same Pic would make Dictionary.Add
    /// throw.
    /// </summary>
    public Dictionary<string, GameObject> m_objActivity;
    /// <summary>
    /// Starts at the entry count and goes down for each entry that needs no download.
    /// </summary>
    private int m_n32Cnt;

    private System.DateTime m_serverT;

    public void Enter(int state = 0)
    {

        m_AD.gameObject.SetActive(false);
        m_ADBtn.gameObject.SetActive(false);

        nowState = state;
        HttpClient.Instance.Request("activity.php?do=ActivityInfo", null, new HttpClient.OnResponse(OnGetActivity));
        UISystem.Instance.ShowLoading(this.gameObject);
    }

    void OnGetActivity(Response ret)
    {
        UISystem.Instance.OnLoadOK(this.gameObject);
        // On failure the overlay is dismissed and the panel stays empty.
        if (ret.NetError || !ret.Success)
        {
            UISystem.Instance.OnLoadOK(this.gameObject);
            return;
        }
        
        Init(ret.Data, ret.ServerTime);
    }

    /// <summary>
    /// Advances the stored server time by one second on each call instead of asking the server
    /// again.
    /// </summary>
    void UpdateTime()
    {
        m_serverT = m_serverT.AddSeconds(1);
        ShowTime();
    }
    void ShowTime()
    {
        m_labelServerTime.ifUserAbLine = false;
        // Format is year/MM/dd, two spaces, then HH:mm:ss; month 3 and day 5 appear as 03 and 05.
        m_labelServerTime.text = m_serverT.Year.ToString() + "/" + m_serverT.Month.ToString("00") + "/" + m_serverT.Day.ToString("00") + "  " + m_serverT.Hour.ToString("00") + ":" + m_serverT.Minute.ToString("00") + ":" + m_serverT.Second.ToString("00");
    }

    public void Init(JsonData res,System.DateTime t)
    {

        if (SevenInterface.m_isEffect)
        {
            if (m_sevenEffect == null)
            {
                m_sevenEffect = this.transform.FindChild("Anchor_left/button_Seven/ButtonEffect").gameObject;
            }
            m_sevenEffect.SetActive(true);
        }
        else
        {
            if (m_sevenEffect == null)
            {
                m_sevenEffect = this.transform.FindChild("Anchor_left/button_Seven/ButtonEffect").gameObject;
            }
            m_sevenEffect.SetActive(false);
        }

        m_AD.gameObject.SetActive(false);
        m_ADBtn.gameObject.SetActive(false);
        // The ad appears only when the server info sets showAD to 1 and the session flag is still
        // set. Clearing the flag stops later Init calls from showing it again.
        if (m_AD && UserData.Instance.Info.showAD == 1 && UserData.Instance.ShowAD)
        {
            UserData.Instance.ShowAD = false;
            m_AD.gameObject.SetActive(true);
            m_ADBtn.gameObject.SetActive(true);
            // The image is filled in when the download finishes; a null texture keeps the current
            // one.
            HttpClient.Instance.RequestUrl(UserData.Instance.Info.showADImg, (WWW www) =>
            {
                if (www.texture != null)
                {
                    m_AD.GetComponent<UITexture>().mainTexture = www.texture;
                }
            });
        }

        m_objActivity = new Dictionary<string, GameObject>();
        m_n32Cnt = res.Count;
        m_serverT = t;
        ShowTime();
        // Ticks begin one second after Init and repeat every second; each Init call adds its own
        // repeat.
        InvokeRepeating("UpdateTime", 1, 1);
        for (int i = 0; i < res.Count; i++)
        {
            GameObject _obj = Instantiate(m_objActivityPrefab) as GameObject;
            ActivityPrefab _prefab = _obj.GetComponent<ActivityPrefab>();
            // The index is padded to four digits, so entry 12 is named "0012".
            _obj.name = i.ToString("0000");
            if (res[i].Contains("Url")) {
                _prefab.SetUrl(res[i]["Url"].ToString());
            } else {
                _prefab.SetUrl(null);
            }
            if (res[i].Contains("Pic")) {
                if (UserData.Instance.m_objTextureData.ContainsKey(res[i]["Pic"].ToString())) {
                    //已经加载的贴图
                    m_n32Cnt--;
                    _prefab.Init(UserData.Instance.m_objTextureData[res[i]["Pic"].ToString()] as Texture2D);
                    _prefab.SetButton(true);
                } else {
                    //没有加载的贴图进行新增数据,等待回调
                    HttpClient.Instance.Request(m_strLaction + res[i]["Pic"].ToString(), OnAckGetPic);
                    _prefab.SetButton(false);
                }
                // Registered for every entry with a Pic, whether cached or pending, so OnAckGetPic
                // can find it.
                m_objActivity.Add( res[i]["Pic"].ToString(), _obj);
            } else {
                m_n32Cnt--;
                // Init with null leaves the prefab's placeholder sprite showing.
                _prefab.Init(null);
                _prefab.SetButton(true);
            }
            _obj.transform.parent = m_objUIGrid.transform;
            _obj.transform.localPosition = new Vector3(0, 0, -1);
            _obj.transform.localScale = Vector3.one;
        }
        m_objUIGrid.Reposition();

        if (nowState == 1)
        {
            OnClickSoftBlog();
        }
    }

    void OnAckGetPic(WWW www) {


        // A failed download only logs, so that banner keeps its placeholder.
        if (!string.IsNullOrEmpty(www.error))
        {
            DebugLog.Log(www.error);
            return;
        }

        if (www.texture != null)
        {
            char[] separators = {'/', '\\'};
            // The key is the last path segment of the URL, so it matches a Pic value only when Pic
            // has no folder part; for example, ".../activity/a.png" gives "a.png".
            string[] urlParts = www.url.Split(separators);
            string strName = urlParts[urlParts.Length - 1];

            // The texture is cached before the panel check, so a later Init reuses it even when
            // this panel is gone.
            UserData.Instance.AddTexture(strName, www.texture);

            if (m_objActivity != null)
            {
                if (m_objActivity.ContainsKey(strName))
                {
                    ActivityPrefab banner = m_objActivity[strName].GetComponent<ActivityPrefab>();
                    banner.Init(www.texture);
                    banner.SetButton(true);
                }
            }
            else
            {
                DebugLog.Log("activity interface is destroy");
            }
        }
            

    }

    void OnClickSignAward()
    {
        if (m_objActivity == null)
        {
            UISystem.Instance.Backward(this.gameObject);
            UISystem.Instance.CreateLayer("Activity/SignAwardInterfaceEx");
        }
        else
        {
            if (m_objActivity.Count > 0)
            {
                m_objActivity.Clear();
                m_objActivity = null;
            }

            UISystem.Instance.Backward(this.gameObject);
            UISystem.Instance.CreateLayer("Activity/SignAwardInterfaceEx");
        }
    }

    void OnClickActivity()
    {

    }

    void OnClickBuy()
    {
        MixpanelControlInterface.Instance.SendEvent("Button_Recharge_Activity");
        FlurryControlInterface.flurryTrackEvent("Button_Recharge_Activity");
        if (m_objActivity == null)
        {
            UISystem.Instance.Backward(this.gameObject);
            UserData.Instance.ShowMenuVip = 2;
            UISystem.Instance.CreateLayer("Store/NewRecharge");
        }
        else
        {
            if (m_objActivity.Count > 0)
            {
                m_objActivity.Clear();
                m_objActivity = null;
            }

            UISystem.Instance.Backward(this.gameObject);
            UserData.Instance.ShowMenuVip = 2;
            UISystem.Instance.CreateLayer("Store/NewRecharge");
        }
    }

    void OnClickClose()
    {
        if (m_objActivity == null)
        {
            UISystem.Instance.Backward(this.gameObject);
        }
        else
        {
            if (m_objActivity.Count > 0)
            {
                m_objActivity.Clear();
                m_objActivity = null;
            }

            UISystem.Instance.Backward(this.gameObject);
        }
    }

    /// <summary>
    /// Unlike the other handlers, it leaves m_objActivity untouched.
    /// </summary>
    void OnClickSeven(){
        UISystem.Instance.Backward(this.gameObject);
        UISystem.Instance.CreateLayer("Activity/SevenInterface");
    }

    /// <summary>
    /// With no banner map it opens SoftBlogInterface; otherwise it opens ActionAwardInterfaceEx.
    /// When Init forwards state 1 here after building the banners, the map exists, so the award
    /// panel is the one that opens.
    /// </summary>
    void OnClickSoftBlog()
    {
        if (m_objActivity == null) {
            Debug.Log("ONclickSoft");
            UISystem.Instance.Backward(this.gameObject);
            UISystem.Instance.CreateLayer("Activity/SoftBlogInterface");
        }else {
            Debug.Log("ONcl11111ickSoft");
            if (m_objActivity.Count > 0) {
                m_objActivity.Clear();
                m_objActivity = null;
            }
            UISystem.Instance.Backward(this.gameObject);
            UISystem.Instance.CreateLayer("Activity/ActionAwardInterfaceEx");
        }
    }

    void showADInfo()
    {
        if (m_AD)
        {
            m_AD.gameObject.SetActive(false);
            m_ADBtn.gameObject.SetActive(false);
        }
        // Opens showADUrl with Application.OpenURL after hiding the ad.
        Application.OpenURL(UserData.Instance.Info.showADUrl);
    }

    void OnCloseAD()
    {
        if (m_AD)
        {
            m_AD.gameObject.SetActive(false);
            m_ADBtn.gameObject.SetActive(false);
        }
    }
}
