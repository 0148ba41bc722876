using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StoreTests
    {
        const string New = "UIRoot/NewRecharge(Clone)";
        const string Old = "UIRoot/Recharge(Clone)";

        static string Text(string id)
        {
            return LanguageSystem.Instance.IDTable.GetUIString(id);
        }

        static string Label(string path)
        {
            return GameObject.Find(path).GetComponent<UILabel>().text;
        }

        static string BoxText()
        {
            GameObject box = GameObject.Find("UIRoot/Alpha_MsgBox(Clone)");
            string text = box.transform.Find("info").GetComponent<UILabel>().text;
            UISystem.Instance.DestroyMessageBox(box);
            Engine.Settle();
            return text;
        }

        static GameObject Open(string view)
        {
            UISystem.Instance.CreateLayer(view);
            Engine.Settle();
            return GameObject.Find("UIRoot/" + Path.GetFileName(view) + "(Clone)");
        }

        static void Tap(string path, string message = "OnClick")
        {
            GameObject.Find(path).SendMessage(message);
            Engine.Settle();
        }

        [Fact]
        public void RechargeShowsBalancesChannelsAndPagesAndEveryPurchaseStaysUnpaid()
        {
            StringWriter log = TestSetup.LoggedIn();
            Open("Store/NewRecharge");
            Assert.Equal(new[] { "300", "12500", "3" }, new[] { Label(New + "/m_CashNum"), Label(New + "/m_goldNum"), Label(New + "/m_juanNum") });
            string menus = New + "/m_ExUIMenuGroups/m_MenuGrid/";
            string goods = New + "/m_ExUIMenuGroups/m_GoodsGrid/";
            Assert.Equal(new[] { "CreditCard", "PayPal", "YiBao" }, new[] { Label(menus + "0/Name"), Label(menus + "1/Name"), Label(menus + "2/Name") });
            Assert.Equal("60 Gems", Label(goods + "0/Name"));
            Assert.Equal("0.99 USD", Label(goods + "0/Price"));
            Assert.Equal("1/2", Label(New + "/m_ExUIMenuGroups/m_PageLabel"));

            Tap(New, "OnBuy");
            Assert.Equal(Text("请先选择商品"), BoxText());

            Tap(goods + "1");
            Assert.NotNull(GameObject.Find(goods + "1/Selected"));
            Tap(New, "OnBuy");
            Assert.Contains("[Payment] web payment of gems_300: not paid (70001)", log.ToString());
            Assert.Equal(Text("passport_70001"), BoxText());
            Assert.DoesNotContain("[MAT] Purchase", log.ToString());

            // The older screen: the same balances, channels and unpaid answer.
            UISystem.Instance.Backward(GameObject.Find(New));
            Open("Store/Recharge");
            Assert.Equal("12500", Label(Old + "/m_goldNum"));
            Tap(Old + "/m_ExUIMenuGroups/m_GoodsGrid/0");
            Tap(Old, "OnBuy");
            Assert.Equal(Text("passport_70001"), BoxText());
            Assert.DoesNotContain("[MAT] Purchase", log.ToString());
        }

        [Fact]
        public void ChannelsAndPagesSwitchAndAChannelChangeDropsTheChoice()
        {
            TestSetup.LoggedIn();
            Open("Store/NewRecharge");
            string group = New + "/m_ExUIMenuGroups";
            ExUIMenuGroups menu = GameObject.Find(group).GetComponent<ExUIMenuGroups>();

            Tap(group, "OnPrevPage");
            Assert.Equal("1/2", Label(group + "/m_PageLabel"));
            Tap(group, "OnNextPage");
            Tap(group, "OnNextPage");
            Assert.Equal("2/2", Label(group + "/m_PageLabel"));
            Assert.Equal("1400 Gems", Label(group + "/m_GoodsGrid/0/Name"));
            Assert.Null(GameObject.Find(group + "/m_GoodsGrid/1"));
            Tap(group + "/m_GoodsGrid/0");
            Assert.Equal("gems_1400", menu.GetSelectGoods().productId);
            Assert.Equal(3, menu.GetSelectGoods().index);

            Tap(group + "/m_MenuGrid/1");
            Assert.Equal(1, menu.SelectMenu);
            Assert.Null(menu.GetSelectGoods());
            Assert.False(menu.IsYiBaoPay());
            Assert.Equal("1/1", Label(group + "/m_PageLabel"));
            Assert.Equal("300 Gems", Label(group + "/m_GoodsGrid/0/Name"));
            Assert.NotNull(GameObject.Find(group + "/m_MenuGrid/1/Selected"));
            Assert.Null(GameObject.Find(group + "/m_MenuGrid/0/Selected"));
        }

        [Fact]
        public void APaymentATestSetsPaidReloadsTheBalancesAndIsTracked()
        {
            StringWriter log = TestSetup.LoggedIn();
            Open("Store/NewRecharge");
            GameObject.Find(New + "/m_CashNum").GetComponent<UILabel>().text = "";
            Tap(New + "/m_ExUIMenuGroups/m_GoodsGrid/0");

            Ifree.IfreePaymentService.SetNextPaymentPaid();
            Tap(New, "OnBuy");
            Assert.Contains("[Payment] web payment of gems_60: paid", log.ToString());
            Assert.Contains("[GameServer] user.php?do=GetUserinfo", log.ToString().Substring(log.ToString().IndexOf("gems_60: paid")));
            Assert.Equal("300", Label(New + "/m_CashNum"));
            Assert.Contains("[MAT] Purchase 0.99 USD", log.ToString());
            Assert.Null(GameObject.Find("UIRoot/Alpha_MsgBox(Clone)"));

            // Paid once only: the next payment is unpaid again.
            Tap(New, "OnBuy");
            Assert.Equal(Text("passport_70001"), BoxText());
        }

        [Fact]
        public void PrepaidCardRefusesEmptyFieldsAndAnswersUnpaidUnlessATestSetsItPaid()
        {
            StringWriter log = TestSetup.LoggedIn();
            Open("Store/NewRecharge");
            string card = New + "/m_yiBaoUI";
            Assert.Null(GameObject.Find(card));
            Tap(New + "/m_ExUIMenuGroups/m_MenuGrid/2");
            Assert.Equal("10 Yuan card", Label(New + "/m_ExUIMenuGroups/m_GoodsGrid/0/Name"));
            Tap(New + "/m_ExUIMenuGroups/m_GoodsGrid/0");
            Tap(New, "OnBuy");
            Assert.NotNull(GameObject.Find(card));

            UIInput value = GameObject.Find(card + "/m_InputValue").GetComponent<UIInput>();
            UIInput cardNo = GameObject.Find(card + "/m_InputAcc").GetComponent<UIInput>();
            UIInput pwd = GameObject.Find(card + "/m_InputPwd").GetComponent<UIInput>();
            Tap(New, "OnYiBaoPayOk");
            Assert.Equal(Text("yibaoDenominationNull"), value.defaultText);
            value.text = "ten";
            Tap(New, "OnYiBaoPayOk");
            Assert.Equal(Text("yibao_7"), BoxText());
            value.text = "10";
            Tap(New, "OnYiBaoPayOk");
            Assert.Equal(Text("yibaoCardNoNull"), cardNo.defaultText);
            cardNo.text = "1234567890";
            Tap(New, "OnYiBaoPayOk");
            Assert.Equal(Text("yibaoCardPassNull"), pwd.defaultText);
            Assert.DoesNotContain("YiBaoPay", log.ToString());

            pwd.text = "secret";
            Tap(New, "OnYiBaoPayOk");
            Assert.Contains("[PassPort] YiBaoPay card_10 card value 10: 70001", log.ToString());
            Assert.Equal(Text("passport_70001"), BoxText());

            Ifree.IfreePaymentService.SetNextPaymentPaid();
            Tap(New, "OnYiBaoPayOk");
            Assert.Equal(Text("iapSucceedTips"), BoxText());
            Tap(New, "OnYiBaoPayCancel");
            Assert.Null(GameObject.Find(card));
        }

        [Fact]
        public void VipPanelShowsTheDepositToTheNextLevelAndTheDetailPagesWithinTheLevels()
        {
            TestSetup.LoggedIn(state =>
            {
                state["user.php?do=GetUserinfo"]["Data"]["VipLevel"] = 2;
                state["vip.php?do=VipList"]["Data"]["VipLevel"] = 2;
                state["vip.php?do=VipList"]["Data"]["TotalDeposit"] = 300;
            });
            Open("Store/NewRecharge");
            Assert.Equal("300/600", Label(New + "/VipPanel/ExpLabel"));
            Assert.Equal(0.5f, GameObject.Find(New + "/VipPanel/ExpR").GetComponent<UISprite>().fillAmount);
            Assert.Equal(Text("RechargeInfo") + " 300", Label(New + "/VipPanel/BeforeLabel"));
            Assert.Equal("vip_Num1_3", GameObject.Find(New + "/VipPanel/AfterVipSp").GetComponent<UISprite>().spriteName);
            Assert.Null(GameObject.Find(New + "/vip"));

            string vip = New + "/vip";
            Tap(New, "OnVip");
            Assert.Equal("vip_Num1_2", GameObject.Find(vip + "/m_Sprite_Num").GetComponent<UISprite>().spriteName);
            Assert.Equal("Energy purchases a day: 4", Label(vip + "/m_Grid/00000001/m_Label"));
            Assert.Null(GameObject.Find(vip + "/m_Grid/00000002"));

            Tap(vip, "OnLeft");
            Assert.Equal(1, VipMainView.Vip);
            Assert.Null(GameObject.Find(vip + "/m_Button_Left"));
            Tap(vip, "OnLeft");
            Assert.Equal(1, VipMainView.Vip);
            for (int i = 0; i < 10; i++)
            {
                Tap(vip, "OnRight");
            }
            Assert.Equal(10, VipMainView.Vip);
            Assert.Null(GameObject.Find(vip + "/m_Button_Right"));
            Assert.Equal("Coins from battles +30%", Label(vip + "/m_Grid/00000003/m_Label"));
            Assert.Equal(3, GameObject.Find(vip + "/m_Grid").transform.childCount);

            Tap(vip, "OnClose");
            Assert.Null(GameObject.Find(vip));
        }

        [Fact]
        public void VipEndsAndTheDetailOpensStraightAwayWhenTheUserDataAsksForIt()
        {
            TestSetup.LoggedIn(state => state["vip.php?do=VipList"]["Data"]["VipLevel"] = 10);
            UserData.Instance.ShowVipDetailInRecharge = 1;
            Open("Store/NewRecharge");
            Assert.Equal("100000/100000", Label(New + "/VipPanel/ExpLabel"));
            Assert.Null(GameObject.Find(New + "/VipPanel/AfterLabel"));
            Assert.Equal(0, UserData.Instance.ShowVipDetailInRecharge);
            // The detail opens at the user's own level (0 in the user info), shown as level 1.
            Assert.Equal(1, VipMainView.Vip);
            Assert.Equal("Energy purchases a day: 3", Label(New + "/vip/m_Grid/00000001/m_Label"));

            // At level 0 the bar is empty and the whole first step is to go.
            TestSetup.LoggedIn();
            Open("Store/NewRecharge");
            Assert.Equal("0/100", Label(New + "/VipPanel/ExpLabel"));
            Assert.Equal(Text("RechargeInfo") + " 100", Label(New + "/VipPanel/BeforeLabel"));
            Assert.Null(GameObject.Find(New + "/vip"));
        }

        [Fact]
        public void AVipLevelRowShowsItsDepositAndOpensThatLevel()
        {
            TestSetup.Fresh();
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
            TestSetup.LoggedIn();
            GameObject button = new GameObject("ButtonStore");
            button.AddComponent<ButtonStore>();
            button.SendMessage("OnClick");
            Engine.Settle();
            Assert.Same(GameObject.Find("UIRoot/UIStore(Clone)"), UISystem.Instance.Top);

            int answer = -1;
            UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_Buy_MsgBox", box => box.GetComponent<MessageBox>().SetCallback(n => answer = n));
            Engine.Settle();
            Tap("UIRoot/Agree_Cancel_Buy_MsgBox(Clone)/Recharge");
            Assert.Null(GameObject.Find("UIRoot/Agree_Cancel_Buy_MsgBox(Clone)"));
            Assert.Equal(3, UserData.Instance.ShowMenuVip);
            Assert.Equal(2, answer);
            Assert.Same(GameObject.Find(New), UISystem.Instance.Top);
            Tap(New, "OnAward");
            Assert.Same(GameObject.Find("UIRoot/StoreAward(Clone)"), UISystem.Instance.Top);
        }

        [Fact]
        public void TheNativeStoresProductListIsKeptAndItsReceiptGoesToTheServerWhichDoesNotVerifyIt()
        {
            StringWriter log = TestSetup.LoggedIn();
            UserInfoNotice notice = Open("MainInterface/MainInterface").GetComponent<UserInfoNotice>();
            notice.ShowProductList("[{\"ProductID\":\"1001\",\"ProductIdentifier\":\"gems_60\"},{\"ProductID\":\"1001\",\"ProductIdentifier\":\"gems_300\"}]");
            Assert.Equal(new[] { "gems_60", "gems_300" }, UserInfoNotice.Apple_DicGoods.Keys);
            Assert.Equal("1001", UserInfoNotice.Apple_DicGoods["gems_300"].payID);
            notice.ShowProductList("[{\"ProductID\":\"1002\",\"ProductIdentifier\":\"gems_60\"}]");
            Assert.Equal("1002", Assert.Single(UserInfoNotice.Apple_DicGoods).Value.payID);

            GameObject screen = Open("Store/Recharge");
            screen.GetComponent<Recharge>().onPayFinish("{\"receipt\":\"r-123\",\"identifier\":\"gems_60\"}");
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
