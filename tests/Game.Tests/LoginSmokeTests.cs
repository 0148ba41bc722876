using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LoginSmokeTests
    {
        [Fact]
        public void LoggedInLoadsTheUserInfo()
        {
            TestSetup.LoggedIn();
            Assert.NotNull(UserData.Instance.Info);
            Assert.Equal("Ayla", UserData.Instance.Info.NickName);
        }
    }
}
