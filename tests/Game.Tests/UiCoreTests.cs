using System.IO;
using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    public class UiCoreTests
    {
        static GameObject Box(string name)
        {
            // Null when no such box is open.
            return Find("UIRoot/" + name + "(Clone)");
        }

        [Fact]
        public void InfoBoxShowsTheTextOfItsIdsAndCallsBackOnTap()
        {
            Fresh();
            int answer = -1;
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", layer =>
            {
                Alpha_MsgBox box = layer.GetComponent<Alpha_MsgBox>();
                // The first id is the info text and the second the hints text.
                box.Init("InputInfoNum", "dialog_sclose");
                // The format arguments fill the $0 placeholder, which must not remain in the text.
                box.setFormatInfo(new string[] { "dialog_sclose" });
                box.SetCallback(ret => answer = ret);
            });
            GameObject shown = Box("Alpha_MsgBox");
            Assert.Equal(Say("dialog_sclose"), shown.transform.Find("hints").GetComponent<UILabel>().text);
            Assert.DoesNotContain("$0", shown.transform.Find("info").GetComponent<UILabel>().text);

            shown.SendMessage("OnClick");
            // One short step lets the box close after its callback.
            Engine.Step(0.02f);
            Assert.Equal(1, answer);
            Assert.Null(Box("Alpha_MsgBox"));
        }

        [Fact]
        public void ConfirmBoxRefusesAWrongTypedNumber()
        {
            Fresh();
            int answer = -1;
            UISystem.Instance.CreateMessageBox("CommonWindows/Input_Agree_Cancel_MsgBox", layer =>
            {
                Agree_Cancel_MsgBox box = layer.GetComponent<Agree_Cancel_MsgBox>();
                box.Init();
                box.SetCallback(ret => answer = ret);
            });
            GameObject shown = Box("Input_Agree_Cancel_MsgBox");
            string asked = shown.transform.Find("info").GetComponent<UILabel>().text;
            // An empty number is wrong. The box stays unanswered and shows an Alpha_MsgBox
            // instead.
            shown.transform.Find("m_pobjLabelInput").GetComponent<UIInput>().text = "";
            shown.SendMessage("OnSureButton");
            Engine.Step(0.02f);
            Assert.Equal(-1, answer);
            Assert.NotNull(Box("Alpha_MsgBox"));

            UISystem.Instance.CreateMessageBox("CommonWindows/Input_Agree_Cancel_MsgBox", layer =>
            {
                Agree_Cancel_MsgBox box = layer.GetComponent<Agree_Cancel_MsgBox>();
                box.Init();
                box.SetCallback(ret => answer = ret);
            });
            shown = Box("Input_Agree_Cancel_MsgBox");
            asked = shown.transform.Find("info").GetComponent<UILabel>().text;
            // The right number is the last four characters of the prompt. Agreeing answers 1 at
            // once, with no step.
            shown.transform.Find("m_pobjLabelInput").GetComponent<UIInput>().text = asked.Substring(asked.Length - 4);
            shown.SendMessage("OnSureButton");
            Assert.Equal(1, answer);

            UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_MsgBox", layer => layer.GetComponent<MessageBox>().SetCallback(ret => answer = ret));
            Box("Agree_Cancel_MsgBox").SendMessage("OnCancelButton");
            Assert.Equal(0, answer);
        }

        [Fact]
        public void FormatFillsArgumentsAndAMissingIdShowsItself()
        {
            Fresh();
            // $1 takes the second argument and $0 the first: "a $1 b $0" with "1", "2" gives "a 2
            // b 1".
            Assert.Equal("a 2 b 1", Common.FillString("a $1 b $0", "1", "2"));
            // An unknown id is shown as the id itself, both from the table and on a label.
            Assert.Equal("no_such_string_id", LanguageSystem.Instance.IDTable.GetUIString("no_such_string_id"));
            StringIDLabel label = new GameObject("label").AddComponent<StringIDLabel>();
            label.stringID = "no_such_string_id";
            Assert.Equal("no_such_string_id", label.text);
        }

        /// <summary>
        /// These methods are reached by name through SendMessage, so they need no callers.
        /// </summary>
        class Listener : MonoBehaviour
        {
            public int Pings;
            public int Refreshes;
            void OnPing() { Pings++; }
            void OnRefresh(UISystem.LoadOperation op) { Refreshes++; }
        }

        [Fact]
        public void LayersStackAndComeBackAndBroadcastsReachHiddenOnes()
        {
            Fresh();
            UISystem ui = UISystem.Instance;
            const string manager = "LoginRegister/AccountLogin/AccountManager";
            const string find = "LoginRegister/AccountLogin/AccountLogin_findPassword";
            GameObject root = ui.CreateLayer("MainInterface/MainInterface");
            Listener below = root.AddComponent<Listener>();
            GameObject second = ui.CreateLayer(manager);
            GameObject third = ui.CreateLayer(find);
            // Opening a layer hides the ones under it.
            Assert.False(root.activeSelf);
            Assert.False(second.activeSelf);
            Assert.True(ui.InLayer(find));
            Assert.True(ui.IsRootLayer("MainInterface/MainInterface"));

            // The broadcast must reach the hidden root as well.
            ui.BroadcastMessage("OnPing");
            Assert.Equal(1, below.Pings);

            Assert.Same(second, ui.Backward(third));
            Assert.True(second.activeSelf);
            ui.CreateLayer(find);
            // Going back to the root by name reports success and sends the root one OnRefresh.
            Assert.True(ui.Backward("MainInterface/MainInterface"));
            Assert.Same(root, ui.Top);
            Assert.True(root.activeSelf);
            Assert.Equal(1, below.Refreshes);
            // Going back to a layer that is no longer in the stack fails.
            Assert.False(ui.Backward(manager));

            ui.CreateLayer(manager);
            ui.CreateLayer(find);
            ui.BacktoRoot();
            Assert.Same(root, ui.Top);
            // Going back to the layer already on top returns it.
            Assert.Same(root, ui.Backward(root));
        }

        [Fact]
        public void AScreenLoadingKeepsTheOverlayUntilItsDataArrives()
        {
            Fresh();
            UISystem.Instance.CreateLayer("LoginRegister/AccountLogin/AccountLogin");
            Assert.NotNull(Find("UIRoot/Loading(Clone)"));
            // The overlay stays until the screen's requests have been answered.
            Engine.Settle();
            Assert.Null(Find("UIRoot/Loading(Clone)"));
        }

        [Fact]
        public void LoginScreenOpensAccountLoginAndComesBack()
        {
            StringWriter log = Fresh();
            GameHost.Start();
            GameHost.Execute("wait 1", log);
            GameHost.Execute("tap logo", log);
            Assert.True(UISystem.Instance.IsRootLayer("login"));
            Assert.Contains("login(Clone)", GameHost.Show());
            // Reaching the login screen must not log in by device id on its own.
            Assert.DoesNotContain("LoginByUdid", log.ToString());

            GameHost.Execute("tap UIRoot/login(Clone) OnClickAccountLogin", log);
            Assert.True(UISystem.Instance.InLayer("LoginRegister/AccountLogin/AccountLogin"));
            GameHost.Execute("tap UIRoot/AccountLogin(Clone) OnReturn", log);
            Assert.True(UISystem.Instance.InLayer("login"));
        }

        [Fact]
        public void CardInfoBoxShowsOneHeadPerCard()
        {
            Fresh();
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBoxEx", layer => layer.GetComponent<Alpha_MsgBoxEx>().Init("InputError", "dialog_sclose", new string[] { "101", "201" }));
            Transform grid = Box("Alpha_MsgBoxEx").transform.Find("_grid");
            Assert.Equal(2, grid.childCount);
            Assert.NotNull(grid.Find("1/cardHead/headmsg/_headImg").GetComponent<UITexture>().mainTexture);
            Assert.Equal(Say("InputError"), Box("Alpha_MsgBoxEx").transform.Find("info").GetComponent<UILabel>().text);
        }

        [Fact]
        public void ConfirmOrRechargeBoxCallsBackAndOpensTheStore()
        {
            LoggedIn();
            int answer = -1;
            // The loop index is also the expected answer: cancel gives 0 and sure gives 1.
            for (int button = 0; button < 2; button++)
            {
                UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_Buy_MsgBox", layer => layer.GetComponent<MessageBox>().SetCallback(ret => answer = ret));
                Box("Agree_Cancel_Buy_MsgBox").SendMessage(button == 0 ? "OnCancelButton" : "OnSureButton");
                Engine.Step(0.02f);
                Assert.Equal(button, answer);
            }
            UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_Buy_MsgBox", layer => layer.GetComponent<MessageBox>().SetCallback(ret => answer = ret));
            Tap("UIRoot/Agree_Cancel_Buy_MsgBox(Clone)/Recharge");
            // Recharge answers 2, opens the store and closes the box.
            Assert.Equal(2, answer);
            Assert.True(UISystem.Instance.InLayer("Store/NewRecharge"));
            Assert.Null(Box("Agree_Cancel_Buy_MsgBox"));
        }

        [Fact]
        public void DialoguesShowOneAtATimeWithThePlayersNameAndCallBackAfterTheLast()
        {
            LoggedIn();
            // NPC "player_name" stands for the player's nickname. Orientations 1 puts the speaker
            // on the left and 2 on the right.
            DialogueShow.Add(JsonMapper.ToObject("[{\"Dialogue\":\"Hello\",\"Orientations\":1,\"Icon\":\"0_0\",\"NPC\":\"player_name\"},{\"Dialogue\":\"Welcome\",\"Orientations\":2,\"Icon\":\"4_0\",\"NPC\":\"Wizard\"}]"));
            int done = 0;
            DialogueShow.Show(ret => done++);
            GameObject dialog = Find("UIRoot/White_Dialog(Clone)");
            Assert.Equal(UserData.Instance.Info.NickName, dialog.transform.Find("m_pobjLeft/m_pobjLeftName").GetComponent<UILabel>().text);
            Assert.Equal("Hello", dialog.transform.Find("m_pobjContent").GetComponent<UILabel>().text);
            // Icon "0_0" becomes the sprite name "f_0_0".
            Assert.Equal("f_0_0", dialog.transform.Find("m_pobjLeft/m_pobjLeftPerson").GetComponent<UISprite>().spriteName);

            dialog.SendMessage("OnClick");
            Engine.Step(0.02f);
            dialog = Find("UIRoot/White_Dialog(Clone)");
            Assert.False(dialog.transform.Find("m_pobjLeft").gameObject.activeSelf);
            Assert.Equal("Wizard", dialog.transform.Find("m_pobjRight/m_pobjRightName").GetComponent<UILabel>().text);
            // The callback waits until the last line has been tapped.
            Assert.Equal(0, done);
            dialog.SendMessage("OnClick");
            Engine.Step(0.02f);
            Assert.Equal(1, done);
            Assert.Null(Find("UIRoot/White_Dialog(Clone)"));
        }
    }
}
