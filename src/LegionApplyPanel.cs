/*
 * Fills one row of a legion-related player list from a JSON record, and swaps the row's background
 * sprites between two looks when it is clicked or cancelled. The row's avatar is loaded by
 * asynchronous callback. Its two box colliders are resized every frame to follow the background
 * scales.
 */
using UnityEngine;
using System;
using LitJson;
public class LegionApplyPanel : MonoBehaviour
{
    public GameObject m_objBackground1;
    public GameObject m_objBackground2;
    public GameObject m_objHeaderPic;
    public GameObject m_objName;
    public GameObject m_objRank;
    public GameObject m_objLoginData;
    public GameObject m_objLevel;
    public BoxCollider m_objBigCollider;
    public BoxCollider m_objSmallCollider;

    /// <summary>
    /// The record passed to Init, kept for the row's lifetime.
    /// </summary>
    JsonData m_JsData;
    GameObject m_objLegionApplyInterface;

    /// <summary>
    /// Reads the keys Avatar, NickName, Level, LastLoginDate and Rank from the record. "Sex" is
    /// optional and picks which head-path overload builds the avatar path.
    /// </summary>
    public void Init(JsonData data, GameObject obj)
    {
        m_JsData = data;
        m_objLegionApplyInterface = obj;

        UITexture objTexture = m_objHeaderPic.GetComponent<UITexture>();
        String path = String.Empty;
        if (data.Contains("Sex"))
        {
            path = Common.GetCardHeadPath(data["Avatar"].ToString(), data["Sex"].ToString());
        }
        else
        {
            path = Common.GetCardHeadPath(data["Avatar"].ToString());
        }

        // The texture is set inside the load callback, so the head picture can appear after Init
        // has returned.
        ResourceSystem.Load(path,
            delegate(UnityEngine.Object asset)
            {
                objTexture.mainTexture = asset as Texture;
            }
        );

        UILabel label = m_objName.GetComponent<UILabel>();
        label.text = data["NickName"].ToString();

        label = m_objLevel.GetComponent<UILabel>();
        label.text = data["Level"].ToString();

        label = m_objLoginData.GetComponent<UILabel>();
        label.text = data["LastLoginDate"].ToString();

        label = m_objRank.GetComponent<UILabel>();
        label.text = data["Rank"].ToString();
    }



    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
        if (pause == true)
        {

        }
    }

    /// <summary>
    /// Switches to the "background_4"/"background_line2" sprites. Cancel restores the "_3" sprites.
    /// </summary>
    void OnClick()
    {
        UISprite sprite = m_objBackground1.GetComponent<UISprite>();
        sprite.spriteName = "background_4";
        sprite = m_objBackground2.GetComponent<UISprite>();
        sprite.spriteName = "background_line2";

        LegionApplyInterface _class = m_objLegionApplyInterface.GetComponent<LegionApplyInterface>();

    }

    public void Cancel()
    {
        UISprite sprite = m_objBackground1.GetComponent<UISprite>();
        sprite.spriteName = "background_3";
        sprite = m_objBackground2.GetComponent<UISprite>();
        sprite.spriteName = "background_line3";
    }

    /// <summary>
    /// The colliders follow the background scales each frame. Example: widths 400 and heights 80
    /// and 40 give a big collider of 400×155 centred at x 200, and a small one of 400×120 centred
    /// at (200, 15).
    /// </summary>
    void Update()
    {
        m_objBigCollider.size =
           new Vector3(
               m_objBackground1.transform.localScale.x,
               m_objBackground1.transform.localScale.y + m_objBackground2.transform.localScale.y + 35,
               m_objBigCollider.size.z);

        m_objBigCollider.center =
            new Vector3(
                m_objBigCollider.size.x / 2,
                m_objSmallCollider.center.y,
                m_objBigCollider.center.z);

        m_objSmallCollider.size =
           new Vector3(
               m_objBackground1.transform.localScale.x,
               m_objBackground1.transform.localScale.y + m_objBackground2.transform.localScale.y,
               m_objSmallCollider.size.z);

        m_objSmallCollider.center =
            new Vector3(
                m_objSmallCollider.size.x / 2,
                15,
                m_objSmallCollider.center.z);
    }
}
