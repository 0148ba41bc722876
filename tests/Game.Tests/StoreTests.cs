using System.IO;
using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    public class StoreTests
    {
        const string New = "UIRoot/NewRecharge(Clone)";
        const string Old = "UIRoot/Recharge(Clone)";

        [Fact]
        public void RechargeShowsBalancesChannelsAndPagesAndEveryPurchaseStaysUnpaid()
        {
            StringWriter log = LoggedIn();
            Open("Store/NewRecharge");
            // The balances appear in the order cash, gold, juan.
            Assert.Equal(new[] { "300", "12500", "3" }, new[] { Text(New + "/m_CashNum"), Text(New + "/m_goldNum"), Text(New + "/m_juanNum") });
            string menus = New + "/m_ExUIMenuGroups/m_MenuGrid/";
            string goods = New + "/m_ExUIMenuGroups/m_GoodsGrid/";
            Assert.Equal(new[] { "CreditCard", "PayPal", "YiBao" }, new[] { Text(menus + "0/Name"), Text(menus + "1/Name"), Text(menus + "2/Name") });
            Assert.Equal("60 Gems", Text(goods + "0/Name"));
            Assert.Equal("0.99 USD", Text(goods + "0/Price"));
            Assert.Equal("1/2", Text(New + "/m_ExUIMenuGroups/m_PageLabel"));

            Tap(New, "OnBuy");
            // OnBuy with no goods selected only shows an info box and starts no payment.
            Assert.Equal(Say("请先选择商品"), TakeInfoBox(false));

            Tap(goods + "1");
            Assert.NotNull(Find(goods + "1/Selected"));
            Tap(New, "OnBuy");
            // By default the payment service answers unpaid with 70001. That code's text is shown,
            // and no MAT purchase is tracked.
            Assert.Contains("[Payment] web payment of gems_300: not paid (70001)", log.ToString());
            Assert.Equal(Say("passport_70001"), TakeInfoBox(false));
            Assert.DoesNotContain("[MAT] Purchase", log.ToString());

            // The older screen: the same balances, channels and unpaid answer.
            UISystem.Instance.Backward(Find(New));
            Open("Store/Recharge");
            Assert.Equal("12500", Text(Old + "/m_goldNum"));
            Tap(Old + "/m_ExUIMenuGroups/m_GoodsGrid/0");
            Tap(Old, "OnBuy");
            Assert.Equal(Say("passport_70001"), TakeInfoBox(false));
            Assert.DoesNotContain("[MAT] Purchase", log.ToString());
        }

        [Fact]
        public void ChannelsAndPagesSwitchAndAChannelChangeDropsTheChoice()
        {
            LoggedIn();
            Open("Store/NewRecharge");
            string group = New + "/m_ExUIMenuGroups";
            ExUIMenuGroups menu = Find(group).GetComponent<ExUIMenuGroups>();

            // Paging is clamped. Previous on page 1 stays at 1/2, and a second Next on page 2
            // stays at 2/2.
            Tap(group, "OnPrevPage");
            Assert.Equal("1/2", Text(group + "/m_PageLabel"));
            Tap(group, "OnNextPage");
            Tap(group, "OnNextPage");
            Assert.Equal("2/2", Text(group + "/m_PageLabel"));
            Assert.Equal("1400 Gems", Text(group + "/m_GoodsGrid/0/Name"));
            Assert.Null(Find(group + "/m_GoodsGrid/1"));
            Tap(group + "/m_GoodsGrid/0");
            Assert.Equal("gems_1400", menu.GetSelectGoods().productId);
            // The index counts across pages, so the only item on the second page has index 3.
            Assert.Equal(3, menu.GetSelectGoods().index);

            // Changing channel drops the chosen goods, resets paging to that channel's pages and
            // moves the highlight.
            Tap(group + "/m_MenuGrid/1");
            Assert.Equal(1, menu.SelectMenu);
            Assert.Null(menu.GetSelectGoods());
            Assert.False(menu.IsYiBaoPay());
            Assert.Equal("1/1", Text(group + "/m_PageLabel"));
            Assert.Equal("300 Gems", Text(group + "/m_GoodsGrid/0/Name"));
            Assert.NotNull(Find(group + "/m_MenuGrid/1/Selected"));
            Assert.Null(Find(group + "/m_MenuGrid/0/Selected"));
        }

        [Fact]
        public void APaymentATestSetsPaidReloadsTheBalancesAndIsTracked()
        {
            StringWriter log = LoggedIn();
            Open("Store/NewRecharge");
            // The cash label is blanked so that seeing "300" again proves the balances were
            // reloaded after payment.
            Find(New + "/m_CashNum").GetComponent<UILabel>().text = "";
            Tap(New + "/m_ExUIMenuGroups/m_GoodsGrid/0");

            // This marks only the next payment paid. The following OnBuy gets the unpaid answer
            // again.
            Ifree.IfreePaymentService.SetNextPaymentPaid();
            Tap(New, "OnBuy");
            Assert.Contains("[Payment] web payment of gems_60: paid", log.ToString());
            // The search starts at the paid line, so the user info must be fetched after the
            // payment and not only at login.
            Assert.Contains("[GameServer] user.php?do=GetUserinfo", log.ToString().Substring(log.ToString().IndexOf("gems_60: paid")));
            Assert.Equal("300", Text(New + "/m_CashNum"));
            Assert.Contains("[MAT] Purchase 0.99 USD", log.ToString());
            Assert.Null(Find("UIRoot/Alpha_MsgBox(Clone)"));

            // Paid once only: the next payment is unpaid again.
            Tap(New, "OnBuy");
            Assert.Equal(Say("passport_70001"), TakeInfoBox(false));
        }

        [Fact]
        public void PrepaidCardRefusesEmptyFieldsAndAnswersUnpaidUnlessATestSetsItPaid()
        {
            StringWriter log = LoggedIn();
            Open("Store/NewRecharge");
            string card = New + "/m_yiBaoUI";
            Assert.Null(Find(card));
            Tap(New + "/m_ExUIMenuGroups/m_MenuGrid/2");
            Assert.Equal("10 Yuan card", Text(New + "/m_ExUIMenuGroups/m_GoodsGrid/0/Name"));
            Tap(New + "/m_ExUIMenuGroups/m_GoodsGrid/0");
            Tap(New, "OnBuy");
            Assert.NotNull(Find(card));

            UIInput value = Find(card + "/m_InputValue").GetComponent<UIInput>();
            UIInput cardNo = Find(card + "/m_InputAcc").GetComponent<UIInput>();
            UIInput pwd = Find(card + "/m_InputPwd").GetComponent<UIInput>();
            Tap(New, "OnYiBaoPayOk");
            // Each empty field is reported in its own input's label, checked in the order value,
            // card number, password. No request is made until all three are filled.
            Assert.Equal(Say("yibaoDenominationNull"), value.label.text);
            value.text = "ten";
            // A value that is not a number is reported in an info box instead.
            Tap(New, "OnYiBaoPayOk");
            Assert.Equal(Say("yibao_7"), TakeInfoBox(false));
            value.text = "10";
            Tap(New, "OnYiBaoPayOk");
            Assert.Equal(Say("yibaoCardNoNull"), cardNo.label.text);
            cardNo.text = "1234567890";
            Tap(New, "OnYiBaoPayOk");
            Assert.Equal(Say("yibaoCardPassNull"), pwd.label.text);
            Assert.DoesNotContain("YiBaoPay", log.ToString());

            pwd.text = "secret";
            Tap(New, "OnYiBaoPayOk");
            Assert.Contains("[PassPort] YiBaoPay card_10 card value 10: 70001", log.ToString());
            Assert.Equal(Say("passport_70001"), TakeInfoBox(false));

            Ifree.IfreePaymentService.SetNextPaymentPaid();
            Tap(New, "OnYiBaoPayOk");
            Assert.Equal(Say("iapSucceedTips"), TakeInfoBox(false));
            Tap(New, "OnYiBaoPayCancel");
            Assert.Null(Find(card));
        }

        [Fact]
        public void VipPanelShowsTheDepositToTheNextLevelAndTheDetailPagesWithinTheLevels()
        {
            LoggedIn(state =>
            {
                state["user.php?do=GetUserinfo"]["Data"]["VipLevel"] = 2;
                state["vip.php?do=VipList"]["Data"]["VipLevel"] = 2;
                state["vip.php?do=VipList"]["Data"]["TotalDeposit"] = 300;
            });
            Open("Store/NewRecharge");
            // Level 2 with 300 deposited against 600 for the next level gives 300/600 and a fill
            // of 0.5. The label shows what is still to go: 600 - 300 = 300. The sprite shows level
            // 3.
            Assert.Equal("300/600", Text(New + "/VipPanel/ExpLabel"));
            Assert.Equal(0.5f, Find(New + "/VipPanel/ExpR").GetComponent<UISprite>().fillAmount);
            Assert.Equal(Say("RechargeInfo") + " 300", Text(New + "/VipPanel/BeforeLabel"));
            Assert.Equal("vip_Num1_3", Sprite(New + "/VipPanel/AfterVipSp"));
            Assert.Null(Find(New + "/vip"));

            string vip = New + "/vip";
            Tap(New, "OnVip");
            Assert.Equal("vip_Num1_2", Sprite(vip + "/m_Sprite_Num"));
            Assert.Equal("Energy purchases a day: 4", Text(vip + "/m_Grid/00000001/m_Label"));
            Assert.Null(Find(vip + "/m_Grid/00000002"));

            // The level is clamped to 1..10, and the arrow at each end is removed. From 1, nine
            // Right taps reach 10 and the tenth changes nothing.
            Tap(vip, "OnLeft");
            Assert.Equal(1, VipMainView.Vip);
            Assert.Null(Find(vip + "/m_Button_Left"));
            Tap(vip, "OnLeft");
            Assert.Equal(1, VipMainView.Vip);
            for (int i = 0; i < 10; i++)
            {
                Tap(vip, "OnRight");
            }
            Assert.Equal(10, VipMainView.Vip);
            Assert.Null(Find(vip + "/m_Button_Right"));
            Assert.Equal("Coins from battles +30%", Text(vip + "/m_Grid/00000003/m_Label"));
            Assert.Equal(3, Find(vip + "/m_Grid").transform.childCount);

            Tap(vip, "OnClose");
            Assert.Null(Find(vip));
        }

        [Fact]
        public void VipEndsAndTheDetailOpensStraightAwayWhenTheUserDataAsksForIt()
        {
            LoggedIn(state => state["vip.php?do=VipList"]["Data"]["VipLevel"] = 10);
            UserData.Instance.ShowVipDetailInRecharge = 1;
            Open("Store/NewRecharge");
            // At the top level the bar reads full and there is no next level to show.
            Assert.Equal("100000/100000", Text(New + "/VipPanel/ExpLabel"));
            Assert.Null(Find(New + "/VipPanel/AfterLabel"));
            // The request flag is consumed when the screen opens.
            Assert.Equal(0, UserData.Instance.ShowVipDetailInRecharge);
            // The detail opens at the user's own level (0 in the user info), shown as level 1.
            Assert.Equal(1, VipMainView.Vip);
            Assert.Equal("Energy purchases a day: 3", Text(New + "/vip/m_Grid/00000001/m_Label"));

            // At level 0 the bar is empty and the whole first step is to go.
            LoggedIn();
            Open("Store/NewRecharge");
            Assert.Equal("0/100", Text(New + "/VipPanel/ExpLabel"));
            Assert.Equal(Say("RechargeInfo") + " 100", Text(New + "/VipPanel/BeforeLabel"));
            Assert.Null(Find(New + "/vip"));
        }

        [Fact]
        public void AVipLevelRowShowsItsDepositAndOpensThatLevel()
        {
            Fresh();
            GameObject row = Object.Instantiate(Resources.Load("Store/VipItemView")) as GameObject;
            Engine.Settle();
            row.GetComponent<VipItemView>().Init(3, 600);
            Assert.Equal("Deposit 600 in total to become VIP 3.", row.transform.Find("m_VipInfo").GetComponent<UILabel>().text);
            Assert.Equal("vip_Special_V3", row.transform.Find("m_VipLevel").GetComponent<UISprite>().spriteName);
            row.SendMessage("OnClick");
            Assert.Equal(3, VipMainView.Vip);
        }

        [Fact]
        public void StoreAndRechargeButtonsOpenTheirScreens()
        {
            LoggedIn();
            GameObject button = new GameObject("ButtonStore");
            button.AddComponent<ButtonStore>();
            button.SendMessage("OnClick");
            Engine.Settle();
            Assert.Same(Find("UIRoot/UIStore(Clone)"), UISystem.Instance.Top);

            int answer = -1;
            UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_Buy_MsgBox", box => box.GetComponent<MessageBox>().SetCallback(n => answer = n));
            Engine.Settle();
            Tap("UIRoot/Agree_Cancel_Buy_MsgBox(Clone)/Recharge");
            Assert.Null(Find("UIRoot/Agree_Cancel_Buy_MsgBox(Clone)"));
            Assert.Equal(3, UserData.Instance.ShowMenuVip);
            // The Recharge button passes 2 to the box's callback, sets ShowMenuVip to 3 and opens
            // the new recharge screen.
            Assert.Equal(2, answer);
            Assert.Same(Find(New), UISystem.Instance.Top);
            Tap(New, "OnAward");
            Assert.Same(Find("UIRoot/StoreAward(Clone)"), UISystem.Instance.Top);
        }

        [Fact]
        public void TheNativeStoresProductListIsKeptAndItsReceiptGoesToTheServerWhichDoesNotVerifyIt()
        {
            StringWriter log = LoggedIn();
            UserInfoNotice notice = Open("MainInterface/MainInterface").GetComponent<UserInfoNotice>();
            notice.ShowProductList("[{\"ProductID\":\"1001\",\"ProductIdentifier\":\"gems_60\"},{\"ProductID\":\"1001\",\"ProductIdentifier\":\"gems_300\"}]");
            // The goods are keyed by ProductIdentifier, so two entries sharing one ProductID are
            // both kept.
            Assert.Equal(new[] { "gems_60", "gems_300" }, UserInfoNotice.Apple_DicGoods.Keys);
            Assert.Equal("1001", UserInfoNotice.Apple_DicGoods["gems_300"].payID);
            // A new list replaces the whole dictionary: gems_300 is gone afterwards.
            notice.ShowProductList("[{\"ProductID\":\"1002\",\"ProductIdentifier\":\"gems_60\"}]");
            Assert.Equal("1002", Assert.Single(UserInfoNotice.Apple_DicGoods).Value.payID);

            GameObject screen = Open("Store/Recharge");
            screen.GetComponent<Recharge>().onPayFinish("{\"receipt\":\"r-123\",\"identifier\":\"gems_60\"}");
            // The flag stays set while the receipt request is pending and is cleared once it is
            // answered.
            Assert.True(Recharge.ispayurl);
            Engine.Settle();
            Assert.Contains("[GameServer] deposit_pw.php?do= ", log.ToString());
            Assert.Contains("Uid=" + UserData.Instance.Info.UID, log.ToString());
            Assert.Contains("receipt=r-123", log.ToString());
            Assert.False(Recharge.ispayurl);
            Assert.Contains("the receipt is not verified", log.ToString());
        }
    }
}
