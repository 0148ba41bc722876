/*
 * Navigation panel for the soft-blog tab. Each handler closes this layer with Backward and opens
 * the matching sibling layer. Its own tab and pop-up handlers do nothing.
 */
using UnityEngine;

public class SoftBlogInterface : MonoBehaviour {
	public GameObject m_objSoftBlogMsgBoxPrefab;
	public UISprite m_objbackground_button_SoftBlog;
	
	// Use this for initialization
	void Start () {
		// Sets the tab button's sprite when the panel starts, marking this tab's button.
		m_objbackground_button_SoftBlog.spriteName = "lanse";
	}
	
	
	private void OnClickSignAward() {
		UISystem.Instance.Backward (gameObject);
		UISystem.Instance.CreateLayer ("Activity/SignAwardInterfaceEx");
	}

	private void OnClickActivity() {
		UISystem.Instance.Backward (gameObject);
		UISystem.Instance.CreateLayer ("Activity/ActivityInterfaceEx", (GameObject layer) => {
			layer.GetComponent<ActivityInterface>().Enter(0);
		});
	}

	private void OnClickBuy() {
		UISystem.Instance.Backward (gameObject);
		// Set before the recharge layer is created so that layer can read it.
		UserData.Instance.ShowMenuVip = 2;
		UISystem.Instance.CreateLayer("Store/NewRecharge");
	}

	private void OnClickClose() {
		UISystem.Instance.Backward (gameObject);
	}

	private void OnClickSoftBlog() {

	}

	private void OnClickPopSoftBlog() {

	}
}
