using System;

/// <summary>
/// The state of the deck editor that its tiles share: the group being edited, the card tapped
/// last, and whether that tap may stand (a card's copies in the deck may not pass its MaxInDeck).
/// </summary>
public class EditCardModel : Singleton<EditCardModel>
{
    public string CurrentEditCardGroupId;
    public string currentEquipId;
    public string currentEquipCardId;
    public bool currentEquipStauts;
    /// <summary>False after getFindCardNum when the last equip went over the copy limit.</summary>
    public bool equipCard = true;
    /// <summary>The copies of a base card in the deck (UICardPlaceMain.FindCardNum).</summary>
    public Func<string, int> findNum;

    /// <summary>Checks the card tapped last against its deck limit ("0" is none).</summary>
    public void getFindCardNum()
    {
        equipCard = true;
        if (!currentEquipStauts || findNum == null)
        {
            return;
        }
        CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(currentEquipCardId);
        int max = info == null ? 0 : int.Parse(info.MaxInDeck);
        if (max > 0 && findNum(currentEquipCardId) > max)
        {
            equipCard = false;
        }
    }
}
