using UnityEngine;
using RTLService;
using System.Text.RegularExpressions;

public class VipDetailItemLabel : MonoBehaviour {
    public UILabel m_Label;
    /// <summary>
    /// Matches each run of digits in the text.
    /// </summary>
    Regex re = new Regex(@"\d{1,}");
    MatchCollection mc;
    
    public void SetText(string source)
    {
        source = RTL.GetText(source);//unity rtl
        mc = re.Matches(source);//msg to be deal with,with * \d{1,}* as a point
        string[] strArray = null;
        if (mc.Count == 1)
        {// if has only one number format,execute this
            // Splits on every character of the number, not on the number as a whole. The text is
            // then reassembled as last piece, number, first piece to fix the right-to-left display
            // order.
            strArray = source.Split((mc[0].Value).ToCharArray());//split when point to the end
            if (strArray.Length >= 2)
            {// correct this msg desplay
            	m_Label.text = strArray[strArray.Length-1] +(mc[0].Value) + strArray[0];
            }
            else
            {//normal
                m_Label.text = source;
            }
        }
        else
        {//normal
            m_Label.text = source;
        }
    }
    public void SetText2(string source)
    {
        source = RTL.GetText(source);
        m_Label.text = source;//normal msg,without number format
    }
}
