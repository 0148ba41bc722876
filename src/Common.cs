using System;
using LitJson;
using UnityEngine;

/// <summary>
/// Shared helpers and state of the client.
/// </summary>
public class Common
{
    /// <summary>A key derived from the first scene (LogoScene).</summary>
    public static string EE;

    /// <summary>The game-server session of the login reply; HttpClient sends it with each request.</summary>
    public static int AuthType;
    public static long AuthSerial;

    static int s_n32Epoch;
    static float s_fEpochSetAt;

    /// <summary>The server's time in unix seconds: the Time of the last reply, running on since.</summary>
    public static int Epoch
    {
        get { return s_n32Epoch + (int)(Time.realtimeSinceStartup - s_fEpochSetAt); }
        set
        {
            s_n32Epoch = value;
            s_fEpochSetAt = Time.realtimeSinceStartup;
        }
    }

    /// <summary>A time the server gives in unix seconds, in local time.</summary>
    public static DateTime GetTime(string seconds)
    {
        return DateTimeOffset.FromUnixTimeSeconds(long.Parse(seconds)).LocalDateTime;
    }

    /// <summary>The three-character key of a game server that starts a keyed invite code: the first
    /// three hex digits of the MD5 of its id.</summary>
    public static string GenerateGSKey(string gsId)
    {
        return JsonData.GetMd5(gsId).Substring(0, 3);
    }

    /// <summary>The text of the key in a JSON object; empty when the key is missing.</summary>
    public static string JsonText(JsonData data, string key)
    {
        return data[key] == null ? string.Empty : data[key].ToString();
    }

    /// <summary>The number of the key in a JSON object (a number or its text); 0 when the key is
    /// missing or not a number.</summary>
    public static int JsonNumber(JsonData data, string key)
    {
        int value;
        return data[key] != null && int.TryParse(data[key].ToString(), out value) ? value : 0;
    }

    /// <summary>Puts the values in place of $0, $1 ... in the text.</summary>
    public static string FillString(string text, params string[] values)
    {
        for (int i = values.Length - 1; i >= 0; i--)
        {
            text = text.Replace("$" + i, values[i]);
        }
        return text;
    }

    /// <summary>The head picture of a card (small square art).</summary>
    public static string GetCardHeadPath(string cardId)
    {
        return "Texture/CardHead/" + cardId;
    }

    /// <summary>A player's head: the card head of the avatar, or the default head of the sex
    /// (avatar "0" or none).</summary>
    public static string GetCardHeadPath(string avatarId, string sex)
    {
        if (string.IsNullOrEmpty(avatarId) || avatarId == "0")
        {
            return "Texture/PlayerHead/" + sex;
        }
        return GetCardHeadPath(avatarId);
    }

    /// <summary>The full picture of a card.</summary>
    public static string GetCardImgPath(string cardId)
    {
        return "Texture/CardImg/" + cardId;
    }

    /// <summary>The picture of a rune.</summary>
    public static string GetRuneImgPath(string runeId)
    {
        return "Texture/RuneImg/" + runeId;
    }

    /// <summary>The small icon of a rune.</summary>
    public static string GetRuneIconPath(string runeId)
    {
        return "Texture/RuneIcon/" + runeId;
    }

    /// <summary>The picture of an achievement.</summary>
    public static string GetAchievePicPath(string achievementId)
    {
        return "Texture/Achieve/" + achievementId;
    }

    /// <summary>The race filter of the card lists; a value is the race id of CardInfo.Race.</summary>
    public enum UICardRace
    {
        AllRace = 0,
        eAllRace = AllRace,
        KingdomRace = 1,
        ForestRace = 2,
        SavageRace = 3,
        HellRace = 4,
        gold = 95,
        food = 96,
        Special = 99,
    }

    /// <summary>The sort choices of the card lists; a value is the id of its choice in SelectGroup.</summary>
    public enum UICardSortType
    {
        OrderByGetTime = 0,
        OrderByAttackDown = 1,
        OrderByAttackUp = 2,
        OrderByHpDown = 3,
        OrderByHpUp = 4,
        OrderByLevelDown = 5,
        OrderByLevelUp = 6,
        OrderByCostDown = 7,
        OrderByCostUp = 8,
    }

    /// <summary>The property filter of the rune lists; a value is the id of RuneInfo.Property.</summary>
    public enum UIRuneProperty
    {
        AllProperty = 0,
        eAllRuneProperty = AllProperty,
        SoilProperty = 1,
        WaterProperty = 2,
        WindProperty = 3,
        FireProperty = 4,
    }

    /// <summary>The sort choices of the rune lists; a value is the id of its choice in SelectGroup.</summary>
    public enum UIRuneSortType
    {
        OrderByGetTime = 0,
        OrderByLevelDown = 1,
        OrderByLevelUp = 2,
        OrderByStarDown = 3,
        OrderByStarUp = 4,
    }

    /// <summary>The star filter of the card and rune lists; a value is the star count (0 for all).</summary>
    public enum UIStar
    {
        AllStar = 0,
        eAllStar = AllStar,
        OneStar = 1,
        eOne = OneStar,
        TwoStar = 2,
        eTwo = TwoStar,
        TherrStar = 3,
        eThree = TherrStar,
        FourStar = 4,
        eFour = FourStar,
        FiveStar = 5,
        eFive = FiveStar,
    }
}
