using UnityEngine;

/// <summary>
/// Target is not used by any of the code in this class.
/// </summary>
public class BoxColliderAutoSize : MonoBehaviour {
    public UIWidget Target;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    void ReSize()
    {

    }
}
