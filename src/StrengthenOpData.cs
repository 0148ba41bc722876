/*
 * Holds the selection state of the strengthening screens: a chosen card and rune id, lists of
 * material card and rune ids, a second card id list cleared with the card data, and sort and
 * filter choices. Init resets every filter to "order by get time" and "all" and empties the
 * selections. A single instance can be shared between layers, so edits one screen makes are seen
 * by the others.
 */
using System.Collections.Generic;
using UnityEngine;

public class StrengthenOpData
{
    /// <summary>
    /// Single chosen ids; null after ClearCardData or ClearRuneData.
    /// </summary>
    public string m_strSelectCard;
    public string m_strSelectRune;
    public List<string> m_strCardMaterial = new List<string>();
    /// <summary>
    /// Cleared whenever the card data is cleared, through ClearNeedMaterialCardData.
    /// </summary>
    public List<string> m_strCardNeedMaterial = new List<string>();
    public List<string> m_strRuneMaterial = new List<string>();
    
    public Common.UICardSortType m_eCardSortType;
    public Common.UIStar m_eCardStar;
    public Common.UICardRace m_eCardRace;

    /// <summary>
    /// A separate card filter set from the one above, so the two card lists keep their own sort,
    /// star and race choices.
    /// </summary>
    public Common.UICardSortType m_eCardMetralSortType;
    public Common.UIStar m_eCardMetralStar;
    public Common.UICardRace m_eCardMetralRace;

    public Common.UIRuneSortType m_eRuneSortType;
    public Common.UIStar m_eRuneStar;
    public Common.UIRuneProperty m_eRuneProperty;

    public Common.UIRuneSortType m_eRuneMetralSortType;
    public Common.UIStar m_eRuneMetralStar;
    public Common.UIRuneProperty m_eRuneMetralProperty;

    /// <summary>
    /// Resets all four filter groups and then both selections; call it before reusing an instance
    /// for a fresh screen.
    /// </summary>
    public void Init()
    {
        m_eCardSortType = Common.UICardSortType.OrderByGetTime; ;
        m_eCardStar = Common.UIStar.AllStar;
        m_eCardRace = Common.UICardRace.AllRace;

        m_eCardMetralSortType = Common.UICardSortType.OrderByGetTime;
        m_eCardMetralStar = Common.UIStar.AllStar;
        m_eCardMetralRace = Common.UICardRace.AllRace;

        m_eRuneSortType = Common.UIRuneSortType.OrderByGetTime;
        m_eRuneStar = Common.UIStar.AllStar;
        m_eRuneProperty = Common.UIRuneProperty.AllProperty;

        m_eRuneMetralSortType = Common.UIRuneSortType.OrderByGetTime;
        m_eRuneMetralStar = Common.UIStar.AllStar;
        m_eRuneMetralProperty = Common.UIRuneProperty.AllProperty;

        ClearCardData();
        ClearRuneData();
    }

    /// <summary>
    /// Lookups use List.Contains, a linear scan comparing strings by value.
    /// </summary>
    public bool FindNeedMaterialCard(string id)
    { 
        return m_strCardNeedMaterial.Contains(id);
    }

    public bool FindCard(string id)
    {
        return m_strCardMaterial.Contains(id);
    }

    public bool FindRune(string id)
    {
        return m_strRuneMaterial.Contains(id);
    }

    public void ClearCardData()
    {
        m_strSelectCard = null;
        // The Count check only skips clearing an already empty list; the result is the same.
        if (m_strCardMaterial.Count > 0)
        {
            m_strCardMaterial.Clear();
        }
        ClearNeedMaterialCardData();
    }

    public void ClearNeedMaterialCardData()
    {
        if (m_strCardNeedMaterial.Count > 0)
        {
            m_strCardNeedMaterial.Clear();
        }
    }

    /// <summary>
    /// Runes have no second id list, so only the chosen id and the material list are reset.
    /// </summary>
    public void ClearRuneData()
    {
        m_strSelectRune = null;
        if (m_strRuneMaterial.Count > 0)
        {
            m_strRuneMaterial.Clear();
        }
    }
}
