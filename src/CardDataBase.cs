using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The card table, read from the text asset Data/cards (a JSON array of cards), and the names of
/// the card frame sprites.
/// </summary>
public class CardDataBase : Singleton<CardDataBase>
{
    List<CardInfo> m_listCards = new List<CardInfo>();
    Dictionary<string, CardInfo> m_objCards = new Dictionary<string, CardInfo>();

    public CardDataBase()
    {
        TextAsset asset = Resources.Load("Data/cards") as TextAsset;
        if (asset == null)
        {
            DebugLog.LogError("No card table Data/cards");
            return;
        }
        JsonData data = JsonMapper.ToObject(asset.text);
        for (int i = 0; i < data.Count; i++)
        {
            CardInfo info = new CardInfo(data[i]);
            m_listCards.Add(info);
            m_objCards[info.CardId] = info;
        }
    }

    /// <summary>The card of that id; null for an unknown id.</summary>
    public CardInfo GetCardForID(string id)
    {
        CardInfo info;
        if (id != null && m_objCards.TryGetValue(id, out info))
        {
            return info;
        }
        return null;
    }

    /// <summary>The whole table (All is the only mask), in table order (the callers sort out races themselves).</summary>
    public CardInfo[] GetCards(CardMask mask)
    {
        return m_listCards.ToArray();
    }

    /// <summary>
    /// The frame of a middle-size card: "cardbg_&lt;race&gt;_m", and "cardbg_&lt;race&gt;_m_max" for
    /// a card at the top level (the level the card tip marks with the race badge).
    /// </summary>
    public static string GetCardFrameMiddle(string race, int level)
    {
        return GetCardFrame(race, level, "_m");
    }

    /// <summary>The frame of a small card (the deck row): "cardbg_&lt;race&gt;_s", as the middle one.</summary>
    public static string GetCardFrameSmall(string race, int level)
    {
        return GetCardFrame(race, level, "_s");
    }

    static string GetCardFrame(string race, int level, string size)
    {
        string name = "cardbg_" + RaceFrame(race) + size;
        if (level >= CardInfo.m_cn32MaxLevel)
        {
            name += "_max";
        }
        return name;
    }

    /// <summary>The race part of a frame name (the names CardAward uses for races 1 to 4).</summary>
    static string RaceFrame(string race)
    {
        switch (race)
        {
            case "1":
                return "wangguo";
            case "2":
                return "senlin";
            case "3":
                return "manhuan";
            case "4":
                return "diyu";
            case "97":
            case "100":
                return "moshen";
            case "98":
                return "wanneng";
            default:
                return "teshu";
        }
    }
}
