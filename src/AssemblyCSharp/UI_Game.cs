/*
 * Drives the in-round HUD and pause menu. Update refreshes the time bar, eases the fever bar
 * toward the game's fever energy, and advances the score counter. The pause, tool and menu buttons
 * first check that the game is in the playing state. Restart spends one life, taking purchased
 * lives before timed ones, resets tools, then sends user data and clears session data. Returning
 * to the lobby sends and clears the same way without spending a life.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class UI_Game{

		private Transform m_upper;
		private Transform m_bottom;

		private UISprite m_spFeverBar;
		private UISprite m_spTimeBar;
		private UILabel m_lblTime;
		public NumberShow_Incrementing showscore;
		private Transform m_PausePage;

		public UI_Game(){
			
		}

		public void initUI(){
			m_upper= UIMgr.Instance.transform.Find("Camera/Upper/Panel");
			m_bottom =  UIMgr.Instance.transform.Find("Camera/Bottom/Panel");
			m_PausePage = UIMgr.Instance.transform.Find("Camera/PauseScene/Panel");

			m_spFeverBar = m_upper.Find("Sp_FeverBar").GetComponent<UISprite>();
			showscore = new NumberShow_Incrementing ();
			showscore.setUIlabel (m_upper.Find ("Lbl_Score").GetComponent<UILabel> ());
			m_spTimeBar = m_bottom.Find("Sp_TimeBar").GetComponent<UISprite>();
			m_lblTime = m_bottom.Find("Lbl_TimeCount").GetComponent<UILabel>();        

			UIEventListener.Get(m_bottom.Find("Button").gameObject).onClick += GamePause;
			UIEventListener.Get(m_PausePage.Find("B_GoOn").gameObject).onClick += GameContinue;
			UIEventListener.Get(m_PausePage.Find("B_back").gameObject).onClick += OnGoCenterCallBack;
			UIEventListener.Get(m_PausePage.Find("B_RStart").gameObject).onClick += OnRestartCallBack;

			UIEventListener.Get(m_upper.Find("Button").gameObject).onClick += OnToolCallBack;

		}

	
		/// <summary>
		/// Restarts the combo label from y = -70 and tweens it up to y = -51.4 over one second,
		/// showing the current combo count from DataManager.
		/// </summary>
		public void PlayCombo(bool b){
			if(b){
				m_upper.Find("Combo").localPosition = new Vector3(-34.8f, -70f, 0f);
				m_upper.Find("Combo/ComboNum").GetComponent<UILabel>().text = "" + DataManager.Instance.Carom;
				m_upper.Find("Combo").gameObject.SetActive(true);
				TweenPosition.Begin(m_upper.Find("Combo").gameObject, 1f, new Vector3(-34.8f, -51.4f, 0f));
			}else{
				m_upper.Find("Combo").gameObject.SetActive(false);
			}
		}

		public void SetRed(bool b){
			m_bottom.Find ("red").gameObject.SetActive (b);
		}
		//道具
		private void OnToolCallBack(GameObject btn)
		{
			//如果界面里有显示分数，即开启进阶后，弹出道具界面，隐藏分数
			Game.Instance.HideScore();
			if(Game.Instance.GameNowState!=GameState.Gameing){
				return;
			}

			Game.Instance.ChangeState(GameState.BuyTool);
			//设置暂停状态 并打开暂停页面
			Game.Instance.setPauseTime();
			SoundMgr.Instance.SetLastFiveSound(false);

		}

		public void Update(){
			UpdateTimeBar();
			UpdateFeverBar();
			showscore.update ();
		}
		
		private void UpdateTimeBar(){
			m_lblTime.text=((int)Game.Instance.CountDown).ToString();
			// Fill is the time left as a fraction of the limit. Example: 15 seconds left of a
			// 60-second limit gives 0.25.
			m_spTimeBar.fillAmount = Game.Instance.CountDown/GlobalVars.TIME_LIMIT;
		}
		
		private void UpdateFeverBar(){
			// Rises by only 0.01 per frame but drops at once. Example: going from 0.2 to 0.5 takes
			// 30 frames, while any fall is immediate.
			if(m_spFeverBar.fillAmount<Game.Instance.FeverEnergy){
				m_spFeverBar.fillAmount+=0.01f;
			}
			else{
				m_spFeverBar.fillAmount = Game.Instance.FeverEnergy;
			}
		}
		public void UpdateScore(){

			showscore.setNumber(Game.Instance.Score);
		}
		
		public void GamePause(GameObject btn){

			if(Game.Instance.GameNowState!=GameState.Gameing){
				return;
			}
			Game.Instance.HideScore();
			Game.Instance.GamePause();
			m_PausePage.gameObject.SetActive(true);
			BackGround.Instance.FadeIn();
			
			// Scale is set to zero first so the tween always grows the pause panel from nothing up
			// to 0.7.
			m_PausePage.localScale=Vector3.zero;
			
			iTween.ScaleTo(m_PausePage.gameObject,new Vector3(0.7f,0.7f,1f),0.5f);
		}

		public void GameContinue(GameObject btn){
			m_PausePage.gameObject.SetActive(false);
			BackGround.Instance.FadeOut();
			Game.Instance.GameContinue();

		}
		private void OnRestartCallBack(GameObject btn){

			// With no lives left, the restart button returns to the start screen and nothing is
			// spent.
			if(DataManager.Instance.myLife<=0){
				SoundMgr.Instance.PlaySound(GameDefine.SOUND_CLICK);
				m_PausePage.gameObject.SetActive(false);
				BackGround.Instance.FadeOut();
				Game.Instance.ChangeState(GameState.GameStart);
				return;
			}


			// A bought life is used first. Only when none remain is a timed life taken.
			if(DataManager.Instance.myLifeBuy>0){
				DataManager.Instance.myLifeBuy--;
			}
			else{
				// When the timed count is exactly 5 before this decrement, the current time and a
				// zero second count are saved to PlayerPrefs.
				if(DataManager.Instance.myLifeTime==5){
					PlayerPrefs.SetString("StartTime", System.DateTime.Now.ToString());
					PlayerPrefs.SetInt("Second", 0);
				}
				DataManager.Instance.myLifeTime--;
			}
			SoundMgr.Instance.PlaySound(GameDefine.SOUND_CLICK);
			m_PausePage.gameObject.SetActive(false);
			BackGround.Instance.FadeOut();

			
			DataManager.Instance.refreshToolsData();
			Game.Instance.ChangeState(GameState.NotReady);
			
			// These flags are set before SendContextFromHttp, and ClearData runs after it, so the
			// send sees this session's data.
			DataManager.Instance.IfAddUserData=true;
			DataManager.Instance.SendUserData=0;
			UIMgr.Instance.SendContextFromHttp();
			DataManager.Instance.ClearData();

		}


		private void OnGoCenterCallBack(GameObject btn){
			SoundMgr.Instance.PlaySound(GameDefine.SOUND_CLICK);
			m_PausePage.gameObject.SetActive(false);
			BackGround.Instance.FadeOut();
			Game.Instance.ChangeState(GameState.GameStart);	
			//进入大厅不需要发送galmeprogress为零的情况
			DataManager.Instance.IfAddUserData=true;
			DataManager.Instance.SendUserData=0;
			UIMgr.Instance.SendContextFromHttp();
			DataManager.Instance.ClearData();

		}
	}
}
