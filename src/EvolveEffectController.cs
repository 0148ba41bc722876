using System;
using LitJson;
using UnityEngine;

/// <summary>
/// The evolution effect of the evolve screen. The animation is art, which is missing here:
/// PlayAnimation hands the evolution data straight to its callback.
/// </summary>
public class EvolveEffectController : MonoBehaviour
{
    JsonData m_objData;

    /// <summary>The card that evolved and the evolve reply, handed on when the effect ends.</summary>
    public void setCardId(string userCardId, JsonData data)
    {
        m_objData = data;
    }

    public void PlayAnimation(Action<JsonData> onFinished)
    {
        onFinished(m_objData);
    }

    public void StopAnimation()
    {
    }
}
