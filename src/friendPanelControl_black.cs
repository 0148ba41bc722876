using UnityEngine;
using LitJson;

/// <summary>
/// A player row of the add-friend screen (suggested players and search results): head, name,
/// level; a tap selects it on its screen and marks it until PrimaryColor.
/// </summary>
public class friendPanelControl_black : MonoBehaviour
{
    public UITexture m_objHeaderPic;
    public UILabel m_objName;
    public UILabel m_objLevel;
    public UISprite m_objBackground;

    string m_strUid;
    GameObject m_objInterface;

    /// <summary>Fills the row from the player's JSON (Uid, NickName, Avatar, Sex, Level); returns
    /// the row's object.</summary>
    public GameObject Init_(int index, JsonData data, string interfaceName, GameObject obj)
    {
        m_objInterface = obj;
        Friend player = new Friend(data);
        m_strUid = player.Uid;
        gameObject.name = index.ToString("000");
        m_objName.text = player.Name;
        m_objLevel.text = "Level " + player.Level;
        ResourceSystem.Load(Common.GetCardHeadPath(player.Avatar, player.Sex), delegate(Object asset)
        {
            m_objHeaderPic.mainTexture = asset as Texture;
        });
        return gameObject;
    }

    public void PrimaryColor()
    {
        m_objBackground.color = Color.white;
    }

    void OnClick()
    {
        m_objBackground.color = Color.green;
        m_objInterface.GetComponent<friendSearchInterface>().SetSelectFriend(m_strUid, gameObject);
    }
}
