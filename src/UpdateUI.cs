using UnityEngine;

/// <summary>
/// The update screen that every login ends on (its own script is not among the files). There is
/// nothing to download: it goes straight on to the main interface, whose scene makes it the root
/// layer.
/// </summary>
public class UpdateUI : MonoBehaviour
{
    void Start()
    {
        GameClient.Instance.LoadScene("MainInterface/MainInterface");
    }
}
