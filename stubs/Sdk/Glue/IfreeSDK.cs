// The Ifree payment SDK glue stand-in: the project's glue over the payment service (stubs/Sdk/Payment.cs),
// plain, not rebuilt. Each call answers in the next frame, as over the network. A web payment stands
// in for the payment page too: unpaid, it tells the player so (passport_<code>); paid (only when a
// test has set it), it reloads the player's balances from the game server.
// Built with the game's classes (src/Game.csproj), as it uses Singleton, GameClient, UISystem and UserData.
using System;
using Ifree;
using Ifree.Model;

public class IfreeSDK : Singleton<IfreeSDK>
{
    public IfreePaymentService m_IfreePaymentService = new IfreePaymentService();

    /// <summary>Lists the channels; true: the answer comes to callback.</summary>
    public bool GetIfreePayChannel(Action<int> callback)
    {
        GameClient.Instance.NextTick(() => callback(m_IfreePaymentService.LoadPayChannels()));
        return true;
    }

    public void GetIfreePayChannelProduct(string pcId, Action<int> callback)
    {
        GameClient.Instance.NextTick(() => callback(m_IfreePaymentService.LoadPayChannelProducts(pcId)));
    }

    public void webPay(PayChannelProductInfo product, Action<int> callback)
    {
        GameClient.Instance.NextTick(delegate
        {
            int code = m_IfreePaymentService.WebPay(product);
            if (code == 0)
            {
                UserData.Instance.RequestUserInfo();
            }
            else
            {
                UISystem.ShowAlphaMsgBox("passport_" + code);
            }
            callback(code);
        });
    }
}
