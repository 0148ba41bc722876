/*
 * Runs the logo scene. Start reports the install once per device, sets the version label one
 * second later and hides the otherSplash object. OnFadeIn starts the text tween and enables the
 * background collider, and a tap on the background then loads the "login" scene.
 */
using UnityEngine;
using Ifree;
using LitJson;

public class LogoScene: MonoBehaviour
{
    public TweenColor m_pobjText;
    public UITexture m_pobjBackground;
    GameObject startLogo;
    public UILabel m_pobjVersion;

    public GameObject otherlogo;
    static GameObject PwloginPanel;
    public static GameObject pwlogin;

    static GameObject ARC;
    static GameObject IDFA;
	
	public static bool islaunch=false;
    
    GameObject otherSplash;
    
    void Start()
    {
		 Debug.Log("GameClient.Instance.m_strGameVersion==="+GameClient.Instance.m_strGameVersion);
		
		GameClient.IniMuheAD();
        Common.EE = JsonData.GetMd5(((int)m_pobjBackground.transform.localScale.y).ToString()).Substring(20);
        MixpanelControlInterface.Instance.SendEvent("101_Frame_GameLogo");
        FlurryControlInterface.flurryTrackEvent("101_Frame_GameLogo");
        otherlogo.SetActive(true);

        // The "InstallGame" key is written before the install events are sent, so those events
        // fire only on the first launch.
        if (!PlayerPrefs.HasKey("InstallGame"))
        {
            PlayerPrefs.SetString("InstallGame", "true");
            PlayerPrefs.Save();
            Adjust.trackEvent("Installed");
            muhe_adv_lib.AdvertServiceWrapper.reportEvent("Install", string.Empty);
        }
        // The version text is set one second after Start rather than at once.
        Invoke("setVersion", 1f);
        otherSplash = GameObject.Find("otherSplash");
        otherSplash.gameObject.SetActive(false);
    }

    void setOtherLogo()
    {
        otherSplash.gameObject.SetActive(false);
    }

    void setVersion()
    {
        m_pobjVersion.text = "Version client: " + GameClient.Instance.m_strGameVersion;
    }

    void destorylogo()
    {
        Destroy(startLogo);
    }

    void OnFadeIn()
    {
        m_pobjText.Play(true);
        // The background accepts taps only after the fade-in. OnClick disables the collider again,
        // so a second tap cannot load the scene twice.
        m_pobjBackground.collider.enabled = true;
    }

    void OnClick()
    {
        MixpanelControlInterface.Instance.SendEvent("102_Button_TapScreen");
        FlurryControlInterface.flurryTrackEvent("102_Button_TapScreen");

        m_pobjBackground.collider.enabled = false;
        GameClient.Instance.LoadScene("login");
        MATPlugins.MATtrackAction("Open", 0);
    }
}
