/*
 * On click, opens the card group layer, first sending a tutorial event to both analytics services
 * when the named tutorial dialog object is present.
 */
using UnityEngine;

public class ButtonCardGroup : MonoBehaviour
{
    void OnClick()
    {
        if (GameObject.Find("Dialog_ClickButtonCardGroup") != null)
        {
            MixpanelControlInterface.Instance.SendEvent("114_Button_Tutorial01DeckOpen");
            FlurryControlInterface.flurryTrackEvent("114_Button_Tutorial01DeckOpen");
        }
        UISystem.Instance.CreateLayer("CardGroup/NewOneCardGroup");
    }
}
