/// <summary>
/// The order in which the owned cards are listed.
/// </summary>
public enum CardSortType
{
    OrderByGetTime = 0,
    OrderByAttack,
    OrderByHp,
    OrderByCost,
    OrderByLevel,
}
