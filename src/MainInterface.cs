using UnityEngine;

/// <summary>
/// The main interface (its own script is not among the files): on opening it loads the user info
/// and the decks, which its header (UserInfoNotice) and the screens opened from it read.
/// </summary>
public class MainInterface : MonoBehaviour
{
    void OnLoad(UISystem.LoadOperation op)
    {
        UserData.Instance.RequestUserInfo();
        UserData.Instance.RequestUserCardGroup();
    }

    /// <summary>The tutorials that start on the main interface, once its user info is in (they are
    /// set up with the first one).</summary>
    void OnGetUserInfo(Response res)
    {
        if (res.Success && UISystem.Instance.Top == gameObject)
        {
            GuideSystem.Instance.OnEvent(GuideCondition.EnterMainUI);
        }
    }
}
