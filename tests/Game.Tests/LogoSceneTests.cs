using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    public class LogoSceneTests
    {
        [Fact]
        public void TapAfterFadeInLoadsLoginAndInstallIsReportedOnce()
        {
            StringWriter log = Fresh();
            GameHost.Start();
            // The first tap comes before the one-second fade-in has ended, so it loads no level.
            GameHost.Execute("tap logo", log);
            Assert.Equal("", Application.loadedLevelName);

            GameHost.Execute("wait 1", log);
            Assert.Contains("m_pobjVersion \"Version client: " + GameClient.Instance.m_strGameVersion + "\"", GameHost.Show());
            GameHost.Execute("tap logo", log);
            Assert.Equal("login", Application.loadedLevelName);
            Assert.Contains("102_Button_TapScreen", log.ToString());

            // A second start must not report the install again: the log still holds a single
            // "Installed".
            GameHost.Start();
            Assert.Single(Regex.Matches(log.ToString(), "Installed"));
        }
    }
}
