using LitJson;
using UnityEngine;

/// <summary>
/// Holds the advertising ID in a static field so it survives scene loads.
/// </summary>
public class SetUdid : MonoBehaviour {
    public static string IDFA;
	// Use this for initialization
	void Start () 
	{
		// Keeps this object alive across scenes so setUdid can still be called on it.
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// sets the udid.
	/// </summary>
	/// <param name='info'>
	/// Info.
	/// </param>
	public void setUdid (string info) {
		
		Debug.Log ("_+_+_+_+_+_+_+_+_+_+_+_+_+_++_+IDDA_____________________"+info);
		// Stays null until setUdid is called.
		IDFA = info;
	}
}
