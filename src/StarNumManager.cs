using UnityEngine;

/// <summary>
/// A row of stars: the first n of its star sprites show.
/// </summary>
public class StarNumManager : MonoBehaviour
{
    const int MAX_STAR = 5;

    public void setStarNum(int n32Star)
    {
        for (int i = transform.childCount; i < MAX_STAR; i++)
        {
            GameObject star = new GameObject("star" + (i + 1));
            star.transform.parent = transform;
            star.AddComponent<UISprite>().spriteName = "star";
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < n32Star);
        }
    }
}
