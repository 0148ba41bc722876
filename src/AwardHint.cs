/*
 * Opens the award screen when clicked and then places the label_Count object beside label_hints.
 * After waiting one fixed-update step, it finds both labels by name, keeps them for later clicks,
 * and sets label_Count's x from the static _weight plus label_hints' x. When the language is "JP",
 * x is instead fixed at 664.
 */
using UnityEngine;
using System.Collections;

public class AwardHint: MonoBehaviour
{
    GameObject label_Count;
    GameObject label_hints;

    public static float _weight;

    void OnClick()
    {
        UISystem.Instance.CreateLayer("MainInterface/Award/AwardInterface");
        StartCoroutine(UpdatePos());
    }
    IEnumerator UpdatePos()
    {
        // The wait gives the layer created in OnClick a step to exist, so that GameObject.Find can
        // locate its labels.
        yield return new WaitForFixedUpdate();
        if (label_hints == null)
        {
            label_hints = GameObject.Find("label_hints");
        }
          
        if (label_Count == null)
        {
            label_Count = GameObject.Find("label_Count");
        }


        if (label_hints != null)
        {
            StringIDLabel stringIDlabel = label_hints.GetComponent<StringIDLabel>();
            float posX = label_hints.transform.localPosition.x;

            UILabel uiLabel = label_Count.GetComponent<UILabel>();
            float posXh = label_Count.transform.localPosition.x;

            float textLength = stringIDlabel.text.Length * stringIDlabel.FontSize.x;
            float weight = 0;
            // y and z stay as they are. For example, _weight 100 with label_hints at x 20 puts
            // label_Count at x 120.
            label_Count.transform.localPosition = new Vector3(_weight / 31f * 31f + posX, label_Count.transform.localPosition.y, label_Count.transform.localPosition.z);
            if (GameClient.Instance.m_strLanguage == "JP")
            {
                label_Count.transform.localPosition = new Vector3(664f, label_Count.transform.localPosition.y, label_Count.transform.localPosition.z);
            }
        }
    }
}
