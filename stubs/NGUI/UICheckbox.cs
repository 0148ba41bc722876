// NGUI replacement for the game's scripts: written from their calls, no rendering.
// UICheckbox: a toggle; a tap flips it, and each change is sent to the receiver with the new state.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    /// <summary>
    /// The receiver of functionName(bool); this object when unset.
    /// </summary>
    public GameObject eventReceiver;
    public string functionName = "OnActivate";

    bool mChecked;

    public bool isChecked
    {
        get { return mChecked; }
        set
        {
            if (mChecked == value)
            {
                return;
            }
            mChecked = value;
            if (!string.IsNullOrEmpty(functionName))
            {
                GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
                receiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void OnClick()
    {
        if (enabled)
        {
            isChecked = !isChecked;
        }
    }
}
