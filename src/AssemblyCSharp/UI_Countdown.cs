/*
 * Runs a four-second countdown overlay before play. Start records the start time and shows the
 * panel. Each Update recomputes the seconds left and calls NextTime only when the whole-second
 * value changes. NextTime shows 3, 2, 1 with a sound and a grow tween, then at zero hides the
 * panel and puts the game into play. From NextReady it does this through a state change; otherwise
 * it sets the state directly, resets fruits if asked, and restarts the interval timer.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	class UI_Countdown
	{
		private Transform m_window;
		private Transform m_Time;
		private UILabel showLabel;

		private float m_countDown;
		private float m_gameStartTiming;
		private float time= 4f;

		Vector3 OldLocalScale;

		int countTime;


		public UI_Countdown(){


		}

		public void initUI(){
			m_window= UIMgr.Instance.transform.Find("Camera/Countdown/Panel");
			m_Time=m_window.Find("Time");
			showLabel=m_window.Find("Time").GetComponent<UILabel>();
			// Saved so each new digit starts its tween from the panel's own scale rather than from
			// a half-finished one.
			OldLocalScale=m_Time.localScale;
			countTime=4;

		}

		public void Start(){

			//最后一击连击数清0
			DataManager.Instance.Carom = 0;
			m_gameStartTiming = Time.time;
			ShowWindow(true);

		}

		public void Update(){
			// Truncation picks the digit. Example: 1.2 seconds after Start this value is 2.8, cast
			// to 2, so on that frame the label changes from 3 to 2.
			m_countDown = time - (Time.time - m_gameStartTiming);

			if(countTime!=(int)m_countDown){
				countTime=(int)m_countDown;
				NextTime();
			}

		}

		private void NextTime(){
			if(countTime>0){


				// The extra ready sound plays together with the tick on the last digit only.
				if(countTime==1){
					SoundMgr.Instance.PlaySound(GameDefine.SOUND_Ready);
				}
				SoundMgr.Instance.PlaySound(GameDefine.SOUND_321);
				showLabel.text=countTime+"";
				m_Time.localScale=OldLocalScale;
				iTween.ScaleFrom(m_Time.gameObject,new Vector3(0.1f,0.1f,1f),0.9f);
			}
			else if(Game.Instance.GameNowState==GameState.NotReady){
				ShowWindow(false);
				DataManager.Instance.Reset=false;
				Game.Instance.ChangeState(GameState.Gameing);
			}
			else{
				ShowWindow(false);
				//开启游戏
				Game.Instance.GameNowState = GameState.Gameing;
				if(DataManager.Instance.Reset){
					FruitMgr.Instance.ResetAllFruits();
					DataManager.Instance.Reset=false;
				}
				DataManager.Instance.Interval=Time.time;
				if(Game.Instance.m_onLastFive){
					SoundMgr.Instance.SetLastFiveSound(true);
				}
				
			}
		}
		public void ShowWindow(bool show){
			if(show && Game.Instance.GameNowState==GameState.NotReady){
				FruitMgr.Instance.DestroyAllFruits();
			}
			m_window.gameObject.SetActive(show);
		}
	}
}
