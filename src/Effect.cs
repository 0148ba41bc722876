using UnityEngine;

/// <summary>
/// A particle or UI effect made by name. The effects are art, which is missing: each is a
/// blank object.
/// </summary>
public class Effect : MonoBehaviour
{
    public delegate void OnCreate(Effect effect);

    public static void Create(string name, OnCreate cb)
    {
        Effect effect = new GameObject(name).AddComponent<Effect>();
        if (cb != null)
        {
            cb(effect);
        }
    }
}
