// Analytics, attribution and ad stand-ins (Mixpanel, Flurry, Kontagent, Adjust, MAT, muhe_adv_lib):
// the outside services are not here; each call prints the event it got.
using UnityEngine;

public class MixpanelControlInterface
{
    public static readonly MixpanelControlInterface Instance = new MixpanelControlInterface();

    /// <summary>
    /// Only logs the event name; nothing reaches Mixpanel, unlike the real SDK wrapper.
    /// </summary>
    public void SendEvent(string eventName)
    {
        Debug.Log("[Mixpanel] " + eventName);
    }

    public void SendUserCreatData()
    {
        Debug.Log("[Mixpanel] user created");
    }
}

public static class FlurryControlInterface
{
    public static void flurryTrackEvent(string eventName)
    {
        Debug.Log("[Flurry] " + eventName);
    }
}

public class KontagentManager
{
    public static readonly KontagentManager Instance = new KontagentManager();

    public void trackTutorial(int step)
    {
        Debug.Log("[Kontagent] tutorial " + step);
    }

    public void trackApplicationActMonetizationAddSuccess(int type, int amount)
    {
        Debug.Log("[Kontagent] monetization " + type + " " + amount);
    }
}

public static class Adjust
{
    public static void trackEvent(string eventToken)
    {
        Debug.Log("[Adjust] " + eventToken);
    }
}

public static class MATPlugins
{
    public static void MATtrackAction(string action)
    {
        Debug.Log("[MAT] " + action);
    }

    public static void MATtrackAction(string action, int revenue)
    {
        Debug.Log("[MAT] " + action + " " + revenue);
    }

    public static void MATtrackAction(string action, double revenue, string currency)
    {
        Debug.Log("[MAT] " + action + " " + revenue + " " + currency);
    }
}

namespace muhe_adv_lib
{
    public static class AdvertServiceWrapper
    {
        public static void reportEvent(string eventName, string data)
        {
            Debug.Log("[muhe_adv_lib] " + eventName + " " + data);
        }
    }
}
