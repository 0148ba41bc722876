/*
 * Opens the store layer when this object is clicked.
 */
using UnityEngine;

public class ButtonStore : MonoBehaviour {

    void OnClick()
    {
        UISystem.Instance.CreateLayer("Store/UIStore");
    }
}
