/*
 * Hosts a native web view over the game screen. `Awake` creates the `WebViewObject`. `Enter`
 * initializes it with the bridge scheme and this class's name, loads the URL and fits its margins
 * inside the camera viewport. `OnDestroy` hides and destroys it when the layer closes. The
 * remaining methods only log page events.
 */
using UnityEngine;
using System.Reflection;

public class WebViewBar : MonoBehaviour {



	private WebViewObject webViewObject;
	private string customScheme = "webviewbridge";
	/// <summary>
	/// Reflection yields this class's type name, passed to `Init` alongside the scheme.
	/// </summary>
	private string currentClass = MethodBase.GetCurrentMethod ().DeclaringType.ToString ();
	
	void Awake () {
		webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
	}

	public void Enter (string url){

		Camera cm = GameObject.Find ("Camera").GetComponent<Camera> ();
		// Viewport borders on each side, assuming a centered camera rect: Screen.height 1000 with
		// rect height 0.9 gives 50.
		int adjustMarginTop = (int)(Screen.height  * (1 - cm.rect.height ) / 2);
		int adjustMarginLeft = (int)(Screen.width * ( 1 - cm.rect.width ) / 2);

		Debug.Log ("dev---openUrl:=" + url);
		webViewObject.Init(webViewObject.name, customScheme, currentClass);

		webViewObject.LoadURL (url);
		// The top margin also reserves 8% of the viewport height for the bar: with the numbers
		// above, 1000 × 0.9 × 0.08 + 50 = 122.
		webViewObject.SetMargins (10 + adjustMarginLeft, (int)(Screen.height * cm.rect.height * 0.08f + adjustMarginTop), 10 + adjustMarginLeft, 10 + adjustMarginTop);
		webViewObject.SetVisibility (true);
	}

	private void OnClickClose(){
		Debug.Log ("dev--- close WebVIew");
		UISystem.Instance.Backward (gameObject);
	}
	
	void OnDestroy(){
		// The web view lives on its own GameObject, so it must be hidden and destroyed here or it
		// would outlive this layer.
		webViewObject.SetVisibility (false);
		webViewObject.Destroy ();
	
	}

		

	void DOMContentLoaded(){
		Debug.Log ("### __DOMContentLoaded__");
	}

	void WindowOnLoad(){
		Debug.Log("### __Window_OnLoad__");
	}

	void CloseWebView(){
		Debug.Log ("### __Close_Window__");
	}



}
