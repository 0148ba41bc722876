using System;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    /// <summary>
    /// Drives the login flow through GameHost text commands. Each command and each request is
    /// written to the shared log.
    /// </summary>
    public class LoginTests
    {
        const string Register = "UIRoot/AccountLogin(Clone)";
        const string Nick = "UIRoot/SetNickUI(Clone)";

        /// <summary>
        /// Runs the commands in order against one log.
        /// </summary>
        static void Run(StringWriter log, params string[] commands)
        {
            foreach (string command in commands)
            {
                GameHost.Execute(command, log);
            }
        }

        /// <summary>
        /// Restarts the game. Depending on the stored prefs, it reaches the login screen or logs in
        /// by itself.
        /// </summary>
        static void ToLoginScreen(StringWriter log)
        {
            GameHost.Start();
            Run(log, "wait 1", "tap logo");
        }

        /// <summary>
        /// The third value is the repeated password, so a mismatch can be tested.
        /// </summary>
        static void FillRegister(StringWriter log, string name, string password, string again)
        {
            Run(log, "type " + Register + "/m_objAccount " + name, "type " + Register + "/m_objPassword1 " + password, "type " + Register + "/m_objPassword2 " + again, "tap " + Register + " OnRegister");
        }

        /// <summary>The passport keeps its accounts for the run: once this device registered, each
        /// registration asks a captcha and to confirm.</summary>
        static void ConfirmIfAsked()
        {
            GameObject confirm = Find("UIRoot/Agree_Cancel_MsgBox(Clone)");
            if (confirm != null)
            {
                confirm.SendMessage("OnSureButton");
                // Settles so the reply to the confirmed registration is handled before the caller
                // asserts.
                Engine.Settle();
            }
        }

        [Fact]
        public void QuickStartSendsANewPlayerToTheNicknameAndAKnownOneToUpdate()
        {
            StringWriter log = WithServer();
            ToLoginScreen(log);
            Run(log, "tap UIRoot/login(Clone) OnClickUDIDLogin");
            Assert.True(PlayerPrefs.HasKey("PassPort"));
            Assert.Contains("user.php?do=Login", log.ToString());
            Assert.True(UISystem.Instance.InLayer("LoginRegister/SetNickUI"));

            // With isSetNick 0 the player is known, so user info is fetched and the main interface
            // opens.
            log = WithServer(state => state["user.php?do=Login"]["Data"]["isSetNick"] = 0);
            ToLoginScreen(log);
            Run(log, "tap UIRoot/login(Clone) OnClickUDIDLogin");
            Assert.Contains("user.php?do=GetUserinfo", log.ToString());
            Assert.True(UISystem.Instance.IsRootLayer("MainInterface/MainInterface"));
        }

        [Fact]
        public void TheNextStartLogsInByItselfOnlyWithAStoredPassportAndLoginedGame()
        {
            StringWriter log = WithServer();
            ToLoginScreen(log);
            Run(log, "tap UIRoot/login(Clone) OnClickUDIDLogin", "type " + Nick + "/m_objName Bobby", "tap " + Nick + " OnClickStart");
            Assert.True(UISystem.Instance.IsRootLayer("MainInterface/MainInterface"));
            Assert.Equal("true", PlayerPrefs.GetString("loginedGame"));

            // Saved so the restart below reads these prefs.
            PlayerPrefs.Save();
            ToLoginScreen(log);
            Assert.True(UISystem.Instance.IsRootLayer("MainInterface/MainInterface"));

            // A passport with only USER_ID does not log in. The start stays at login and the key
            // is deleted.
            PlayerPrefs.SetString("PassPort", "{\"USER_ID\":\"1\"}");
            PlayerPrefs.Save();
            ToLoginScreen(log);
            Assert.True(UISystem.Instance.InLayer("login"));
            Assert.False(PlayerPrefs.HasKey("PassPort"));
        }

        [Fact]
        public void RegisteringRefusesBadInputAndGoesOnToTheNickname()
        {
            StringWriter log = WithServer();
            ToLoginScreen(log);
            Run(log, "tap UIRoot/login(Clone) OnClickAccountLogin");
            Assert.Equal("S1 Dawn", Text(Register + "/m_labelNowServer"));

            Run(log, "tap " + Register + " OnRegister");
            Assert.Equal(Say("passport_accountEmpty"), TakeInfoBox());
            FillRegister(log, "alice", "secret", "secreT");
            Assert.Equal(Say("passport_pwdNotSame"), TakeInfoBox());
            // A code that does not match the expected form is refused with passport_errcode.
            Run(log, "type " + Register + "/m_objCode zzz12345678");
            FillRegister(log, "alice", "secret", "secret");
            Assert.Equal(Say("passport_errcode"), TakeInfoBox());

            // A key from GenerateGSKey plus six digits is accepted, and its ID is stored as GS_ID.
            Run(log, "type " + Register + "/m_objCode " + Common.GenerateGSKey("1004712904") + "123456", "type " + Register + "/Captcha/m_objResponse w7x");
            FillRegister(log, "alice", "secret", "secret");
            ConfirmIfAsked();
            Assert.Null(TakeInfoBox());
            Assert.Equal("1004712904", UserPassportData.readPassPort()["GS_ID"].ToString());
            Assert.True(UISystem.Instance.InLayer("LoginRegister/SetNickUI"));

            Run(log, "tap " + Nick + " OnClickReturn");
            UISystem.Instance.BacktoRoot();
            Run(log, "tap UIRoot/login(Clone) OnClickAccountLogin", "type " + Register + "/Captcha/m_objResponse w7x");
            FillRegister(log, "alice", "other1", "other1");
            // Registering "alice" a second time is refused with passport_90102.
            Assert.Equal(Say("passport_90102"), TakeInfoBox());
        }

        [Fact]
        public void AFailedUserInfoAfterTheLoginClosesTheLoadingAndSaysSo()
        {
            StringWriter log = WithServer(state =>
            {
                state["user.php?do=Login"]["Data"]["isSetNick"] = 0;
                Fail(state, "user.php?do=GetUserinfo");
            });
            ToLoginScreen(log);
            Run(log, "tap UIRoot/login(Clone) OnClickUDIDLogin");
            // Both the quick start and the registration close the loading overlay when user info
            // fails.
            Assert.Null(Find("UIRoot/Loading(Clone)"));
            Assert.Equal(Say("http_io"), TakeInfoBox());

            Run(log, "tap UIRoot/login(Clone) OnClickAccountLogin", "type " + Register + "/Captcha/m_objResponse w7x");
            FillRegister(log, "ursula", "secret", "secret");
            ConfirmIfAsked();
            Assert.Null(Find("UIRoot/Loading(Clone)"));
            Assert.Equal(Say("http_io"), TakeInfoBox());
            Assert.True(UISystem.Instance.InLayer("LoginRegister/AccountLogin/AccountLogin"));
        }

        [Fact]
        public void TheServerListReturnsThePickedServer()
        {
            StringWriter log = WithServer();
            ToLoginScreen(log);
            Run(log, "tap UIRoot/login(Clone) OnClickAccountLogin", "tap " + Register + " OnSelectServer");
            const string list = "UIRoot/AccountLogin_ServerList(Clone)";
            // ServerElement_1 is the second entry, "S2 Dusk".
            Assert.NotNull(Find(list + "/m_objGrids/ServerElement_1"));
            Run(log, "tap " + list + "/m_objGrids/ServerElement_1", "tap " + list + " OnClickOk");
            Assert.True(UISystem.Instance.InLayer("LoginRegister/AccountLogin/AccountLogin"));
            Assert.Equal("S2 Dusk", Text(Register + "/m_labelNowServer"));
        }

        [Fact]
        public void ACaptchaIsAskedOnceTheDeviceRegisteredAndAnEmptyAnswerRefused()
        {
            StringWriter log = WithServer();
            ToLoginScreen(log);
            Run(log, "tap UIRoot/login(Clone) OnClickAccountLogin", "type " + Register + "/Captcha/m_objResponse w7x");
            FillRegister(log, "first", "secret", "secret");
            ConfirmIfAsked();
            UISystem.Instance.BacktoRoot();
            Run(log, "tap UIRoot/login(Clone) OnClickAccountLogin");
            // After one registration the device gets a captcha image on the next visit.
            Assert.NotNull(Find(Register + "/Captcha/m_pobjCaptchaTex").GetComponent<UITexture>().mainTexture);
            Assert.Contains("recaptcha/api/image", log.ToString());

            FillRegister(log, "second", "secret", "secret");
            // An empty captcha answer is refused.
            Assert.Equal(Say("passport_60022"), TakeInfoBox());
            Run(log, "type " + Register + "/Captcha/m_objResponse w7x");
            FillRegister(log, "second", "secret", "secret");
            GameObject confirm = Find("UIRoot/Agree_Cancel_MsgBox(Clone)");
            Assert.Equal(Say("passport_tishi"), confirm.transform.Find("info").GetComponent<UILabel>().text);
            confirm.SendMessage("OnSureButton");
            Engine.Settle();
            Assert.True(UISystem.Instance.InLayer("LoginRegister/SetNickUI"));
        }

        [Fact]
        public void FindPasswordAndTheAccountSettings()
        {
            StringWriter log = WithServer();
            ToLoginScreen(log);
            Run(log, "open LoginRegister/AccountLogin/AccountManager", "tap UIRoot/AccountManager(Clone) OnChangePassword");
            Assert.True(UISystem.Instance.InLayer("LoginRegister/AccountLogin/AccountLogin_ChangePassword"));
            // Backward on the top layer closes the sub screen and returns to the account manager.
            UISystem.Instance.Backward(UISystem.Instance.Top);
            Run(log, "tap UIRoot/AccountManager(Clone) OnBindingEmail");
            Assert.True(UISystem.Instance.InLayer("LoginRegister/AccountLogin/AccountLogin_BindingEmail"));
            UISystem.Instance.Backward(UISystem.Instance.Top);
            Run(log, "tap UIRoot/AccountManager(Clone) OnFindPassword");
            const string find = "UIRoot/AccountLogin_findPassword(Clone)";
            Run(log, "tap " + find + " OnClickOk");
            Assert.Equal(Say("passport_accountEmpty"), TakeInfoBox());
            Run(log, "type " + find + "/m_objAccount nobody", "tap " + find + " OnClickOk");
            Assert.Equal(Say("passport_4"), TakeInfoBox());
            Run(log, "tap " + find + " OnReturn", "tap UIRoot/AccountManager(Clone) OnReturn");
            Assert.True(UISystem.Instance.InLayer("login"));
        }

        [Fact]
        public void TheNicknameRefusesSymbolsAndRudeWords()
        {
            // With invite 0 on the login reply, the nickname screen is shown.
            StringWriter log = WithServer(state => state["user.php?do=Login"]["Data"]["invite"] = 0);
            ToLoginScreen(log);
            Run(log, "tap UIRoot/login(Clone) OnClickUDIDLogin", "type " + Nick + "/m_objName Bob#", "tap " + Nick + " OnClickStart");
            Assert.Equal(Say("敏感字"), TakeInfoBox());
            Run(log, "type " + Nick + "/m_objName admin1", "tap " + Nick + " OnClickStart");
            Assert.NotNull(TakeInfoBox());
            // Neither refused name reaches the server.
            Assert.DoesNotContain("EditNickName", log.ToString());
            Run(log, "tap " + Nick + " OnClickWoman", "type " + Nick + "/m_objName Cora", "tap " + Nick + " OnClickStart");
            Assert.Contains("user.php?do=EditNickName AuthType=1", log.ToString());
            Assert.Contains("NickName=Cora", log.ToString());
            // Picking woman sends Sex=1.
            Assert.Contains("Sex=1", log.ToString());
            Assert.True(PlayerPrefs.HasKey("loginedGame"));
        }

        [Fact]
        public void ThePartnerPlatformLogsInToTheSameResult()
        {
            StringWriter log = WithServer();
            // LOGIN_TYPE selects the partner SDK login. The finally clears it, so later tests use
            // the default login.
            Environment.SetEnvironmentVariable("LOGIN_TYPE", "Arc");
            try
            {
                ToLoginScreen(log);
                // The wait gives the SDK login time to finish.
                Run(log, "tap UIRoot/login(Clone) OnClickUDIDLogin", "wait 4");
            }
            finally
            {
                Environment.SetEnvironmentVariable("LOGIN_TYPE", null);
            }
            Assert.Contains("[ArcSDK] logged in", log.ToString());
            Assert.True(UISystem.Instance.InLayer("LoginRegister/SetNickUI"));
        }
    }
}
