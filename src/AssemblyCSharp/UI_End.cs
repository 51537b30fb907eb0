/*
 * Shows the end-of-round score panel. Two incrementing number displays show the highest and
 * current scores, and Update advances them each frame. Its buttons either return to the start
 * screen or switch to the name-entry state. A small set of fields records a queued animation, a
 * target state and a callback flag. GameRestart fills these fields, ShowWindow sets the start
 * animation, and OnFadeOutFinished performs the queued state change and resets them to idle.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class UI_End
	{
		private enum ENDANIMATION				//动画类型
		{
			END_START = 0,
			END_IDLE,
			END_END,
		};


		private Transform m_window;
		private NumberShow_Incrementing showHighestScore;
		private NumberShow_Incrementing m_ShowMyScore;

		/// <summary>
		/// Target state queued by GameRestart; GameNone means no change is pending.
		/// </summary>
		private GameState m_Target = GameState.GameNone;
		private ENDANIMATION m_AnimType = ENDANIMATION.END_IDLE;
		private bool m_RunCallBack = false;
		private Vector3 m_TargetScale = Vector3.zero;

		public UI_End(){

		}

		public void initUI(){
			m_window= UIMgr.Instance.transform.Find("Camera/ShowScore/Panel");
			showHighestScore = new NumberShow_Incrementing ();
			showHighestScore.setUIlabel (m_window.Find ("Lbl_ScoreMax").GetComponent<UILabel> ());
			m_ShowMyScore = new NumberShow_Incrementing ();
			m_ShowMyScore.setUIlabel (m_window.Find ("Lbl_Score").GetComponent<UILabel> ());
			// Hides the panel before changing state, so the end screen does not stay over the
			// start screen.
			UIEventListener.Get(m_window.Find("Button").gameObject).onClick += ReturnToMain;
			UIEventListener.Get(m_window.Find("Button_SetName").gameObject).onClick += SetName;
		}

		public void Update(){
			showHighestScore.update ();
			m_ShowMyScore.update ();
		}

		/// <summary>
		/// Queues the restart rather than doing it. It records NotReady as the target and END_END
		/// as the animation, so the state change happens in OnFadeOutFinished after the background
		/// fades out.
		/// </summary>
		public void GameRestart(GameObject btn){
			SoundMgr.Instance.PlaySound(GameDefine.SOUND_CLICK);
			m_Target = GameState.NotReady;
			m_AnimType = ENDANIMATION.END_END;
			m_RunCallBack = true;
			m_TargetScale = new Vector3(0.5f,0.5f,1f);
			BackGround.Instance.FadeOut ();
		}

		public void SetName(GameObject btn){
			SoundMgr.Instance.PlaySound(GameDefine.SOUND_CLICK);
			ShowWindow(false);
			Game.Instance.ChangeState(GameState.SetName);	
		}

		public void ReturnToMain(GameObject btn){
			SoundMgr.Instance.PlaySound (GameDefine.SOUND_CLICK);
			ShowWindow (false);
			Game.Instance.ChangeState(GameState.GameStart);
			BackGround.Instance.FadeOut ();
		}

		/// <summary>
		/// Showing the panel also marks the start animation and fades the background in. Hiding it
		/// only deactivates the panel.
		/// </summary>
		public void ShowWindow(bool show){
			m_window.gameObject.SetActive(show);
			if(show){
				m_AnimType = ENDANIMATION.END_START;
				m_RunCallBack = true;
				m_TargetScale = Vector3.one;
				BackGround.Instance.FadeIn();
			}
		}

		public void UpdateHighestScore(bool newRecord){
			// rStart is called before setNumber on each display, so both counters restart their
			// climb toward the new values each time the panel is filled.
			showHighestScore.rStart ();
			showHighestScore.setNumber (Game.Instance.HighestScore);
			m_ShowMyScore.rStart ();
			m_ShowMyScore.setNumber (Game.Instance.Score);
		}
		
		/// <summary>
		/// Only a queued END_END sequence hides the panel and applies the saved target. In every
		/// case the pending fields return to idle, so a second call changes nothing.
		/// </summary>
		private void OnFadeOutFinished(){
			if(m_AnimType==ENDANIMATION.END_END){
				ShowWindow(false);
				Game.Instance.ChangeState(m_Target);
			}
			m_Target = GameState.GameNone;
			m_AnimType = ENDANIMATION.END_IDLE;
			m_RunCallBack = false;
		}
		public void SetNew(bool b){
			m_window.Find("New").gameObject.SetActive(b);
		}
	}
}
