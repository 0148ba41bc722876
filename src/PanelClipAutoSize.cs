/*
 * Keeps an NGUI panel's clip width fitted to the screen's aspect ratio, checking every half
 * second. Start stores the panel's first clip range as the base and removes this component if
 * there is no UIPanel. AutoResize works only when the screen size has changed since its last pass;
 * it then scales or widens the base width and recentres the clip by the chosen alignment.
 */
using UnityEngine;

public class PanelClipAutoSize:MonoBehaviour
{
	public enum Algin
	{
		Center=0,
		Left=1,
		Right=2,
	};
	public enum StrechType
	{
		Aspectratio=0,
		FixedBorder=1,
	};
	public Algin m_eAlgin;

	public StrechType m_eStrechType;



	UIPanel m_pobjPanel;
	Vector4 m_vec4CachedClip;
	float m_fCahsedWith;
	float m_fCashedHeight;
	void Start()
	{
		//等比逆膨胀
		m_pobjPanel=this.GetComponent<UIPanel>();
		if(m_pobjPanel==null)
		{
			Destroy(this);
			return;
		}
		m_vec4CachedClip=m_pobjPanel.clipRange;
		InvokeRepeating("AutoResize",0,0.5f);
	}

	void AutoResize()
	{
		if(m_fCahsedWith!=Screen.width||m_fCashedHeight!=Screen.height)
		{
			m_fCahsedWith=Screen.width;
			m_fCashedHeight=Screen.height;
			// Screen width scaled to a 640-high screen, using integer division before the float
			// conversion; 1024x768 gives 853, not 853.33.
			float _width=(Screen.width)*640/(Screen.height);
			float _ratio=(_width)/960.0f;
			Vector4 _cliparg=m_pobjPanel.clipRange;
			if(m_eStrechType==StrechType.Aspectratio)
			{
				_cliparg.z=m_vec4CachedClip.z*_ratio;
			}
			else if(m_eStrechType==StrechType.FixedBorder)
			{
				// Adds the extra width beyond 960 to the base clip width instead of scaling it.
				_cliparg.z=_width+m_vec4CachedClip.z-960;
			}
			if(m_eAlgin==Algin.Left)
				_cliparg.x=_cliparg.z/2;
			else if(m_eAlgin==Algin.Right)
				_cliparg.x=-_cliparg.z/2;
			else
				_cliparg.x=0;
			m_pobjPanel.clipRange=_cliparg;

		}
	}

}
