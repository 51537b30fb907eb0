/*
 * Runs the lucky-draw wheel screen. The date of the last free draw is kept in PlayerPrefs, and
 * TimeCheck compares it with today to show either the free button or the paid button. A free spin
 * stores today's date. A paid spin costs 20 diamonds, and with fewer than 20 it goes to the
 * diamond-buying state instead. Both spins rotate the pointer for 8 seconds, and is_run blocks the
 * other buttons meanwhile. A cheap pack panel starts a purchase, and BuyCheap adds its diamonds.
 */
using UnityEngine;
using System;

namespace AssemblyCSharp
{
	class UI_LuckDraw
	{
		public int luckId{get;set;}
		  
		private Transform m_window;
		private Transform pointer;
		/// <summary>
		/// PlayerPrefs.GetInt returns 0 for a missing key, which the check in initUI treats as no
		/// saved date.
		/// </summary>
		public int Year
		{
			set{ PlayerPrefs.SetInt("Year", value); }
			get{ return PlayerPrefs.GetInt("Year"); }
		}
		public int Month
		{
			set{ PlayerPrefs.SetInt("Month", value); }
			get{ return PlayerPrefs.GetInt("Month"); }
		}
		public int Day
		{
			set{ PlayerPrefs.SetInt("Day", value); }
			get{ return PlayerPrefs.GetInt("Day"); }
		}
		/// <summary>
		/// Set when a spin starts; while true, the draw, cheap-pack, diamond and cancel buttons do
		/// nothing.
		/// </summary>
		public bool is_run{get;set;}
		private NumberShow_Incrementing diamonds;
		private DateTime myTime;
		
		public UI_LuckDraw(){
			
		}
		public void initUI(){
			m_window= UIMgr.Instance.transform.Find("Camera/luckDraw/Panel");
			pointer= m_window.Find("Sp_Pointer");
			diamonds=new NumberShow_Incrementing();
			diamonds.setUIlabel(m_window.Find("Sp_diamondsB/Lbl_diamondsL").GetComponent<UILabel>());
			UpdataDiam();
			UIEventListener.Get(m_window.Find("butten_draw").gameObject).onClick += Rund;
			UIEventListener.Get(m_window.Find("butten_drawR").gameObject).onClick += RundAgain;
			UIEventListener.Get(m_window.Find("Butt_cancl").gameObject).onClick += cancel;
			UIEventListener.Get(m_window.Find("Sp_diamondsB/Butt_diamondsl").gameObject).onClick += byDiamonds;
			UIEventListener.Get(m_window.Find("Button").gameObject).onClick += OnCheapCallBack;
			UIEventListener.Get(m_window.Find("Panel_Cheap/btn_Close").gameObject).onClick += OnCloseCheapCallBack;
			UIEventListener.Get(m_window.Find("Panel_Cheap/btn_Buy").gameObject).onClick += OnBuyCheapCallBack;
			luckId=-1;


			Debug.Log("ymd"+Year+"___"+Month+"_______"+Day);
			// With no stored date, 1900-01-01 is used, so TimeCheck offers the free draw.
			if(Year<1||Month<1||Day<1){
				myTime=new DateTime(1900,1,1); 
			}
			else{
			 	myTime=new DateTime(Year,Month,Day);
			}
			TimeCheck();
		}
		private void OnBuyCheapCallBack(GameObject btn){


			m_window.Find("Panel_Cheap").gameObject.SetActive(false);
			//如当前游戏界面是点击抽奖
			DataManager.Instance.StateBeforeBuy=Game.Instance.GameoldState;

			DataManager.Instance.ItemKey="cheap";
			DataManager.Instance.BillingNo="<PAY_CODE_01>";
			DataManager.Instance.TradeMoney="0.01";

			Game.Instance.ChangeState(GameState.BuyItem);

		}

		//回调加钻石
		public void BuyCheap(){
			Game.Instance.GameNowState=GameState.LuckDraw;
			// Adds 2 diamonds and refreshes the counter.
			DataManager.Instance.Diamonds+=2;
			UpdataDiam();
		}
		//点击关闭按钮
		private void OnCloseCheapCallBack(GameObject btn){
			Game.Instance.GameNowState=GameState.LuckDraw;
			m_window.Find("Panel_Cheap").gameObject.SetActive(false);
			BackGround.Instance.FadeOut();
		}
		private void OnCheapCallBack(GameObject btn){
			if(is_run){
				return;
			}
			if(Game.Instance.GameNowState!=GameState.LuckDraw){
				return;
			}

			Game.Instance.ChangeState(GameState.cheap);

			m_window.Find("Panel_Cheap").gameObject.SetActive(true);
			BackGround.Instance.FadeIn();
			
			m_window.Find("Panel_Cheap").localScale=Vector3.zero;
			
			iTween.ScaleTo(m_window.Find("Panel_Cheap").gameObject,new Vector3(0.7f,0.7f,1f),0.5f);
		}
		public void byDiamonds(GameObject btn){
			if(is_run){
				return;
			}
			if(Game.Instance.GameNowState!=GameState.LuckDraw){
				return;
			}
			Game.Instance.ChangeState(GameState.byDiamonds);
		}
		public void UpdataDiam(){
			
			diamonds.setNumber(DataManager.Instance.Diamonds);
		}

		public void Update(){
			diamonds.update();
		}
		/// <summary>
		/// Times the check.
		/// 时间检测,如是当天肯定会打开第二次抽奖
		/// </summary>
		/// <returns><c>true</c>, if check was timed, <c>false</c> otherwise.</returns>
		public bool TimeCheck(){
		
			// Returns true and shows the free button when any stored year, month or day field is
			// below today's. Example: the 1900-01-01 default gives true.
			if(myTime.Year<System.DateTime.Now.Year||myTime.Month<System.DateTime.Now.Month||myTime.Day<System.DateTime.Now.Day){
				m_window.Find("butten_drawR").gameObject.SetActive(false);
				m_window.Find("butten_draw").gameObject.SetActive(true);
				UIMgr.Instance.is_runAgain=false;
				return true;
			}
			m_window.Find("butten_drawR").gameObject.SetActive(true);
			m_window.Find("butten_draw").gameObject.SetActive(false);
			UIMgr.Instance.is_runAgain=true;
				return false;
		}

		private void updateTime(){
			myTime=DateTime.Now;
			Year=myTime.Year;
			Month=myTime.Month;
			Day=myTime.Day;

		}
		public void Rund(GameObject btn){
			if(Game.Instance.GameNowState!=GameState.LuckDraw){
				return;
			}
			if(is_run){
				return;
			}
			is_run=true;
			Debug.Log ("抽奖" + System.DateTime.Now.Month + "_________" + System.DateTime.Now.Day);
			// The pointer turns to the negative of 14580 degrees plus rundAngle over 8 seconds.
			// iTween then calls rundComplete on the UIMgr object.
			float angle = 14580f + UIMgr.Instance.rundAngle ();
			iTween.RotateTo(pointer.gameObject,iTween.Hash("z",-angle,"onComplete","rundComplete","time",8f ,"oncompletetarget",UIMgr.Instance.gameObject));
			// Today's date is stored before TimeCheck runs, so the paid button replaces the free
			// one at once.
			updateTime();
			TimeCheck();
		}
		public void RundAgain(GameObject btn){
			if(Game.Instance.GameNowState!=GameState.LuckDraw){
				return;
			}
			if (is_run) {
				return;
			}

			// With fewer than 20 diamonds, it goes to diamond buying; no diamonds are taken and
			// is_run stays false.
			if(DataManager.Instance.Diamonds<20){
				Game.Instance.ChangeState(GameState.byDiamonds);
				return;
			}
			DataManager.Instance.Diamonds-=20;
			UpdataDiam();
			
			Debug.Log("抽奖"+(System.DateTime.Now-myTime));
			float angle=14580f+UIMgr.Instance.rundAngle();
			iTween.RotateTo(pointer.gameObject,iTween.Hash("z",-angle,"onComplete","rundComplete","time",8f ,"oncompletetarget",UIMgr.Instance.gameObject));
			is_run=true;
		}
		public void cancel(GameObject btn){
			if (is_run) {
				return;
			}
			if(Game.Instance.GameNowState!=GameState.LuckDraw){
				return;
			}
			SoundMgr.Instance.PlaySound(GameDefine.SOUND_CLICK);
			ShowWindow(false);
			Game.Instance.ChangeState(GameState.GameStart);
		}

		public void ShowWindow(bool show){
			UpdataDiam();
			m_window.gameObject.SetActive(show);
		}
	}
}
