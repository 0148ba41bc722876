/*
 * Holds one activity banner: Init swaps the placeholder sprite for a texture, and a tap opens the
 * stored URL in a WebViewBar layer.
 */
using UnityEngine;

public class ActivityPrefab : MonoBehaviour {

    public UITexture m_objUITexture;
    public GameObject m_objButton;
    public UISprite m_objUISprite;

    private string m_strUrl = string.Empty;

    /// <summary>
    /// A null texture changes nothing, so the sprite stays visible.
    /// </summary>
    public void Init(Texture2D tex) {
        if (tex != null) {
            m_objUITexture.mainTexture = tex;
            m_objUITexture.gameObject.SetActive(true);
            m_objUISprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A null url keeps the earlier value (empty at first), and an empty URL makes OnClick return
    /// early.
    /// </summary>
    public void SetUrl(string url) {
        if (url != null) {
            m_strUrl = url;
        }
    }

    public void SetButton(bool flag) {
    }


    void OnClick()
    {
        Debug.Log("tester---onClickTest"+m_strUrl);
        if (string.IsNullOrEmpty(m_strUrl))
        {
            return;
        }


        // Once created, the layer is placed at z -1 with unit scale.
        UISystem.Instance.CreateLayer("Activity/WebViewBar", delegate(GameObject layer) { layer.GetComponent<WebViewBar>().Enter(m_strUrl);
                                                                                                           layer.transform.localPosition = new Vector3(0, 0, -1);
                                                                                                           layer.transform.localScale    = Vector3.one;
         });
    }
}
