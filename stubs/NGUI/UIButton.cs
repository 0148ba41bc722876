// NGUI replacement for the game's scripts: written from their calls, no rendering.
// The button components: colour (UIButtonColor, UIButton), scale and offset effects, and UIButtonMessage.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public Color disabledColor = Color.gray;

    Color mDefaultColor = Color.white;
    bool mDefaultSet;

    /// <summary>
    /// The colour of the enabled button; taken from the widget at start unless set before.
    /// </summary>
    public Color defaultColor
    {
        get { return mDefaultColor; }
        set
        {
            mDefaultColor = value;
            mDefaultSet = true;
        }
    }

    protected virtual void Awake()
    {
        UIWidget widget = FindWidget();
        if (!mDefaultSet && widget != null)
        {
            mDefaultColor = widget.color;
            mDefaultSet = true;
        }
    }

    /// <summary>
    /// Gives the widget the enabled (defaultColor) or disabled colour; with no animation, every
    /// change is immediate.
    /// </summary>
    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        UIWidget widget = FindWidget();
        if (widget != null)
        {
            widget.color = shouldBeEnabled ? defaultColor : disabledColor;
        }
    }

    /// <summary>
    /// The widget coloured: this object's, or the first below it.
    /// </summary>
    UIWidget FindWidget()
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget == null)
        {
            widget = GetComponentInChildren<UIWidget>();
        }
        return widget;
    }
}

public class UIButton : UIButtonColor
{
}

/// <summary>
/// The press-scale effect; it has nothing to show here.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
}

/// <summary>
/// The press-offset effect; it has nothing to show here.
/// </summary>
public class UIButtonOffset : MonoBehaviour
{
}

public class UIButtonMessage : MonoBehaviour
{
    /// <summary>
    /// The receiver; this object when unset.
    /// </summary>
    public GameObject target;
    public string functionName;

    /// <summary>
    /// A tap sends functionName, with this object as argument, to the target; nothing while
    /// the component is disabled.
    /// </summary>
    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName))
        {
            return;
        }
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
