// The Ifree payment (billing) stand-in: plain, not a rebuilt service. It lists three payment
// channels and their products from its own data below, and no payment goes through: every payment
// (the web payment here, the prepaid card in PassPort.YiBaoPay) answers unpaid with code 70001 (the
// string table's passport_70001). Only a test's own call, SetNextPaymentPaid, makes the next
// payment answer paid (code 0); nothing else sets it.
// Codes: 0 done; 1 no such channel; 70001 not paid.
using System.Collections.Generic;
using Ifree.Model;
using UnityEngine;

namespace Ifree.Model
{
    public class PayChanelInfo
    {
        public string pcId;
        public string payChannel;
        public List<PayChannelProductInfo> PayChannelProductInfo = new List<PayChannelProductInfo>();
    }

    public class PayChannelProductInfo
    {
        public string productId;
        public string productName;
        public string productDefaultPrice;
        public string productDefaultCurrency;
        public string productPoint;
        public PayChanelInfo payChanelInfo;
    }
}

namespace Ifree
{
    public class IfreePaymentService
    {
        public const int UnpaidCode = 70001;

        /// <summary>pcId, channel name, then per product: id, name, price, currency, points.</summary>
        static readonly string[][] s_channels =
        {
            new string[] { "1001", "CreditCard",
                "gems_60", "60 Gems", "0.99", "USD", "60",
                "gems_300", "300 Gems", "4.99", "USD", "300",
                "gems_650", "650 Gems", "9.99", "USD", "650",
                "gems_1400", "1400 Gems", "19.99", "USD", "1400" },
            new string[] { "1002", "PayPal",
                "pp_gems_300", "300 Gems", "4.99", "USD", "300",
                "pp_gems_650", "650 Gems", "9.99", "USD", "650" },
            new string[] { "1003", "YiBao",
                "card_10", "10 Yuan card", "10", "CNY", "100",
                "card_30", "30 Yuan card", "30", "CNY", "300",
                "card_50", "50 Yuan card", "50", "CNY", "500" },
        };

        static bool s_nextPaid;

        public List<PayChanelInfo> PayChanelInfos = new List<PayChanelInfo>();

        /// <summary>Tests only: the next payment answers paid.</summary>
        public static void SetNextPaymentPaid()
        {
            s_nextPaid = true;
        }

        /// <summary>The answer of a payment: unpaid, unless a test has set this one paid.</summary>
        internal static int PayAnswer()
        {
            int code = s_nextPaid ? 0 : UnpaidCode;
            s_nextPaid = false;
            return code;
        }

        /// <summary>Lists the channels, without their products.</summary>
        public int LoadPayChannels()
        {
            PayChanelInfos.Clear();
            foreach (string[] channel in s_channels)
            {
                PayChanelInfos.Add(new PayChanelInfo { pcId = channel[0], payChannel = channel[1] });
            }
            Debug.Log("[Payment] channels: " + PayChanelInfos.Count);
            return 0;
        }

        /// <summary>Fills the products of the listed channel pcId.</summary>
        public int LoadPayChannelProducts(string pcId)
        {
            PayChanelInfo info = PayChanelInfos.Find(c => c.pcId == pcId);
            string[] channel = System.Array.Find(s_channels, c => c[0] == pcId);
            if (info == null || channel == null)
            {
                Debug.Log("[Payment] products of " + pcId + ": no such channel");
                return 1;
            }
            info.PayChannelProductInfo.Clear();
            for (int i = 2; i + 4 < channel.Length; i += 5)
            {
                info.PayChannelProductInfo.Add(new PayChannelProductInfo
                {
                    productId = channel[i], productName = channel[i + 1], productDefaultPrice = channel[i + 2],
                    productDefaultCurrency = channel[i + 3], productPoint = channel[i + 4], payChanelInfo = info
                });
            }
            Debug.Log("[Payment] products of " + pcId + ": " + info.PayChannelProductInfo.Count);
            return 0;
        }

        public int WebPay(PayChannelProductInfo product)
        {
            int code = PayAnswer();
            Debug.Log("[Payment] web payment of " + product.productId + ": " + (code == 0 ? "paid" : "not paid (" + code + ")"));
            return code;
        }
    }
}
