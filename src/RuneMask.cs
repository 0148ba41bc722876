/// <summary>
/// Which runes RuneDataBase.GetRunes hands out.
/// </summary>
public enum RuneMask
{
    All = 0,
}
