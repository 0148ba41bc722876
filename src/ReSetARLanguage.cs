/*
 * Holds a string id and a force-reversal flag; Start, run in edit mode too, is empty.
 */
using UnityEngine;
using RTLService;


[AddComponentMenu("NGUI/Ext/ReSetARLanguage")]
[ExecuteInEditMode]
public class ReSetARLanguage : MonoBehaviour
{

    private StringIDLabel _templab;

    public string _stringid;

    public bool _forcereversal;//是否强制逆转

    void Start()
    {
	}
  
}
