using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Daily-activity panel: builds one row per task from the server reply and drives the four reward
/// chests at 40, 60, 80 and 100 points.
/// </summary>
public class Activeness: MonoBehaviour
{
	public GameObject _wood;
	public GameObject _silver;
	public GameObject _gold;
	public GameObject _top;
	public GameObject _list;
	public GameObject _listItem;
	public UISprite _backgroud;
	public GameObject m_NumTram;

	/// <summary>
	/// Not read or written anywhere in this class.
	/// </summary>
	static bool _isFirst = false;

	private Dictionary<string, GameObject> _items = new Dictionary<string, GameObject>();
	/// <summary>
	/// Set to true for each threshold the server lists as already claimed; cleared before each
	/// reply's list is read.
	/// </summary>
	private bool _reward1 = false;
	private bool _reward2 = false;
	private bool _reward3 = false;
	private bool _reward4 = false;
	private string _strNum;
	private string[] _cardID;

	void RestEff ()
	{
		_wood.GetComponent<ActivenessEle> ().RestEff ();
		_silver.GetComponent<ActivenessEle> ().RestEff ();
		_gold.GetComponent<ActivenessEle> ().RestEff ();
		_top.GetComponent<ActivenessEle> ().RestEff ();
		return;
	}

	/// <summary>
	/// Clears previous task rows and chest effects, then asks the server for fresh data; the rows
	/// are rebuilt in SetInfo when the reply arrives.
	/// </summary>
	public void Init ()
	{
		GameObject item;
		// Items are only destroyed here, not removed; the dictionary is emptied after the loop so
		// the key enumeration is not modified while iterating.
		foreach (var key in _items.Keys) {
			if (_items.TryGetValue (key, out item)) {
				Destroy (item);
			}
		}
		// Must be emptied so SetInfo sees a count of zero and rebuilds the task rows.
		_items.Clear ();

		// English text needs the point counter shifted to a fixed position; other languages keep
		// the prefab position.
		if( Singleton<LanguageSystem>.Instance.CurrentLanguage.ToLower() == "en" )
		{
			m_NumTram.transform.localPosition = new Vector3(6,258,m_NumTram.transform.localPosition.z);
		}

		// Hides every chest effect before the reply arrives, so chests below the current points
		// show no highlight.
		RestEff ();
		HttpClient.Instance.Request ("task.php?do=GetDailyTaskInfo", null, SetInfo);
		return;
	}

	/// <summary>
	/// On failure nothing on the panel changes; the previous state stays as it was.
	/// </summary>
	private void SetInfo (Response res)
	{
		if (res.Success) {
			// Kept for the 100-point chest dialog, which formats this number into its text.
			_strNum = res.Data ["Reward"] ["Num"].ToString ();
			_cardID = new string[res.Data ["Reward"] ["CardChipIds"].Count];
			for (int i = 0; i < res.Data ["Reward"] ["CardChipIds"].Count; ++i) {
				_cardID[i] = res.Data ["Reward"] ["CardChipIds"] [i].ToString ();
			}

			// Rewarded holds the claimed thresholds; values other than 40, 60, 80 or 100 are
			// ignored.
			if (res.Data ["Rewarded"].Count == 0) {
				Reset (false, false, false, false);
				UpdateNumber (res.Data ["Point"].ToString (), false, false, false, false);
			} else {
				_reward1 = _reward2 = _reward3 = _reward4 = false;
				for (int i = 0; i < res.Data ["Rewarded"].Count; ++ i) {
					if ((int) res.Data["Rewarded"][i] == 40) {
						_reward1 = true;
					}
					if ((int) res.Data["Rewarded"][i] == 60) {
						_reward2 = true;
					}
					if ((int) res.Data["Rewarded"][i] == 80) {
						_reward3 = true;
					}
					if ((int) res.Data["Rewarded"][i] == 100) {
						_reward4 = true;
					}
				}
				// Reset marks every chest as claimed or not finished first; UpdateNumber then
				// re-enables only the chests the point total reaches.
				Reset (_reward1, _reward2, _reward3, _reward4);
				UpdateNumber (res.Data ["Point"].ToString (), _reward1, _reward2, _reward3, _reward4);
			}

			// Rows are built only when none exist; with rows already present the reply's task list
			// is not applied to them.
			if (_items.Count == 0) {
				foreach (var key in res.Data ["ActionRecord"].Keys) {
					GameObject item = Instantiate (_listItem) as GameObject;
					item.name = key;
					item.transform.parent = _list.gameObject.transform;
					item.transform.localScale = Vector3.one;
					item.transform.localPosition = new Vector3 (0, 0, 0);
					
					// name
					item.transform.FindChild ("name").GetComponent<UILabel>().text = res.Data ["ActionRecord"] [key] ["Desc"].ToString();

					// num
					if (int.Parse (res.Data ["ActionRecord"] [key] ["Times"].ToString ()) >= int.Parse (res.Data ["ActionRecord"] [key] ["MaxTimes"].ToString ())) {
						item.transform.FindChild ("number").GetComponent<UILabel>().text = res.Data ["ActionRecord"] [key] ["MaxTimes"].ToString () + "/" + res.Data ["ActionRecord"] [key] ["MaxTimes"].ToString ();
					} else {
						item.transform.FindChild ("number").GetComponent<UILabel>().text = res.Data ["ActionRecord"] [key] ["Times"].ToString () + "/" + res.Data ["ActionRecord"] [key] ["MaxTimes"].ToString ();
					}

					// check flag sprite
					if (res.Data ["ActionRecord"] [key] ["Done"].ToString () == "1") {
						item.transform.FindChild ("backgroud").GetComponent<UISprite> ().spriteName = "Ok";		
					} else {
						item.transform.FindChild ("backgroud").GetComponent<UISprite> ().spriteName = "No";				
					}

					// point
					item.transform.FindChild ("point").GetComponent<UILabel>().text = res.Data ["ActionRecord"] [key] ["Point"].ToString();

					_items.Add (key, item);
				}

				// The grid must be repositioned after all rows are added, otherwise they stay
				// stacked at the origin.
				_list.GetComponent<UIGrid>().Reposition ();
			} else {

			}
		}

		return;
	}

	/// <summary>
	/// Shows the point total with one digit sprite per character and sets up the chests at or below
	/// that total. Expects point to be a decimal integer string; int.Parse throws otherwise.
	/// </summary>
	private void UpdateNumber (string point, bool get1, bool get2, bool get3, bool get4)
	{
		// number
		if (int.Parse(point) < 10) {
			transform.FindChild("Number/1").GetComponent<UISprite> ().spriteName = point;
			transform.FindChild("Number/2").gameObject.SetActive (false);
			transform.FindChild("Number/3").gameObject.SetActive (false);
		}

		// Two digits, for example "65": sprite "6" then sprite "5"; at 65 the wood and silver
		// chests are set up.
		if (int.Parse(point) >= 10 &&
			int.Parse(point) < 100) {
			string strA = point.Substring(0, 1);
			transform.FindChild("Number/1").GetComponent<UISprite> ().spriteName = strA;

			string strB = point.Substring(1, 1);
			transform.FindChild("Number/2").gameObject.SetActive (true);
			transform.FindChild("Number/2").GetComponent<UISprite> ().spriteName = strB;

			transform.FindChild("Number/3").gameObject.SetActive (false);

			if (int.Parse(point) >= 40 &&
			    int.Parse(point) < 60) {
				_wood.GetComponent<ActivenessEle> ().Init (point, get1);
			} 
			if (int.Parse(point) >= 60 &&
			         int.Parse(point) < 80) {
				_wood.GetComponent<ActivenessEle> ().Init (point, get1);
				_silver.GetComponent<ActivenessEle> ().Init (point, get2);
			}
			if (int.Parse(point) >= 80 &&
			         int.Parse(point) <100) {
				_wood.GetComponent<ActivenessEle> ().Init (point, get1);
				_silver.GetComponent<ActivenessEle> ().Init (point, get2);
				_gold.GetComponent<ActivenessEle> ().Init (point, get3);
			}
			// This test sits inside the under-100 branch, so it never matches.
			if (int.Parse(point) >= 100) {
				_wood.GetComponent<ActivenessEle> ().Init (point, get1);
				_silver.GetComponent<ActivenessEle> ().Init (point, get2);
				_gold.GetComponent<ActivenessEle> ().Init (point, get3);
				_top.GetComponent<ActivenessEle> ().Init (point, get4);
			}
		}

		// Only exactly "100" shows three digits and sets up all four chests; a higher total such
		// as "120" falls through every branch, leaving the digits and chests from the previous
		// state.
		if (point == "100") {
			transform.FindChild("Number/1").GetComponent<UISprite> ().spriteName = "1";
			transform.FindChild("Number/2").gameObject.SetActive (true);
			transform.FindChild("Number/2").GetComponent<UISprite> ().spriteName = "0";
			transform.FindChild("Number/3").gameObject.SetActive (true);
			transform.FindChild("Number/3").GetComponent<UISprite> ().spriteName = "0";
			_wood.GetComponent<ActivenessEle> ().Init (point, get1);
			_silver.GetComponent<ActivenessEle> ().Init (point, get2);
			_gold.GetComponent<ActivenessEle> ().Init (point, get3);
			_top.GetComponent<ActivenessEle> ().Init (point, get4);
		}

		return;
	}

	private void Reset (bool get1, bool get2, bool get3, bool get4)
	{
		_wood.GetComponent<ActivenessEle> ().Rest (get1);
		_silver.GetComponent<ActivenessEle> ().Rest (get2);
		_gold.GetComponent<ActivenessEle> ().Rest (get3);
		_top.GetComponent<ActivenessEle> ().Rest (get4);
		return;
	}

	/// <summary>
	/// Tells the UI so the activity button's effect can be refreshed before the panel hides.
	/// </summary>
	void OnClose()
	{
		UISystem.Instance.BroadcastMessage ("UpdateActivenessButtonEffEx");
		gameObject.SetActive (false);
		return;
	}

	void OnWood()
	{
		UISystem.Instance.CreateMessageBox ("CommonWindows/Alpha_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer) 
		                                                                                                      {
			Alpha_MsgBox box = layer.GetComponent<Alpha_MsgBox>();
			box.Init("Activeness_40", "dialog_sclose");
			UISystem.Instance.DestroyMessageBox(gameObject);	
		});
		return;
	}

	void OnSilver()
	{
		UISystem.Instance.CreateMessageBox ("CommonWindows/Alpha_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer) 
		                                                                                                      {
			Alpha_MsgBox box = layer.GetComponent<Alpha_MsgBox>();
			box.Init("Activeness_60", "dialog_sclose");
			UISystem.Instance.DestroyMessageBox(gameObject);	
		});
		return;
	}

	void OnGold()
	{
		UISystem.Instance.CreateMessageBox ("CommonWindows/Alpha_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer) 
		                                                                                                      {
			Alpha_MsgBox box = layer.GetComponent<Alpha_MsgBox>();
			box.Init("Activeness_80", "dialog_sclose");
			UISystem.Instance.DestroyMessageBox(gameObject);	
		});
		return;
	}

	/// <summary>
	/// The top chest dialog also lists the card chip ids and the reward number stored by SetInfo.
	/// </summary>
	void OnTop()
	{
		UISystem.Instance.CreateMessageBox ("CommonWindows/Alpha_MsgBoxEx", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer) 
		                                                                                                      {
			Alpha_MsgBoxEx box = layer.GetComponent<Alpha_MsgBoxEx>();
			string[] strArgs = new string[1];
			strArgs[0] = _strNum;
			box.Init("Activeness_100", "dialog_sclose", _cardID);
			box.setFormatInfo(strArgs);
			UISystem.Instance.DestroyMessageBox(gameObject);	
		});
		return;
	}
}
