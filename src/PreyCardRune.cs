/*
 * Shows one card or rune as a small tile with its name, level, star count and a separately loaded
 * icon. Clicking the tile sends a removal message upward with the stored ID, then detaches and
 * destroys the tile.
 */
using UnityEngine;

public class PreyCardRune : MonoBehaviour
{
    // UI
    public UILabel m_labelName;
    public UILabel m_labelLevel;
    public StarNumManager m_StarNumManager;
    public UITexture m_texIcon;

    /// <summary>
    /// Set only when the user lookup succeeds, and sent with the removal message in OnClick.
    /// </summary>
    string m_strID;
    public UISprite m_UISprite1;
    public UISprite m_UISprite2;
    public UISprite m_UISprite3;


    // Use this for initialization
    void Awake()
    {
        m_UISprite1.MakePixelPerfect();
        m_UISprite2.MakePixelPerfect();
        m_UISprite3.MakePixelPerfect();

        // 去掉panel
        UIPanel panel = transform.GetComponent<UIPanel>();
        if (panel != null)
        {
            Destroy(panel);
        }
    }

    /// <summary>
    /// The JSON value is converted with ToString and shown as a card ID.
    /// </summary>
    public void Init(LitJson.JsonData id)
    {
        SetCard(id.ToString());
    }

    /// <summary>
    /// Chooses between OnRemoveCard and OnRemoveRune in OnClick.
    /// </summary>
    bool m_bIsCard = true;
    public void SetCard(string id)
    {
        m_bIsCard = true;
        UserCardInfo userCardInfo = UserData.Instance.Cards.GetUserCardInfo(id);
        if (userCardInfo != null)
        {
            m_strID = id;

            CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(userCardInfo.CardId);
            // A missing card definition stops here with m_strID already set and the labels
            // unchanged.
            if (cardInfo == null)   return;
            m_labelName.text = cardInfo.CardName;
            m_labelLevel.text = userCardInfo.Level.ToString();

            m_StarNumManager.setStarNum(cardInfo.Star);

            // The icon is set when the load callback runs; an asset that is not a Texture leaves
            // mainTexture null.
            ResourceSystem.Load(Common.GetCardHeadPath(userCardInfo.CardId), delegate(Object asset)
            {
                m_texIcon.mainTexture = asset as Texture;
            });
        }
    }

    public void SetRune(string id)
    {
        m_bIsCard = false;
        UserRuneInfo userRuneInfo = UserData.Instance.Runes.GetUserRuneInfo(id);
        if (userRuneInfo != null)
        {
            m_strID = id;

            RuneInfo runeInfo = Singleton<RuneDataBase>.Instance.GetRuneForID(userRuneInfo.RuneId);
            m_labelName.text = runeInfo.RuneName;
            m_labelLevel.text = userRuneInfo.Level.ToString();

            m_StarNumManager.setStarNum(runeInfo.Star);

            ResourceSystem.Load(Common.GetRuneImgPath(userRuneInfo.RuneId), delegate(Object asset)
            {
                m_texIcon.mainTexture = asset as Texture;
            });
        }
    }

    void Update()
    {

    }

    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
        if (pause)
        {
            return;
        }
    }

    void OnClick()
    {
        if (m_bIsCard)
        {
            // RequireReceiver makes Unity log an error if no ancestor handles the message.
            gameObject.SendMessageUpwards("OnRemoveCard", m_strID, SendMessageOptions.RequireReceiver);
        }
        else
        {
            gameObject.SendMessageUpwards("OnRemoveRune", m_strID, SendMessageOptions.RequireReceiver);
        }
        // Destroy takes effect at the end of the frame, so detaching first removes the tile from
        // its parent's children at once.
        transform.parent = null;
        Destroy(this.gameObject);
    }
}
