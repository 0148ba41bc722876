/// <summary>
/// The order in which the owned runes are listed.
/// </summary>
public enum RuneSortType
{
    OrderByGetTime = 0,
    OrderByLevel,
    OrderByStar,
}
