/*
 * Gift code screen: a button handler reads the code from the input and sends it to the server if
 * it is exactly ten characters, or else shows an error box. The reply handler clears the input and
 * shows a success box when the server accepts the code.
 */
using UnityEngine;

public class MenuGiftCard : MonoBehaviour 
{
    public UIInput Input1;
    public GameObject title;
    private string keyboardText = string.Empty;

    void Start()
    {
        
    }
    void Update()
    {
        
    }
    //UI调用接口
    void OnSendTOSever()
    {
        string code = Input1.text;
        Debug.Log("game gift info +:" + Input1.text + "length:" + code.Length);
        // Only a code of exactly ten characters reaches the server; any other length gets the
        // Wrong_GiftCode box.
        if (code != null && code.Length == 10)
        {
            string giftcodemessage = Input1.text;
            WWWForm form = new WWWForm();
            form.AddField("code", giftcodemessage);
            HttpClient.Instance.Request("activity.php?do=GiftCodeReward", form, GiftcodeBack);
        }
        else
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", (GameObject layer) =>
            {
                Alpha_MsgBox msgbox = layer.GetComponent<Alpha_MsgBox>();
                msgbox.Init("Wrong_GiftCode", "dialog_sclose");
            });
        }

    }

    //接收回调
    void GiftcodeBack(Response res)
    {
        // The input is cleared on every reply; a failed reply shows nothing here.
        Input1.text = string.Empty;
        if (res.Success)
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", (GameObject layer) =>
            {
                Alpha_MsgBox msgbox = layer.GetComponent<Alpha_MsgBox>();
                msgbox.Init("getgamegift", "dialog_sclose");
            });

        }
        else
        {
        }
    }

    void OnClickBack()
    {
        UISystem.Instance.Backward(this.gameObject);

    }
}
