/*
 * Shows a last-chance offer window with a 10-second timer bar. Up to three times, the player can
 * pay to continue, and each attempt uses a different item key, billing number and price. Last
 * gives the purchased reward: one bomb, a resumed game and ten more seconds. If the timer runs
 * out, the exit button is pressed, or the attempt count reaches three, the game goes to GameOver
 * and the count returns to zero.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class UI_LastStraw
	{
		private Transform m_window;
		private UILabel m_lblText;
		private UISprite m_spTimeBar;
		private float LastStrawTime;
		private float f_time;
		
		
		/// <summary>
		/// Counts purchase attempts in this round. GameRestart raises it and GameExit clears it;
		/// ShowWindow uses it to choose which times label to show.
		/// </summary>
		private int indexStraw=0;
		
		private Transform[] add_time=new Transform[3];
		/// <summary>
		/// While true, Update runs the countdown. GameRestart clears it so the timer stops while a
		/// purchase is pending.
		/// </summary>
		public bool m_TimeBack=true;
		public UI_LastStraw(){
			
			
		}
		public void initUI(){
			m_window = UIMgr.Instance.transform.Find ("Camera/Window/Panel");
			m_spTimeBar = m_window.Find("Sp_BottomBar/Sp_TimeBar").GetComponent<UISprite> ();
			UIEventListener.Get(m_window.Find("Button").gameObject).onClick   += GameRestart;
			UIEventListener.Get(m_window.Find("Button_Exit").gameObject).onClick   += GameExit;
		}
		
		public void Update(){
			if(!m_TimeBack){
				return;
			}
			// LastStrawTime is set in ShowWindow. Example: 4 seconds later f_time is 6 and the bar
			// is at 0.6.
			f_time = 10f - (Time.time - LastStrawTime);
			m_spTimeBar.fillAmount = f_time/10f;
			if (f_time <= 0 || indexStraw >= 3)
			{										
				indexStraw = 0;
				GameExit(null);
			}
		}
		
		public void GameRestart(GameObject btn){
			m_TimeBack=false;
			SoundMgr.Instance.PlaySound(GameDefine.SOUND_CLICK);
			indexStraw++;

			ShowWindow(false);
			// The first attempt uses price 3, the second 5 and the third 10. Any other count sends
			// no purchase.
			switch(indexStraw){
			case 1:
				DataManager.Instance.ItemKey="first";
				DataManager.Instance.BillingNo="<PAY_CODE_02>";
				DataManager.Instance.TradeMoney="3";
				CallJavaInterface.Instance.BuyItem("<PAY_CODE_02>");
				break;
			case 2:
				DataManager.Instance.ItemKey="second";
				DataManager.Instance.BillingNo="<PAY_CODE_03>";
				DataManager.Instance.TradeMoney="5";
				CallJavaInterface.Instance.BuyItem("<PAY_CODE_03>");
				break;
			case 3:
				DataManager.Instance.ItemKey="third";
				DataManager.Instance.BillingNo="<PAY_CODE_04>";
				DataManager.Instance.TradeMoney="10";			
				CallJavaInterface.Instance.BuyItem("<PAY_CODE_04>");
				break;
			}

		}
		//购买成功再增加生命
		public void Last(){
			// Awards the bomb and adds 10 seconds to the game time, besides resuming it.
			DataManager.Instance.toolsBomb++;
			Game.Instance.GameContinue();
			Game.Instance.PlusGameTime(10f);
		}
		public void GameExit(GameObject btn){
			SoundMgr.Instance.PlaySound(GameDefine.SOUND_CLICK);
			ShowWindow(false);
			Game.Instance.ChangeState(GameState.GameOver);
			indexStraw = 0;
			SoundMgr.Instance.SetLastFiveSound(false);
		}
		
		public void ShowWindow(bool show){
			m_window.gameObject.SetActive(show);
			if (show){
				//打开最后一击页面
				//设置暂停状态 停止游戏
				Game.Instance.setPauseTime();
				//背景颜色渐变
				BackGround.Instance.FadeIn();
				
				m_window.localScale=Vector3.zero;
				
				iTween.ScaleTo(m_window.gameObject,new Vector3(0.7f,0.7f,1f),0.5f);
				LastStrawTime = Time.time;
				// Finds the children times1 to times3, hides them all, then shows the one for the
				// next attempt. Example: after one attempt, indexStraw is 1 and times2 is shown.
				for(int i=0;i<add_time.Length;i++){
					add_time[i]=m_window.Find("times"+(i+1));
					add_time[i].gameObject.SetActive(false);
				}
				if(indexStraw<add_time.Length){ 
					add_time[indexStraw].gameObject.SetActive(true);
				}
								
			}
			else{

				BackGround.Instance.FadeOut ();
			}				
		}
	}
}
