/*
 * Handles the strengthen hub screen: each button opens a sub-layer (card or rune strengthening,
 * selling, card treating, evolving), and entering the screen raises a guide event. Evolving opens
 * only if the player's info enables it and their level is at least 45; otherwise an explanatory
 * message box is shown.
 */
using UnityEngine;

public class StrengthenMainInterface : MonoBehaviour
{
    public UIButton m_Buttion_CardTreating;
    private void Start()
    {
        // The card treating button is turned on whenever the screen starts, whatever state the
        // prefab was saved in.
        m_Buttion_CardTreating.gameObject.SetActive(true);
    }
    void OnLoad(UISystem.LoadOperation op)
    {
        // Lets the guide system react to the player entering this room.
        Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.EnterStrengthRoom);
    }

    void OnClickCardStrengthen()
    {
        // Card and rune strengthening open the same layer and differ only in the MsgType given to
        // CardRuneMsg.Init.
        UISystem.Instance.CreateLayer("StrengthenRoom/CardRuneMsg", layer =>
        {
            CardRuneMsg cardRuneMsg = layer.GetComponent<CardRuneMsg>();
            cardRuneMsg.Init(CardRuneMsg.MsgType.eCard);
        }
        );
    }

    void OnClickRuneStrengthen()
    {
        UISystem.Instance.CreateLayer("StrengthenRoom/CardRuneMsg", layer =>
        {
            CardRuneMsg cardRuneMsg = layer.GetComponent<CardRuneMsg>();
            cardRuneMsg.Init(CardRuneMsg.MsgType.eRune);
        }
        );
    }

    void OnClickSell()
    {
        UISystem.Instance.CreateLayer("StrengthenRoom/SellInterface");
    }

    void OnClickCardTreating()
    {
        UISystem.Instance.CreateLayer("CardTreating/CardTreatingView");
    }


    void OnBackButton()
    {
        UISystem.Instance.Backward(gameObject);
    }

    void OnClickEvolve()
    {
        
        // Both conditions must hold: ShowEvolve == 1 and player level >= 45. E.g. level 44 with
        // evolve enabled gives the "openEvolveByLevel" message, while ShowEvolve 0 gives
        // "functionNoOPen" at any level.
        if (UserData.Instance.Info.ShowEvolve == 1)
        {
            if (UserData.Instance.Info.Level >= 45)
            {
                UISystem.Instance.CreateLayer("Evolve/EvolveMainView");
            }
            else
            {
                UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", layer =>
                {
                    Alpha_MsgBox alpha_MsgBox = layer.GetComponent<Alpha_MsgBox>();
                    alpha_MsgBox.Init("openEvolveByLevel", "dialog_sclose");
                }
            );
            }
        }
        else
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", layer =>
                    {
                        Alpha_MsgBox alpha_MsgBox = layer.GetComponent<Alpha_MsgBox>();
                        alpha_MsgBox.Init("functionNoOPen", "dialog_sclose");
                    }
            );
        }
    }
}
