/// <summary>
/// The card tabs of the card book (Menu_Cards); each value is the race id it lists, as CardInfo.Race
/// holds it. CT_SPECIAL lists the special races 99, 96 and 95.
/// </summary>
public enum CardType
{
    CT_KINGDOM = 1,
    CT_FOREST = 2,
    CT_SAVAGE = 3,
    CT_HELL = 4,
    CT_SPECIAL = 99,
}
