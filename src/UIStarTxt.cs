/*
 * Sets a child StringIDLabel's string ID from a star value. Each of the five star cases picks its
 * own key, and any other value keeps the default key.
 */
using UnityEngine;
using Connect;

public class UIStarTxt : MonoBehaviour
{
    private StringIDLabel m_txt;

    void Awake()
    {
        m_txt = gameObject.GetComponentInChildren<StringIDLabel>();
    }

    void OnGUIStar(Common.UIStar star)
    {
        // If no child label was found on Awake, the star value is ignored.
        if (m_txt == null)
        {
            return;
        }

        string starstr = "allStartLv";
        switch (star)
        {
            case Common.UIStar.OneStar:
                starstr = "startLv_1";
                break;
            case Common.UIStar.TwoStar:
                starstr = "startLv_2";
                break;
            case Common.UIStar.TherrStar:
                starstr = "startLv_3";
                break;
            case Common.UIStar.FourStar:
                starstr = "startLv_4";
                break;
            case Common.UIStar.FiveStar:
                starstr = "startLv_5";
                break;
            default:
                break;
        }

        m_txt.stringID = starstr;
    }
}
