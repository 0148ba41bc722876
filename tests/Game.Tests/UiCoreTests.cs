using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UiCoreTests
    {
        static GameObject Box(string name)
        {
            return GameObject.Find("UIRoot/" + name + "(Clone)");
        }

        [Fact]
        public void InfoBoxShowsTheTextOfItsIdsAndCallsBackOnTap()
        {
            TestSetup.Fresh();
            int answer = -1;
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", layer =>
            {
                Alpha_MsgBox box = layer.GetComponent<Alpha_MsgBox>();
                box.Init("InputInfoNum", "dialog_sclose");
                box.setFormatInfo(new string[] { "dialog_sclose" });
                box.SetCallback(ret => answer = ret);
            });
            GameObject shown = Box("Alpha_MsgBox");
            Assert.Equal(LanguageSystem.Instance.IDTable.GetUIString("dialog_sclose"), shown.transform.Find("hints").GetComponent<UILabel>().text);
            Assert.DoesNotContain("$0", shown.transform.Find("info").GetComponent<UILabel>().text);

            shown.SendMessage("OnClick");
            Engine.Step(0.02f);
            Assert.Equal(1, answer);
            Assert.Null(Box("Alpha_MsgBox"));
        }

        [Fact]
        public void ConfirmBoxRefusesAWrongTypedNumber()
        {
            TestSetup.Fresh();
            int answer = -1;
            UISystem.Instance.CreateMessageBox("CommonWindows/Input_Agree_Cancel_MsgBox", layer =>
            {
                Agree_Cancel_MsgBox box = layer.GetComponent<Agree_Cancel_MsgBox>();
                box.Init();
                box.SetCallback(ret => answer = ret);
            });
            GameObject shown = Box("Input_Agree_Cancel_MsgBox");
            string asked = shown.transform.Find("info").GetComponent<UILabel>().text;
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
            TestSetup.Fresh();
            Assert.Equal("a 2 b 1", Common.FillString("a $1 b $0", "1", "2"));
            Assert.Equal("no_such_string_id", LanguageSystem.Instance.IDTable.GetUIString("no_such_string_id"));
            StringIDLabel label = new GameObject("label").AddComponent<StringIDLabel>();
            label.stringID = "no_such_string_id";
            Assert.Equal("no_such_string_id", label.text);
        }
    }
}
