using UnityEngine;

/// <summary>
/// The content of the reward pop-up with up to six card icons, each with its name and count.
/// </summary>
public class MostIconBoxContent : MonoBehaviour
{
    public GameObject m_pobjIcon1;
    public GameObject m_pobjIcon2;
    public GameObject m_pobjIcon3;
    public GameObject m_pobjIcon4;
    public GameObject m_pobjIcon5;
    public GameObject m_pobjIcon6;

    GameObject[] Icons
    {
        get { return new GameObject[] { m_pobjIcon1, m_pobjIcon2, m_pobjIcon3, m_pobjIcon4, m_pobjIcon5, m_pobjIcon6 }; }
    }

    /// <summary>Shows (true) or hides (false) every icon slot.</summary>
    public void HideIcon(bool bShow)
    {
        foreach (GameObject icon in Icons)
        {
            icon.SetActive(bShow);
        }
    }

    /// <summary>Fills the slot with the card's head and name, and the count unless it is "0".</summary>
    void SetTexture(GameObject icon, string cardID, string count)
    {
        icon.SetActive(true);
        CardInfo card = Singleton<CardDataBase>.Instance.GetCardForID(cardID);
        UILabel label = icon.GetComponent<UILabel>() ?? icon.AddComponent<UILabel>();
        label.text = (card != null ? card.CardName : cardID) + (count == "0" ? "" : " x" + count);
        UITexture head = icon.GetComponentInChildren<UITexture>();
        if (head != null)
        {
            ResourceSystem.Load(Common.GetCardHeadPath(cardID), delegate(Object asset)
            {
                head.mainTexture = asset as Texture;
            });
        }
    }

    public void SetTexture1(string cardID, string count) { SetTexture(m_pobjIcon1, cardID, count); }
    public void SetTexture2(string cardID, string count) { SetTexture(m_pobjIcon2, cardID, count); }
    public void SetTexture3(string cardID, string count) { SetTexture(m_pobjIcon3, cardID, count); }
    public void SetTexture4(string cardID, string count) { SetTexture(m_pobjIcon4, cardID, count); }
    public void SetTexture5(string cardID, string count) { SetTexture(m_pobjIcon5, cardID, count); }
    public void SetTexture6(string cardID, string count) { SetTexture(m_pobjIcon6, cardID, count); }
}
