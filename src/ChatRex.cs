/// <summary>
/// Patterns of what may not stand in a name (nickname, legion name): the screens lowercase the name,
/// replace every match by '*' and refuse a name that then holds a '*'. reg_en1..7 are symbols, spaces
/// and invisible characters; reg_en8 and reg_en9 (matched ignoring case) are rude words and the names
/// reserved to the game's staff.
/// </summary>
public static class ChatRex
{
    /// <summary>ASCII symbols ! " # $ % &amp; ' ( ) * + , - . /</summary>
    public const string reg_en1 = @"[!-/]";
    /// <summary>ASCII symbols : ; &lt; = &gt; ? @</summary>
    public const string reg_en2 = @"[:-@]";
    /// <summary>ASCII symbols [ ] ^ _ ` { | } ~ (the backslash the screens check themselves)</summary>
    public const string reg_en3 = @"[\[\]^_`{|}~]";
    /// <summary>Spaces of any kind.</summary>
    public const string reg_en4 = @"\s";
    /// <summary>Punctuation of any script (full-width commas, brackets, quotes ...).</summary>
    public const string reg_en5 = @"\p{P}";
    /// <summary>Symbols of any script (currency, math, marks, pictographs).</summary>
    public const string reg_en6 = @"\p{S}";
    /// <summary>Control and format characters, and the halves of characters outside the BMP (emoji).</summary>
    public const string reg_en7 = @"[\p{Cc}\p{Cf}\p{Cs}]";
    /// <summary>Rude words.</summary>
    public const string reg_en8 = @"fuck|shit|bitch|cunt|asshole|bastard";
    /// <summary>Names reserved to the game's staff.</summary>
    public const string reg_en9 = @"admin|gamemaster|moderator|official|^gm\d*$";
}
