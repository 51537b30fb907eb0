/*
 * Runs the name-entry dialog. ButtonOk requires a non-empty name, stores it with the current score
 * in DataManager, passes both to UIMgr.CheckNameFromHttp and closes toward the ranking state;
 * ButtonCancel closes toward the start state. Opening and closing are iTween scale tweens on
 * m_Temp, polled in Update until the scale matches m_TargetScale, after which OnFadeOutFinished
 * hides the dialog and changes state. initUI must run first.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	class UI_SetName
	{
		private enum  SETNAMEANIMATION
		{
			SETNAME_START,
			SETNAME_IDLE,
			SETNAME_END,
		}


		private Transform m_window;
		private UILabel m_name;
		private Transform m_Tishi;
		private GameState m_Target = GameState.GameNone;
		private SETNAMEANIMATION m_AnimType = SETNAMEANIMATION.SETNAME_IDLE;
		private bool m_RunCallBack = false; 
		private Transform  m_Temp;
		private Vector3 m_TargetScale = Vector3.zero;

		
		public UI_SetName (){
		}
		
		public void initUI()
		{
			m_window = UIMgr.Instance.transform.Find ("Camera/Page_SetName/Panel");
			// Hint shown only when OK is pressed with an empty name; ShowWindow hides it again.
			m_Tishi = UIMgr.Instance.transform.Find ("Camera/Page_SetName/Panel/tishi");
			m_Temp = UIMgr.Instance.transform.Find ("Camera/Page_SetName/Panel/Temp");
			m_Tishi.gameObject.SetActive (false);

			m_name = m_window.Find("Temp/Input/NameLabel").GetComponent<UILabel>();
			UIEventListener.Get(m_window.Find("Temp/Button_Cancel").gameObject).onClick += ButtonCancel;
			UIEventListener.Get(m_window.Find("Temp/Button_ok").gameObject).onClick += ButtonOk;
			m_Temp.localScale = new Vector3 (0.5f, 0.5f, 1.0f);
		}

		public void Update()
		{
			if(m_RunCallBack)
			{
				if(m_TargetScale == m_Temp.localScale)
				{
					OnFadeOutFinished ();
				}
			}
		}

		public void ButtonOk(GameObject btn)
		{
			SoundMgr.Instance.PlaySound (GameDefine.SOUND_CLICK);
			// Leaves the dialog open with the hint visible; nothing is stored or sent.
			if(m_name.text.Length == 0)
			{
				m_Tishi.gameObject.SetActive(true);
				return;
			}
			DataManager.Instance.myName = m_name.text;
			DataManager.Instance.myScore = Game.Instance.Score;

			// The score is sent as its decimal text, so 1200 becomes "1200".
			UIMgr.Instance.CheckNameFromHttp (DataManager.Instance.myName ,string.Empty + Game.Instance.Score);

			m_Target = GameState.GameRanking;
			
			m_AnimType = SETNAMEANIMATION.SETNAME_END;
			m_RunCallBack = true;
			
			m_TargetScale = new Vector3 (0.5f, 0.5f, 1.0f);
			iTween.ScaleTo (m_Temp.gameObject, 
			                iTween.Hash ("scale", m_TargetScale, "time", 0.4f, "easetype", iTween.EaseType.easeInBack));
		}
		
		public void ButtonCancel(GameObject btn)
		{
			SoundMgr.Instance.PlaySound (GameDefine.SOUND_CLICK);
			m_Target = GameState.GameStart;
			
			m_AnimType = SETNAMEANIMATION.SETNAME_END;
			m_RunCallBack = true;
			
			m_TargetScale = new Vector3 (0.5f, 0.5f, 1.0f);
			iTween.ScaleTo (m_Temp.gameObject, 
			                iTween.Hash ("scale", m_TargetScale, "time", 0.4f, "easetype", iTween.EaseType.easeInBack));
			BackGround.Instance.FadeOut();
		}

		public void ShowWindow(bool show)
		{
			// Clearing the label each time means a reopened dialog never shows the previous name.
			m_name.text = string.Empty;
			m_window.gameObject.SetActive (show);
			m_Tishi.gameObject.SetActive(false);
			if(show)
			{
				m_AnimType = SETNAMEANIMATION.SETNAME_START;
				m_RunCallBack = true;
				m_TargetScale = Vector3.one;
				iTween.ScaleTo (m_Temp.gameObject, 
				                iTween.Hash ("scale", m_TargetScale, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
			}
		}

		private void OnFadeOutFinished()
		{
			// Only the closing tween hides the dialog; after the opening tween just the reset
			// below runs.
			if(m_AnimType == SETNAMEANIMATION.SETNAME_END )
			{
				ShowWindow(false);
				if( m_Target != GameState.GameNone)
				{
					Debug.Log("SetName"+m_Target);
					Game.Instance.ChangeState(m_Target);
				}

			}
			// Clearing the flag stops Update from calling this again for the same tween.
			m_AnimType = SETNAMEANIMATION.SETNAME_IDLE;
			m_Target = GameState.GameNone;
			m_RunCallBack=false;
		}
	}

}
