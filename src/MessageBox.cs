using UnityEngine;

/// <summary>
/// The base of the message boxes: the callback that gets the index of the button pressed.
/// </summary>
public class MessageBox : MonoBehaviour
{
    public delegate void MessageBoxCallback(int ret);

    protected MessageBoxCallback m_pfunCallback;

    public void SetCallback(MessageBoxCallback cb)
    {
        m_pfunCallback = cb;
    }

    /// <summary>Closes the box (kept where bDestroy is false) and calls back 0.</summary>
    public virtual void Cancel(bool bDestroy)
    {
        if (bDestroy)
        {
            UISystem.Instance.DestroyMessageBox(gameObject);
        }
        if (m_pfunCallback != null)
        {
            m_pfunCallback(0);
        }
    }
}
