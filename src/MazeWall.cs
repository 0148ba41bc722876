/*
 * Shows or hides this wall's sprite object on request.
 */
using UnityEngine;

public class MazeWall : MonoBehaviour
{
    public UISprite m_pobjSprite;

    void Show(bool show)
    {
        m_pobjSprite.gameObject.SetActive(show);
    }
}
