/// <summary>
/// The kinds of the world boss's rewards, as the server's AwardType holds them (an int): coins,
/// magic stones and a card (AwardValue is then the card id).
/// </summary>
public enum AwardType
{
    AT_Coin = 1,
    AT_MagicStone = 2,
    AT_Card = 4,
}
