/*
 * On click, hands its own object to DestroyMessageBox, sets ShowMenuVip to 3 and opens the
 * recharge layer.
 */
using UnityEngine;

public class ChargeButton : MonoBehaviour {
    void OnClick()
    {
        UISystem.Instance.DestroyMessageBox(gameObject);
        UserData.Instance.ShowMenuVip = 3;
        UISystem.Instance.CreateLayer("Store/NewRecharge");
    }
}
