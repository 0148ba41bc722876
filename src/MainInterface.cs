using UnityEngine;

/// <summary>
/// The main interface (its own script is not among the files): on opening it loads the user info,
/// which its header (UserInfoNotice) and the screens opened from it read.
/// </summary>
public class MainInterface : MonoBehaviour
{
    void OnLoad(UISystem.LoadOperation op)
    {
        UserData.Instance.RequestUserInfo();
    }
}
