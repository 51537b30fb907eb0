/*
 * Fades the widget and panel components on this GameObject between fully transparent and fully
 * opaque, and exposes the last instance to run Awake through Instance. FadeIn and FadeOut snap
 * alpha to the start of the fade and set the state. Each Update writes the current alpha first,
 * then steps it by 1/30, so a fade lasts about 30 frames, not 30 seconds, and then stops in the
 * idle state.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class BackGround : MonoBehaviour
	{
		private const float m_MinAlpha = 0f;
		private const float m_MaxAlpha = 1f;
		private const float m_AllTime = 30f;
		private float alpha = m_MinAlpha;
		private float m_Delta = 0f;
		private FADESTATE m_FadeState;
	
		public static BackGround Instance
		{
			get{return m_instance;}
		}
		
		private UIWidget mWidget = null;
		private UIPanel mPanel = null;
		private void Awake()
		{
			m_instance = this;
			mWidget = this.GetComponent<UIWidget>();
			mPanel = this.GetComponent<UIPanel>();
			m_Delta = 1f/m_AllTime;
			// Shows the starting alpha of 0 at once, before the first frame is drawn.
			Update();
		}
		
		private void Update()
		{	
			if(mWidget!=null)
			{
				mWidget.alpha = alpha;
			}
			if(mPanel != null)
			{
				mPanel.alpha = alpha;
			}
			switch(m_FadeState)
			{
			case FADESTATE.FADEIN:
				alpha = alpha + m_Delta;
		
				if(alpha>=m_MaxAlpha)
				{
					alpha = m_MaxAlpha;
					m_FadeState = FADESTATE.FADEIDLE;
				}
				break;
			case FADESTATE.FADEOUT:
				alpha = alpha - m_Delta;
		
				if(alpha<=m_MinAlpha)
				{
					alpha = m_MinAlpha;
					m_FadeState = FADESTATE.FADEIDLE;
				}
				break;
			case FADESTATE.FADEIDLE:
				//do nothing;
				break;
			}
		}
	
		public void FadeIn()
		{
			alpha = m_MinAlpha;
			m_FadeState = FADESTATE.FADEIN;
		}
		public void FadeOut()
		{
			alpha = m_MaxAlpha;
			m_FadeState = FADESTATE.FADEOUT;
		}
	private enum FADESTATE
	{
		FADEIDLE,
		FADEOUT,
		FADEIN
	};
	
	private static BackGround m_instance;
	}
}
