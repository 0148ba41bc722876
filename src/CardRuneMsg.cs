using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The card (or rune) strengthen screen of the strengthen room. The player picks the card to
/// strengthen and the cards to use up, both through SelectInterface; strengthening sends them
/// (Url.STRENGTHEN_CARD or Url.STRENGTHEN_RUNE), writes the new level and exp from the reply into
/// the player's data and shows StrengthenResult with the level before and after.
/// </summary>
public class CardRuneMsg : MonoBehaviour
{
    public enum MsgType
    {
        eCard,
        eRune,
    }

    public Transform m_Point_Target;
    public GameObject m_objCardElement;
    public GameObject m_objRuneElement;
    public UIGrid m_MaterialGrid;
    public GameObject m_objMaterialCard;
    public StringIDLabel m_strIDLabelTarget;
    public StringIDLabel m_strIDLabelMaterial;

    MsgType m_eType;
    StrengthenOpData m_StrengthenOpData = new StrengthenOpData();
    GameObject m_objResult;

    /// <summary>The decks are loaded first: the material picker leaves out what they hold.</summary>
    void OnLoad(UISystem.LoadOperation op)
    {
        op.bInLoading = true;
        UserData.Instance.RequestUserCardGroup();
    }

    void OnGetUserCardGroup(Response ret)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (ret.NetError || !ret.Success)
        {
            UISystem.Instance.Backward(gameObject);
        }
    }

    public void Init(MsgType type)
    {
        m_eType = type;
        m_StrengthenOpData.Init();
        m_strIDLabelTarget.stringID = type == MsgType.eCard ? "选择强化卡牌" : "选择强化符文";
        m_strIDLabelMaterial.stringID = type == MsgType.eCard ? "选择材料卡牌" : "选择材料符文";
        ShowSelection();
        Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.EnterStrengthCard);
    }

    void OnRefresh(UISystem.LoadOperation op)
    {
        ShowSelection();
        Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.EnterStrengthCard);
    }

    /// <summary>The target's tile (none before one is picked) and a small tile per material.</summary>
    void ShowSelection()
    {
        Clear(m_Point_Target);
        string target = TargetId();
        if (!string.IsNullOrEmpty(target))
        {
            GameObject tile = Instantiate(m_eType == MsgType.eCard ? m_objCardElement : m_objRuneElement) as GameObject;
            tile.transform.parent = m_Point_Target;
            tile.transform.localScale = Vector3.one;
            if (m_eType == MsgType.eCard)
            {
                tile.GetComponent<UICardElement>().setCard(target, UserData.Instance.Cards.GetUserCardInfo(target).Level, false);
            }
            else
            {
                tile.GetComponent<UIRuneElement>().setRune(target, UserData.Instance.Runes.GetUserRuneInfo(target).Level, false);
            }
        }
        Clear(m_MaterialGrid.transform);
        foreach (string id in Materials())
        {
            GameObject tile = Instantiate(m_objMaterialCard) as GameObject;
            tile.name = "Material_" + id;
            tile.transform.parent = m_MaterialGrid.transform;
            tile.transform.localScale = Vector3.one;
            if (m_eType == MsgType.eCard)
            {
                tile.GetComponent<PreyCardRune>().SetCard(id);
            }
            else
            {
                tile.GetComponent<PreyCardRune>().SetRune(id);
            }
        }
        m_MaterialGrid.Reposition();
    }

    /// <summary>Destroy waits for the end of the frame, so the tiles are detached at once too.</summary>
    static void Clear(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
        parent.DetachChildren();
    }

    string TargetId()
    {
        return m_eType == MsgType.eCard ? m_StrengthenOpData.m_strSelectCard : m_StrengthenOpData.m_strSelectRune;
    }

    List<string> Materials()
    {
        return m_eType == MsgType.eCard ? m_StrengthenOpData.m_strCardMaterial : m_StrengthenOpData.m_strRuneMaterial;
    }

    void OnSelectTarget()
    {
        OpenPicker(m_eType == MsgType.eCard ? SelectInterface.InterfaceType.eCard : SelectInterface.InterfaceType.eRune);
    }

    void OnSelectMaterial()
    {
        if (string.IsNullOrEmpty(TargetId()))
        {
            UISystem.ShowAlphaMsgBox("StrengthenNoTarget");
            return;
        }
        OpenPicker(m_eType == MsgType.eCard ? SelectInterface.InterfaceType.eCardMaterial : SelectInterface.InterfaceType.eRuneMaterial);
    }

    void OpenPicker(SelectInterface.InterfaceType type)
    {
        UISystem.Instance.CreateLayer("StrengthenRoom/SelectInterface", layer =>
        {
            layer.GetComponent<SelectInterface>().Init(m_StrengthenOpData, type, OnSelectEnd, 1);
        });
    }

    void OnSelectEnd(StrengthenOpData opData)
    {
        ShowSelection();
    }

    /// <summary>Sent up by a material's tile when tapped: it leaves the selection.</summary>
    void OnRemoveCard(string id)
    {
        m_StrengthenOpData.m_strCardMaterial.Remove(id);
        m_MaterialGrid.repositionNow = true;
    }

    void OnRemoveRune(string id)
    {
        m_StrengthenOpData.m_strRuneMaterial.Remove(id);
        m_MaterialGrid.repositionNow = true;
    }

    void OnStrengthen()
    {
        if (string.IsNullOrEmpty(TargetId()))
        {
            UISystem.ShowAlphaMsgBox("StrengthenNoTarget");
            return;
        }
        if (Materials().Count == 0)
        {
            UISystem.ShowAlphaMsgBox("StrengthenNoMaterial");
            return;
        }
        string prefix = m_eType == MsgType.eCard ? "UserCardId" : "UserRuneId";
        WWWForm form = new WWWForm();
        form.AddField(prefix + "1", TargetId());
        form.AddField(prefix + "2", string.Join("_", Materials().ToArray()));
        UISystem.Instance.ShowLoading(gameObject);
        HttpClient.Instance.Request(m_eType == MsgType.eCard ? Url.STRENGTHEN_CARD : Url.STRENGTHEN_RUNE, form, OnStrengthenResult);
    }

    /// <summary>
    /// The reply's Level and Exp are the target's new level and total exp. The result screen reads
    /// the old exp from the player's data, so the data is written after it has shown.
    /// </summary>
    void OnStrengthenResult(Response ret)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (ret.NetError || !ret.Success)
        {
            return;
        }
        string id = TargetId();
        int level = int.Parse(ret.Data["Level"].ToString());
        int exp = int.Parse(ret.Data["Exp"].ToString());
        Materials().Clear();
        m_objResult = UISystem.Instance.CreateLayer("StrengthenRoom/StrengthenResult", layer =>
        {
            StrengthenResult result = layer.GetComponent<StrengthenResult>();
            bool max;
            if (m_eType == MsgType.eCard)
            {
                UserCardInfo card = UserData.Instance.Cards.GetUserCardInfo(id);
                result.InitCard(id, exp, card.Level, level);
                CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(card.CardId);
                max = level >= CardInfo.m_cn32EvolveLevel + (cardInfo.CanEvo == 1 ? card.Evolution : 0);
                SetLevel(card.m_pobjData, level, exp);
                if (UserData.Instance.CardGroup != null && UserData.Instance.CardGroup.GetUserCardInfo(id) != null)
                {
                    SetLevel(UserData.Instance.CardGroup.GetUserCardInfo(id).m_pobjData, level, exp);
                }
            }
            else
            {
                UserRuneInfo rune = UserData.Instance.Runes.GetUserRuneInfo(id);
                result.InitRune(id, exp, rune.Level, level);
                max = level + 1 >= RuneInfo.m_cn32MaxLevel;
                SetLevel(rune.m_pobjData, level, exp);
                if (UserData.Instance.CardGroup != null && UserData.Instance.CardGroup.GetUserRuneInfo(id) != null)
                {
                    SetLevel(UserData.Instance.CardGroup.GetUserRuneInfo(id).m_pobjData, level, exp);
                }
            }
            result.ShowStrengthResultBtn(!max);
        });
    }

    static void SetLevel(LitJson.JsonData data, int level, int exp)
    {
        data["Level"] = level;
        data["Exp"] = exp;
    }

    /// <summary>The result's "strengthen again": back here, the same target, materials to pick anew.</summary>
    void OnButtonStrengthen()
    {
        UISystem.Instance.Backward(m_objResult);
    }

    void OnClickBackButton()
    {
        UISystem.Instance.Backward(gameObject);
    }
}
