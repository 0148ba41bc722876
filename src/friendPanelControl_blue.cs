/*
 * Shows one friend row on the blue friend list. Init fills it with data that UserData already
 * caches for that friend id. The claim and send energy buttons are greyed and disabled when their
 * flags are off. Each frame the row's two box colliders are resized to the background's scale. A
 * click opens the friend-detail layer with the stored interface object and friend id.
 */
using UnityEngine;
using System;

public class friendPanelControl_blue : MonoBehaviour
{
    public GameObject m_objHeaderPic;
    public GameObject m_objWinRate;
    public GameObject m_objRank;
    public GameObject m_objLevel;
    public GameObject m_objName;
    public GameObject m_objEnergySurplusBackground;
    public GameObject m_objEnergySendBackground;
    //
    public GameObject m_objEnergySurplusBackgroundtex;
    public GameObject m_objEnergySendBackgroundtex;
    //
    public GameObject m_objUIBackground;
    public BoxCollider m_objBigCollider;
    public BoxCollider m_objSmallCollider;

    /// <summary>
    /// Texture slots assigned in the inspector. The methods here use sprite names instead.
    /// </summary>
    public Texture _lingqu;
    public Texture _lingqu_hui;
    public Texture _zengsong;
    public Texture _zengsong_hui;

    private GameObject m_objInterface;

    public GameObject _won1;
    public GameObject _won2;
    public GameObject _ran1;
    public GameObject _ran2;

    /// <summary>
    /// Set by Init. It is returned by GetFriendId and passed to the detail layer.
    /// </summary>
    private String m_strFriendId;

    public String GetFriendId()
    {
        return m_strFriendId;
    }

    /// <summary>
    /// The sprite backgrounds are shown and their texture twins are hidden when the row starts.
    /// </summary>
    void Start()
    {
        //修flash加载后闪一下
        m_objEnergySurplusBackground.SetActive(true);
        m_objEnergySendBackground.SetActive(true);
        m_objEnergySurplusBackgroundtex.SetActive(false);
        m_objEnergySendBackgroundtex.SetActive(false);
    }
    /// <summary>
    /// The friend must already be in UserData.Instance.Friends, because the fields below are read
    /// from the object that GetFriend returns for this id.
    /// </summary>
    public void Init(String id, GameObject obj)
    {
        m_objInterface = obj;
        m_strFriendId = id;

        Friend friend = UserData.Instance.Friends.GetFriend(id);
        UITexture objTexture = m_objHeaderPic.GetComponent<UITexture>();
        String path = Common.GetCardHeadPath(friend.Avatar, friend.Sex);
        ResourceSystem.Load(path,
            delegate(UnityEngine.Object asset)
            {
                objTexture.mainTexture = asset as Texture;
            }
        );

        UILabel label = m_objWinRate.GetComponent<UILabel>();
        label.text = friend.WinRate + "%";

        UILabel label_rank = m_objRank.GetComponent<UILabel>();
        label_rank.text = friend.Rank.ToString();
        // A rank of 0 is shown as "-". For example, Rank 0 displays "-" and Rank 37 displays "37".
        if (label_rank.text == "0")
        {
            label_rank.text = "-";
        }
        UILabel label_level = m_objLevel.GetComponent<UILabel>();
        label_level.text = "Level " + friend.Level;
        UILabel label_name = m_objName.GetComponent<UILabel>();
        label_name.text = friend.Name;

        // Each energy button's UIButton sits on the parent of its background. It is disabled
        // together with the grey sprite and enabled again with the normal one, so a reused row
        // picks up the current flags.
        if (friend.EnergySurplus == false)
        {
            UISprite sprite = m_objEnergySurplusBackground.GetComponent<UISprite>();
            sprite.spriteName = "lingqu_hui";
            UIButton button = m_objEnergySurplusBackground.transform.parent.GetComponent<UIButton>();
            button.enabled = false;
        }
        else
        {
            UISprite sprite = m_objEnergySurplusBackground.GetComponent<UISprite>();
            sprite.spriteName = "rect_lingqu";
            UIButton button = m_objEnergySurplusBackground.transform.parent.GetComponent<UIButton>();
            button.enabled = true;
        }

        if (friend.EnergySend == false)
        {
            UISprite sprite = m_objEnergySendBackground.GetComponent<UISprite>();
            sprite.spriteName = "zengsong_hui";
            UIButton button = m_objEnergySendBackground.transform.parent.GetComponent<UIButton>();
            button.enabled = false;
        }
        else
        {
            UISprite sprite = m_objEnergySendBackground.GetComponent<UISprite>();
            sprite.spriteName = "rect_zengsong";
            UIButton button = m_objEnergySendBackground.transform.parent.GetComponent<UIButton>();
            button.enabled = true;
        }

        // Only sprites from the "ui_text" atlas are resized to their native pixel size. Other
        // sprites keep their set scale.
        UISprite[] sprites = gameObject.transform.GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            if (sprite.atlas.name == "ui_text")
            {
                sprite.MakePixelPerfect();
            }
        }
    }
    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
        if (pause == true)
        {

        }
    }
    /// <summary>
    /// Example: a background scale of 300×100 gives a big collider of 300×120 centred at (150, 10),
    /// and a small one of 300×100 centred at x 150.
    /// </summary>
    void Update()
    {
        m_objBigCollider.size =
            new Vector3(
                m_objUIBackground.transform.localScale.x,
                m_objUIBackground.transform.localScale.y + 20,
                m_objBigCollider.size.z);
        m_objBigCollider.center = new Vector3(
            m_objUIBackground.transform.localScale.x / 2,
            10,
            m_objBigCollider.center.z);
        m_objSmallCollider.size =
            new Vector3(
                m_objUIBackground.transform.localScale.x,
               m_objUIBackground.transform.localScale.y,
                m_objSmallCollider.size.z);

        m_objSmallCollider.center = new Vector3(
            m_objSmallCollider.size.x / 2,
            m_objSmallCollider.center.y,
            m_objSmallCollider.center.z);
    }



    /// <summary>
    /// Opens the detail layer and initialises it in the creation callback with this row's interface
    /// object and friend id.
    /// </summary>
    void OnClickFriend()
    {
        UISystem.Instance.CreateLayer("Society/friend/FriendDetailInterface", delegate(GameObject layer)
                {
                    FriendDetailInfo detail = layer.GetComponent<FriendDetailInfo>();
                    detail.Init(m_objInterface, m_strFriendId);
                }
        );
    }
}
