using UnityEngine;

/// <summary>
/// One reward chest. Point is the threshold sent to the server when the chest is claimed.
/// </summary>
public class ActivenessEle : MonoBehaviour
{
	public GameObject _back;
	public UILabel _text;
	public int point;
	public GameObject _effect;

	public void RestEff ()
	{
		_effect.SetActive(false);
	}

	/// <summary>
	/// The point argument is unused; isGet alone picks between the claimed look and the claimable
	/// look with its effect.
	/// </summary>
	public void Init (string point, bool isGet)
	{	
		if (isGet) {
			_text.gameObject.SetActive(true);
			_effect.SetActive(false);
			_back.gameObject.SetActive(false);
			_text.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("已领取");
			_text.color = Color.gray;
		} else {
			_effect.SetActive(true);		
			_text.gameObject.SetActive(false);
			_back.gameObject.SetActive(true);
		}
		return;
	}

	public void Rest ()
	{
		_effect.SetActive(false);
		_text.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("未完成");
		_back.gameObject.SetActive(false);
		return;
	}

	/// <summary>
	/// Always hides the effect and back; the text shows claimed in gray or not finished in yellow.
	/// </summary>
	public void Rest (bool isGet)
	{
		if (isGet) {
			_text.gameObject.SetActive(true);
			_text.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("已领取");
			_text.color = Color.gray;
		} else {
			_text.gameObject.SetActive(true);
			_text.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("未完成");
			_text.color = Color.yellow;
		} 
		_effect.SetActive(false);
		_back.gameObject.SetActive(false);
		return;
	}

	/// <summary>
	/// No guard against repeated taps, so each tap sends another claim request.
	/// </summary>
	public void OnClickOver ()
	{
		WWWForm form = new WWWForm ();
		form.AddField ("point", point.ToString());
		HttpClient.Instance.Request ("task.php?do=GetDailyTaskReward", form, SetInfo);
		return;
	}

	/// <summary>
	/// Switches the chest to claimed only on success; on failure it keeps its current look.
	/// </summary>
	private void SetInfo (Response res)
	{
		if (res.Success) {
			_effect.SetActive(false);
			_back.gameObject.SetActive(false);
			_text.gameObject.SetActive(true);
			_text.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("已领取");
			_text.color = Color.gray;
			UISystem.Instance.CreateMessageBox ("CommonWindows/Alpha_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer) 
			                                                                                                      {
				Alpha_MsgBox box = layer.GetComponent<Alpha_MsgBox>();
				box.Init("已领取奖励", "dialog_sclose");
				UISystem.Instance.DestroyMessageBox(gameObject);
			});
		}

		return;
	}

}
