/// <summary>
/// Game-server endpoints named by constant (the others are written where they are used).
/// </summary>
public static class Url
{
    public const string EVOLVEMODULE_GETSKILLINFO = "evolve.php?do=GetSkillInfo";
    public const string EVOLVEMODULE_PRRVIEW = "evolve.php?do=Preview";
    public const string EVOLVEMODULE_EVOLVECARD = "evolve.php?do=EvolveCard";
    public const string STRENGTHEN_CARD = "streng.php?do=Card";
    public const string STRENGTHEN_RUNE = "streng.php?do=Rune";
    public const string LEGION_CHANGENAME = "legion.php?do=ChangeName";
    public const string NEWCARDGROUP_BUYNEWCARD = "card.php?do=BuyCardGroup";
    public const string VIP_LIST = "vip.php?do=VipList";
    public const string VIP_GIFTCODE = "vip.php?do=GiftCode";
}
