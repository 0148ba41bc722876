// The JSON rules the game's scripts rest on, checked against the LitJson replacement in stubs/LitJson.

using LitJson;
using Xunit;

namespace Game.Tests
{
    public class JsonRulesTests
    {
        [Fact]
        public void MissingKeyIsNullAndFalse()
        {
            JsonData data = JsonMapper.ToObject("{\"Regtime\":\"1403000000\",\"Zero\":\"0\",\"invite\":1}");
            Assert.True(data["Nothing"] == null);
            Assert.False(data["Nothing"]);
            Assert.True(data["Regtime"]);
            Assert.False(data["Zero"]);
            Assert.True((bool)data["invite"]);
            Assert.Null(JsonMapper.ToObject(""));
        }

        [Fact]
        public void ScalarToStringGivesItsOwnText()
        {
            JsonData data = JsonMapper.ToObject("{\"s\":\"MAX\",\"i\":7,\"l\":12345678901,\"d\":1.5,\"b\":true}");
            Assert.Equal("MAX", data["s"].ToString());
            Assert.Equal("7", data["i"].ToString());
            Assert.Equal("12345678901", data["l"].ToString());
            Assert.Equal("1.5", data["d"].ToString());
            Assert.Equal("true", data["b"].ToString());
        }

        [Fact]
        public void Conversions()
        {
            JsonData data = new JsonData(JsonType.Object);
            data["FinishedStage"] = 1;
            data["NextExp"] = "MAX";
            data["Rewarded"] = "40";
            Assert.Equal(1, (int)data["FinishedStage"]);
            Assert.Equal("MAX", (string)data["NextExp"]);
            Assert.Equal(40, (int)data["Rewarded"]);
            Assert.True(data["FinishedStage"]);
            Assert.Null((string)data["Nothing"]);
        }

        [Fact]
        public void ScalarsAreEqualByValue()
        {
            JsonData data = JsonMapper.ToObject("{\"returnCode\":\"0\",\"n\":0}");
            Assert.True(data["returnCode"].Equals(new JsonData("0")));
            Assert.True(data["returnCode"].Equals("0"));
            Assert.False(data["returnCode"].Equals("90204"));
            Assert.False(data["n"].Equals("0"));
            Assert.True(data["n"].Equals(0));
            Assert.Equal(new JsonData("0").GetHashCode(), data["returnCode"].GetHashCode());
        }

        [Fact]
        public void ParsedObjectKeysInOrder()
        {
            JsonData data = JsonMapper.ToObject("{\"b\":1,\"a\":[1,2,3],\"c\":{}}");
            Assert.True(data.Contains("a"));
            Assert.False(data.Contains("z"));
            Assert.Equal(new[] { "b", "a", "c" }, data.Keys);
            Assert.Equal(3, data.Count);
            Assert.True(data["a"].IsArray);
            Assert.Equal(3, data["a"].Count);
            Assert.Equal(0, data["c"].Count);
        }

        [Fact]
        public void ToJsonRoundTrip()
        {
            string json = "{\"name\":\"名字\",\"n\":-5,\"x\":2.5,\"ok\":false,\"none\":null,\"list\":[{\"k\":\"v\\\"\"}]}";
            Assert.Equal(json, JsonMapper.ToObject(json).ToJson());
        }

        [Fact]
        public void Md5IsLowercaseHex()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", JsonData.GetMd5("abc"));
        }
    }
}
