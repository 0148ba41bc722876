/*
 * Runs the sell screen: the player picks card and rune materials in a selection layer, the screen
 * lists them in two grids with a combined coin price, and a sale request sends the chosen ids to
 * the server. One StrengthenOpData holds the chosen ids. OnSelectCard and OnSelectRune pass it to
 * the selection layer along with SetStrengthenCard or SetStrengthenRune, which rebuild a grid and
 * its price total from that data. OnSell stops on locked cards and may ask for confirmation before
 * SellCard posts the request. OnSellResult then adds the price to the local coin count and empties
 * both lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class SellMsg : MonoBehaviour
{
    /// <summary>
    /// Each grid's parent carries the UIDraggablePanel that the rebuild methods reach through
    /// transform.parent, so the grid must stay a direct child of that panel.
    /// </summary>
    public UIGrid m_MaterialCardGrid;
    public UIGrid m_MaterialRuneGrid;
    /// <summary>
    /// One prefab is used for both card and rune entries; each copy's PreyCardRune is switched with
    /// SetCard or SetRune.
    /// </summary>
    public GameObject m_objMaterialCard;
    public UILabel m_uilabCoin;
    public UILabel m_uilabPrice;
    /// <summary>
    /// Running sums of Price for the listed cards and runes. SetPrice shows their sum, and
    /// OnSellResult adds that sum to the local coin count after a successful sale.
    /// </summary>
    int m_n32CardPrice = 0;
    int m_n32RunePrice = 0;
    int m_n32Coins = 0;
    //////---language-----
    public StringIDLabel m_strIDLabelCard;
    public StringIDLabel m_strIDLabelRune;
    /////----------------
    private StrengthenOpData m_StrengthenOpData = new StrengthenOpData();
    void Awake()
    {
        // Header labels get string IDs rather than text, leaving the text lookup to StringIDLabel.
        m_strIDLabelCard.stringID = "选择材料卡牌";
        m_strIDLabelRune.stringID = "选择材料符文";
    }
    void OnLoad(UISystem.LoadOperation op)
    {
        // The screen stays in loading state until UISystem.OnLoadOK is called, which
        // OnGetUserCardGroup does.
        op.bInLoading = true;
        m_n32CardPrice = 0;
        m_n32RunePrice = 0;
        m_uilabCoin.text = UserData.Instance.Info.Coins.ToString();
        UserData.Instance.RequestUserCardGroup();
        UserData.Instance.FirstTime = 1;
    }

    /// <summary>
    /// Rebuilds both grids from the retained shared data, so selections made before a refresh are
    /// shown again with fresh prices.
    /// </summary>
    void OnRefresh(UISystem.LoadOperation op)
    {
        m_uilabCoin.text = UserData.Instance.Info.Coins.ToString();
        SetStrengthenCard(m_StrengthenOpData);
        SetStrengthenRune(m_StrengthenOpData);
    }

    void OnGetUserCardGroup(Response ret)
    {
        // Loading ends whether or not the request worked; on a network error or a failed response
        // the screen then backs out.
        UISystem.Instance.OnLoadOK(gameObject);
        if (ret.NetError || !ret.Success)
        {
            UISystem.Instance.Backward(gameObject);
            return;
        }
    }

    public void SetStrengthenCard(StrengthenOpData opData)
    {
        GameObject resultObj;
        UIDraggablePanel materialCardPanel = m_MaterialCardGrid.transform.parent.
            GetComponent<UIDraggablePanel>();
        // ResetPosition is deferred one tick so it runs after the grid below has been rebuilt and
        // repositioned.
        GameClient.Instance.NextTick(materialCardPanel.ResetPosition);
        for (int i = 0; i < m_MaterialCardGrid.transform.childCount; i++)
        {
            GameObject.Destroy(m_MaterialCardGrid.transform.GetChild(i).gameObject);
        }
        // Destroy only takes effect at the end of the frame, so the old entries are detached here
        // to keep Reposition from laying them out with the new ones.
        m_MaterialCardGrid.transform.DetachChildren();
        // The total is rebuilt from zero. An id with no user card still gets an entry but adds
        // nothing to the price.
        m_n32CardPrice = 0;
        foreach (string id in m_StrengthenOpData.m_strCardMaterial)
        {
            resultObj = GameObject.Instantiate(m_objMaterialCard) as GameObject;
            resultObj.transform.parent = m_MaterialCardGrid.transform;
            resultObj.transform.localPosition = Vector3.zero;
            resultObj.transform.localScale = Vector3.one;
            PreyCardRune preyCard = resultObj.GetComponent<PreyCardRune>();
            preyCard.SetCard(id);
            UserCardInfo userCard = UserData.Instance.Cards.GetUserCardInfo(id);
            if (userCard != null)
            {
                CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(userCard.CardId);
                m_n32CardPrice += cardInfo.Price;
            }
        }
        SetPrice();
        m_MaterialCardGrid.Reposition();
    }

    public void SetStrengthenRune(StrengthenOpData opData)
    {
        GameObject resultObj;
        UIDraggablePanel materialRunePanel = m_MaterialRuneGrid.transform.parent.
            GetComponent<UIDraggablePanel>();
        GameClient.Instance.NextTick(materialRunePanel.ResetPosition);
        for (int i = 0; i < m_MaterialRuneGrid.transform.childCount; i++)
        {
            GameObject.Destroy(m_MaterialRuneGrid.transform.GetChild(i).gameObject);
        }
        m_MaterialRuneGrid.transform.DetachChildren();
        m_n32RunePrice = 0;
        // Same steps as the card loop, using the rune list, rune lookups and the same entry
        // prefab.
        foreach (string id in m_StrengthenOpData.m_strRuneMaterial)
        {
            resultObj = GameObject.Instantiate(m_objMaterialCard) as GameObject;
            resultObj.transform.parent = m_MaterialRuneGrid.transform;
            resultObj.transform.localPosition = Vector3.zero;
            resultObj.transform.localScale = Vector3.one;
            PreyCardRune preyCard = resultObj.GetComponent<PreyCardRune>();
            preyCard.SetRune(id);
            UserRuneInfo userRune = UserData.Instance.Runes.GetUserRuneInfo(id);
            if (userRune != null)
            {
                RuneInfo runeInfo = Singleton<RuneDataBase>.Instance.GetRuneForID(userRune.RuneId);
                m_n32RunePrice += runeInfo.Price;
            }
        }
        SetPrice();
        m_MaterialRuneGrid.Reposition();
    }

    private void SetPrice()
    {
        // Shows the combined total, e.g. cards 300 plus runes 50 gives "350".
        m_uilabPrice.text = (m_n32CardPrice + m_n32RunePrice).ToString();
    }

    /// <summary>
    /// Returns 0 for an id with no user card, so subtracting it leaves the card total unchanged.
    /// </summary>
    private int calculateCradCoins(string id)
    {
        UserCardInfo userCard = UserData.Instance.Cards.GetUserCardInfo(id);
        if (userCard == null)
        {
            return 0;
        }
        CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(userCard.CardId);
        return cardInfo.Price;
    }

    private int calculateRuneCoins(string id)
    {
        UserRuneInfo userRune = UserData.Instance.Runes.GetUserRuneInfo(id);
        if (userRune == null)
        {
            return 0;
        }
        RuneInfo runeInfo = Singleton<RuneDataBase>.Instance.GetRuneForID(userRune.RuneId);
        return runeInfo.Price;
    }

    void OnRemoveCard(string id)
    {
        // List.Remove takes out only the first match if an id occurs more than once.
        if (m_StrengthenOpData.m_strCardMaterial.Contains(id))
        {
            m_StrengthenOpData.m_strCardMaterial.Remove(id);
        }
        // The grid is only flagged to re-lay out here; this method does not destroy the entry
        // object.
        m_MaterialCardGrid.repositionNow = true;
        m_n32CardPrice -= calculateCradCoins(id);
        SetPrice();
    }

    void OnRemoveRune(string id)
    {
        if (m_StrengthenOpData.m_strRuneMaterial.Contains(id))
        {
            m_StrengthenOpData.m_strRuneMaterial.Remove(id);
        }
        m_MaterialRuneGrid.repositionNow = true;
        m_n32RunePrice -= calculateRuneCoins(id);
        SetPrice();
    }

    /// <summary>
    /// Checks run in a fixed order and only the first that matches acts: a locked card aborts with
    /// a message, an evolved card, a card with 4+ stars or level 6+, or a rune with 4+ stars asks
    /// for confirmation, and otherwise the sale goes ahead at once.
    /// </summary>
    void OnSell()
    {
        foreach (string id in m_StrengthenOpData.m_strCardMaterial)
        {
            UserCardInfo userCard = UserData.Instance.Cards.GetUserCardInfo(id);
            // The lock table is keyed by UserCardId, so each listed id must resolve to a user card
            // here.
            if (UserData.Instance.cardLockList.ContainsKey(userCard.UserCardId) == true)
            {
                // The sale is abandoned outright; no confirmation is offered for locked cards.
                UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", layer =>
                        {
                            Alpha_MsgBox alpha_MsgBox = layer.GetComponent<Alpha_MsgBox>();
                            alpha_MsgBox.Init("LockInfo", "dialog_sclose");
                        }
                );
                return;
            }
        }
        for (int i = 0; i < m_StrengthenOpData.m_strCardMaterial.Count; ++i)
        {
            UserCardInfo tmpUserCard = UserData.Instance.Cards.GetUserCardInfo(m_StrengthenOpData.m_strCardMaterial[i]);
            if (tmpUserCard.Evolution >= 1)
            {
                // The confirmation box calls SellCard with its result; the request is sent only if
                // that result is 1.
                UISystem.Instance.CreateMessageBox("CommonWindows/Input_Agree_Cancel_MsgBox", layer =>
                        {
                            Agree_Cancel_MsgBox agree_cancel_msgbox = layer.GetComponent<Agree_Cancel_MsgBox>();
                            agree_cancel_msgbox.Init();
                            agree_cancel_msgbox.SetCallback(SellCard);
                        }
                );
                return;
            }
        }

        // Runs only when no listed card is evolved, since the evolution loop returns first.
        if (haveEliteStarCard())
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_MsgBox", layer =>
                    {
                        Agree_Cancel_MsgBox agree_cancel_msgbox = layer.GetComponent<Agree_Cancel_MsgBox>();
                        agree_cancel_msgbox.Init("四星符文卡牌出售提示");
                        agree_cancel_msgbox.SetCallback(SellCard);
                    }
            );
            return;
        }

        if (haveEliteStarRune())
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_MsgBox", layer =>
                    {
                        Agree_Cancel_MsgBox agree_cancel_msgbox = layer.GetComponent<Agree_Cancel_MsgBox>();
                        agree_cancel_msgbox.Init("四星符文卡牌出售提示");
                        agree_cancel_msgbox.SetCallback(SellCard);
                    }
            );
            return;
        }

        // With no warning needed, 1 is passed, the value SellCard treats as permission to send.
        SellCard(1);
        
    }

    private void SellCard(int ret)
    {
        // Any other result, such as from a confirmation box, sends nothing and leaves the
        // selection intact.
        if (ret == 1)
        {
            WWWForm form = new WWWForm();
            // Each field holds the ids joined by underscores, as built by getPreyCards and
            // getPreyRunes.
            form.AddField("Cards", getPreyCards());
            form.AddField("Runes", getPreyRunes());
            HttpClient.Instance.Request("card.php?do=SaleCardRunes", form, OnSellResult);
        }
    }

    private void OnSellResult(Response ret)
    {
        DebugLog.Log("----------  " + ret.ToJson());
        if (ret.Success)
        {
            // Tracking is reported only for a positive total; a sale worth 0 coins is not
            // reported.
            if (m_n32CardPrice + m_n32RunePrice > 0)
            {
                KontagentManager.Instance.trackApplicationActMonetizationAddSuccess(1, m_n32CardPrice + m_n32RunePrice);
            }
            // Coins are credited from the locally summed prices before those sums are reset below.
            // On failure nothing changes and the selection stays.
            UserData.Instance.Info.Coins += m_n32CardPrice + m_n32RunePrice;
            m_StrengthenOpData.m_strCardMaterial.Clear();
            m_StrengthenOpData.m_strRuneMaterial.Clear();
            m_n32CardPrice = 0;
            m_n32RunePrice = 0;
            // Rebuilding from the now-empty lists clears both grids.
            SetStrengthenCard(m_StrengthenOpData);
            SetStrengthenRune(m_StrengthenOpData);
            SetPrice();
            m_uilabCoin.text = UserData.Instance.Info.Coins.ToString();
        }
    }

    /// <summary>
    /// Returns true at the first listed card whose base data has 4 or more stars or whose own Level
    /// is 6 or more, e.g. a 3-star card at level 6 counts.
    /// </summary>
    private bool haveEliteStarCard()
    {
        for (int i = 0; i < m_StrengthenOpData.m_strCardMaterial.Count; ++i)
        {
            UserCardInfo tmpUserCard = UserData.Instance.Cards.GetUserCardInfo(m_StrengthenOpData.m_strCardMaterial[i]);
            CardInfo tmpCardInfo = Singleton<CardDataBase>.Instance.GetCardForID(tmpUserCard.CardId);
            if (tmpCardInfo.Star >= 4)
                return true;
            if (tmpUserCard.Level >= 6)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Runes are judged only by the star count of their base data; level is not checked.
    /// </summary>
    private bool haveEliteStarRune()
    {
        for (int i = 0; i < m_StrengthenOpData.m_strRuneMaterial.Count; ++i)
        {
            UserRuneInfo tmpUserRune = UserData.Instance.Runes.GetUserRuneInfo(m_StrengthenOpData.m_strRuneMaterial[i]);
            RuneInfo tmpRuneInfo = Singleton<RuneDataBase>.Instance.GetRuneForID(tmpUserRune.RuneId);
            if (tmpRuneInfo.Star >= 4)
                return true;
        }

        return false;
    }

    void OnSelectCard()
    {
        UISystem.Instance.CreateLayer("StrengthenRoom/SelectInterface", layer =>
        {
            SelectInterface selectInterface = layer.GetComponent<SelectInterface>();
            // The selection layer gets the shared data and the rebuild method to call back, so its
            // changes show up here.
            selectInterface.Init(m_StrengthenOpData, SelectInterface.InterfaceType.eCardMaterial, SetStrengthenCard, 2);
        }
        );
    }

    void OnSelectRune()
    {
        UISystem.Instance.CreateLayer("StrengthenRoom/SelectInterface", layer =>
        {
            SelectInterface selectInterface = layer.GetComponent<SelectInterface>();
            selectInterface.Init(m_StrengthenOpData, SelectInterface.InterfaceType.eRuneMaterial, SetStrengthenRune, 2);
        }
        );
    }

    void OnClickBackButton()
    {
        UserData.Instance.FirstTime = 1;
        UISystem.Instance.Backward(gameObject);
    }
    /// <summary>
    /// Joins the card ids with underscores: ["a","b","c"] gives "a_b_c", one id gives itself and an
    /// empty list gives an empty string.
    /// </summary>
    private string getPreyCards()
    {
        string preyCards = string.Empty;
        for (int i = 0; i < m_StrengthenOpData.m_strCardMaterial.Count; ++i)
        {
            if (i != 0)
            {
                preyCards += "_";
            }
            preyCards += m_StrengthenOpData.m_strCardMaterial[i];
        }
        return preyCards;
    }

    private string getPreyRunes()
    {
        string preyRunes = string.Empty;
        for (int i = 0; i < m_StrengthenOpData.m_strRuneMaterial.Count; ++i)
        {
            if (i != 0)
            {
                preyRunes += "_";
            }
            preyRunes += m_StrengthenOpData.m_strRuneMaterial[i];
        }
        return preyRunes;
    }
}
