/*
 * Single-button message box with info and hint labels set by string ID, plus a grid of card heads.
 * Init adds one copy of the item template per card ID and loads each head image through a
 * callback. A click closes the box and reports 1.
 */
using System;
using UnityEngine;

public class
Alpha_MsgBoxEx : MessageBox
{
    public GameObject hints;
    public GameObject info;
    #region icon
    public GameObject _icon1;
    public GameObject _icon2;
    public GameObject _icon3;
    public GameObject _icon4;
    public GameObject _icon5;
    public UIGrid _grid;
    public GameObject _item;
    #endregion 

    public void Init(string strInfo_id, string strHints_id, string[] cardIds)
    {
        StringIDLabel label = info.GetComponent<StringIDLabel>();

        label.stringID = strInfo_id;

        label = hints.GetComponent<StringIDLabel>();

        label.stringID = strHints_id;

        // An empty cardIds array sets the labels and adds no items.
        for (int i = 0; i < cardIds.Length; i++)
        {
            GameObject obj = Instantiate(_item) as GameObject;

            // Items are named by index: "0", "1" and so on.
            obj.name = i.ToString();
            // After reparenting under the grid, scale and position are reset so the copy sits at
            // the grid's local origin.
            obj.transform.parent = _grid.gameObject.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(0, 0, 0);
            // obj is declared inside the loop, so each load callback sets the texture on its own
            // item.
            ResourceSystem.Load(Common.GetCardHeadPath(cardIds[i]), delegate(UnityEngine.Object asset)
            {
                obj.transform.FindChild("cardHead/headmsg/_headImg").GetComponent<UITexture>().mainTexture = asset as Texture;
            });
        }
    }

    public void setFormatInfo(string[] format)
    {
        StringIDLabel label = info.GetComponent<StringIDLabel>();

        label.Format(format);
    }
    public void setInfoText(string text)
    {
        StringIDLabel label = info.GetComponent<StringIDLabel>();

        label.text = text;
    }
    void OnClick()
    {
        UISystem.Instance.DestroyMessageBox(gameObject);

        if (m_pfunCallback != null)
            m_pfunCallback(1);
    }
}
