using UnityEngine;

/// <summary>
/// The content of a reward pop-up layout: title, description, icon, coins, exp, honour, stars
/// and count, set through Slider_MsgBox.Set.
/// </summary>
public class MessageBoxContent : MonoBehaviour
{
    public UILabel m_pobjLabelTitle;
    public UILabel m_pobjLabelDiscp;
    public UISprite m_pobjSpriteIcon;
    public UITexture m_pobjTextureIcon;
    public UILabel m_pobjLabelCoins;
    public UISprite m_Sprite_Exp;
    public UILabel m_pobjLabelExp;
    public UILabel m_pobjLabelHonor;
    public UILabel m_pobjLabelCount;
    public StarNumManager m_pobjStar;
    /// <summary>
    /// Kept so FillTitle can refill the same template; empty until SetTitle runs.
    /// </summary>
    string m_strTitleID = "";

    void SetTitle(string id)
    {
        m_strTitleID = id;
        m_pobjLabelTitle.text = LanguageSystem.Instance.IDTable.GetUIString(id);
    }

    void FillTitle(string[] paramList)
    {
        // Call SetTitle first: this rebuilds from the raw template, so repeated fills never stack.
        m_pobjLabelTitle.text = Common.FillString(LanguageSystem.Instance.IDTable.GetUIString(m_strTitleID), paramList);
    }

    void SetDiscp(string text)
    {
        m_pobjLabelDiscp.text = text;
    }

    void SetSprite(string spriteName)
    {
        m_pobjSpriteIcon.spriteName = spriteName;
    }

    void SetTexture(string path)
    {
        ResourceSystem.Load(path, delegate(Object asset)
        {
            // An asset that is not a Texture gives null here and clears the icon.
            m_pobjTextureIcon.mainTexture = asset as Texture;
        });
    }

    void SetCoins(string coins)
    {
        m_pobjLabelCoins.text = coins;
    }

    void SetExp(string exp)
    {
        m_pobjLabelExp.text = exp;
    }

    void SetHonor(string honor)
    {
        m_pobjLabelHonor.text = honor;
    }

    void SetStar(int star)
    {
        m_pobjStar.setStarNum(star);
    }

    void SetIconCount(string count)
    {
        // A count of 3 shows as "x3".
        m_pobjLabelCount.text = "x" + count;
    }
}
