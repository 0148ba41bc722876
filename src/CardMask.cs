/// <summary>
/// Which cards CardDataBase.GetCards hands out. The scripts spell the whole table both ways
/// (Menu_Cards: All, HeadersInterface: ALL).
/// </summary>
public enum CardMask
{
    All = 0,
    ALL = All,
}
