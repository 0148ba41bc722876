/// <summary>
/// Card effect kinds; ET_Princess is the race id (CardInfo.Race) of the princess cards that a boss
/// shows at a fixed level and evolution (FeebleCard).
/// </summary>
public enum EffectState
{
    ET_Princess = 100,
}
