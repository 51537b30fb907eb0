/*
 * Runs the start screen: it shows diamonds, purchased lives and timer lives as hearts, lets the
 * player mark one of three tool packages, opens a settings panel, and starts a game or goes to the
 * buy and ranking states. Timer lives come back at one per 300 seconds up to 5, with PlayerPrefs
 * "StartTime" as the reference time and "Second" as seconds carried between refills. Update must
 * be called every frame to advance that timer, the two counters and the selection marks. Each
 * click handler except close, effect and music returns early unless GameNowState is GameStart, so
 * opening settings (state Set) blocks them.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	class UI_Start
	{

		private Transform m_window;
		private UILabel m_lblHighestScore;
		private NumberShow_Incrementing diamonds;
		private NumberShow_Incrementing life;
		/// <summary>
		/// Selection flags for package0 to package2; the setBag handlers keep at most one of them
		/// true.
		/// </summary>
		private bool[] is_ChoiceBag = new bool[3];

		private Transform[] life_heart = new Transform[5];
		/// <summary>
		/// Count badges of the three packages, each found as the package's number child in initUI.
		/// </summary>
		private Transform[] tools_badge = new Transform[3];
		public UI_Start()
		{
		}
		
		public void initUI(){
			// First run only: the regeneration timer starts from the current time.
			if(!PlayerPrefs.HasKey("StartTime"))
			{
				PlayerPrefs.SetString("StartTime",System.DateTime.Now.ToString());
			}
			// With no saved count the player starts with the maximum of 5 timer lives.
			if(!PlayerPrefs.HasKey("myLifeTime"))
			{
				DataManager.Instance.myLifeTime = 5;
			}
			m_window = UIMgr.Instance.transform.Find ("Camera/start/Panel");
			for(int i=0;i<3;i++)
			{
				tools_badge[i] = m_window.Find("package"+i+"/number");

			}
			// Two counters feed the diamond and purchased-life labels; Update calls their update
			// each frame.
			diamonds = new NumberShow_Incrementing();
			diamonds.setUIlabel(m_window.Find("Sp_diamondsB/Lbl_diamondsL").GetComponent<UILabel>() );
			life = new NumberShow_Incrementing();
			life.setUIlabel(m_window.Find("lifePanel/Lbl_heart").GetComponent<UILabel>() );
			// Heart i is shown when there are at least i+1 timer lives, so with 3 lives heard1 to
			// heard3 show and heard4 and heard5 hide. UpdateLife repeats this after a refill.
			for(int i=0;i<life_heart.Length;i++)
			{
				life_heart[i] = m_window.Find("heard"+(i+1) );
				if(DataManager.Instance.myLifeTime >= i+1)
				{
					life_heart[i].gameObject.SetActive(true);
				}
				else
				{
					life_heart[i].gameObject.SetActive(false);
				}
			}
			
			UIEventListener.Get(m_window.Find("Button_start").gameObject).onClick += Gamestart;
			UIEventListener.Get(m_window.Find("luckDraw").gameObject).onClick += Ranking;
			UIEventListener.Get(m_window.Find("lifePanel/Button_heardBy").gameObject).onClick += byLife;
			UIEventListener.Get(m_window.Find("package0").gameObject).onClick += setBag1;
			UIEventListener.Get(m_window.Find("package1").gameObject).onClick += setBag2;
			UIEventListener.Get(m_window.Find("package2").gameObject).onClick += setBag3;
			UIEventListener.Get(m_window.Find("Sp_diamondsB/Butt_diamondsl").gameObject).onClick += byDiamonds;

			// These four assign with = and so replace any handler already on the button, while the
			// ones above add theirs with +=.
			UIEventListener.Get(m_window.Find ("btn_Set").gameObject).onClick = OnSetCallBack;
			UIEventListener.Get(m_window.Find("Panel_Set/btn_Close").gameObject).onClick = OnCloseSetCallBack;
			UIEventListener.Get(m_window.Find("Panel_Set/btn_Effect").gameObject).onClick = OnEffectCallBack;
			UIEventListener.Get(m_window.Find("Panel_Set/btn_Music").gameObject).onClick = OnMusicCallBack;

			UpdataDiam ();
			Updatalife ();
			UpdataToolsNumber ();
		}

		void OnCloseSetCallBack(GameObject btn)
		{
			Game.Instance.GameNowState = GameState.GameStart;
			m_window.Find ("Panel_Set").gameObject.SetActive (false);
			BackGround.Instance.FadeOut();
		}

		void OnEffectCallBack(GameObject btn)
		{
			DataManager.Instance.Effect = btn.GetComponent<UIToggle> ().value;
		}

		void OnMusicCallBack(GameObject btn)
		{
			DataManager.Instance.Music = btn.GetComponent<UIToggle> ().value;
			SoundMgr.Instance.SetBgMusic (DataManager.Instance.Music);
		}

		void OnSetCallBack(GameObject btn)
		{
			if (Game.Instance.GameNowState != GameState.GameStart )
			{
				return;
			}
			
			// Moving to state Set makes the guarded handlers ignore clicks until
			// OnCloseSetCallBack restores GameStart.
			Game.Instance.GameNowState = GameState.Set;

			VersionConfig mVersion = new VersionConfig ();
			mVersion.init();
			// The version label is filled from a new VersionConfig each time the panel opens.
			m_window.Find ("Panel_Set/Label_Version").GetComponent<UILabel> ().text = mVersion.GetVersion2 ();
			m_window.Find ("Panel_Set").gameObject.SetActive (true);
			BackGround.Instance.FadeIn ();
			
			// The panel pops in from zero scale to 0.85 over 0.5 seconds.
			m_window.Find ("Panel_Set").localScale = Vector3.zero;
			iTween.ScaleTo (m_window.Find ("Panel_Set").gameObject, 
			                new Vector3 (0.85f, 0.85f, 1f), 0.5f);
		}

		public void SetWorldRank()
		{
			m_window.Find("WorldRank_Num").GetComponent<UILabel>().text = string.Empty+DataManager.Instance.myRank;
		}
		public void UpdataDiam()
		{
			diamonds.setNumber (DataManager.Instance.Diamonds);
		}

		public void Updatalife()
		{
			// With no purchased lives the label and its count are hidden; otherwise the count is
			// passed to the life counter.
			if(DataManager.Instance.myLifeBuy == 0)
			{
				m_window.Find("lifePanel/Label").gameObject.SetActive(false);
				m_window.Find("lifePanel/Lbl_heart").gameObject.SetActive(false);
			}
			else
			{
				m_window.Find("lifePanel/Label").gameObject.SetActive(true);
				m_window.Find("lifePanel/Lbl_heart").gameObject.SetActive(true);
				life.setNumber (DataManager.Instance.myLifeBuy);
			}
		}

		public void UpdataToolsNumber()
		{
			// A badge shows its package's stored count and is hidden at zero or below.
			if(DataManager.Instance.packageNum1 > 0)
			{
				tools_badge[0].gameObject.SetActive(true);
				tools_badge[0].FindChild("Lbl_heart").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.packageNum1;
			}
			else
			{
				tools_badge[0].gameObject.SetActive(false);
			}
			if(DataManager.Instance.packageNum2 > 0)
			{
				tools_badge[1].gameObject.SetActive(true);
				tools_badge[1].FindChild("Lbl_heart").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.packageNum2;
			}
			else
			{
				tools_badge[1].gameObject.SetActive(false);
			}
			if(DataManager.Instance.packageNum3 > 0)
			{
				tools_badge[2].gameObject.SetActive(true);
				tools_badge[2].FindChild("Lbl_heart").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.packageNum3;
			}
			else
			{
				tools_badge[2].gameObject.SetActive(false);
			}
		}

		public void Update()
		{
			UpdateTime();

			diamonds.update ();
			life.update ();
			// Each mark is looked up by path every frame and follows its is_ChoiceBag flag.
			for (int i = 0; i < 3; i++)
			{
				if(is_ChoiceBag[i])
					m_window.Find ("package" + i + "/selcet").gameObject.SetActive(true);
				else
					m_window.Find ("package" + i + "/selcet").gameObject.SetActive(false);

			}
		}
		
		public void UpdateTime()
		{			
			// At full lives no timer runs and StartTime is left untouched; Gamestart restarts it
			// when the first timer life is spent.
			if(DataManager.Instance.myLifeTime >= 5)
			{
				m_window.Find("lifePanel/Label_Time").gameObject.GetComponent<UILabel>().text = "MAX";
				return;
			}

			// Seconds since StartTime plus the remainder carried in Second.
			int elapsed = (int )(System.DateTime.Now-System.DateTime.Parse(PlayerPrefs.GetString("StartTime")) ).TotalSeconds + PlayerPrefs.GetInt("Second");
			
			// One life per full 300 seconds, capped at 5. For example, 2 lives and elapsed 700
			// give 2 + 700/300 = 4 lives, Second becomes 700 % 300 = 100 and StartTime becomes
			// now, so the next pass shows 200 s left as 3:20.
			if(elapsed >= 300)
			{
				PlayerPrefs.SetString("StartTime",System.DateTime.Now.ToString());
				PlayerPrefs.SetInt("Second",elapsed%300);
				if(DataManager.Instance.myLifeTime + elapsed/300 >= 5)
				{
					DataManager.Instance.myLifeTime = 5;
				}
				else
				{
					DataManager.Instance.myLifeTime = DataManager.Instance.myLifeTime + elapsed/300;
				}
				UpdateLife();
				// The label is shown from the new StartTime and Second, MAX at full lives.
				UpdateTime();
				return;
			}
			// Adds a leading zero to seconds below 10. For example, elapsed 250 gives 50 s left,
			// shown as 0:50, and elapsed 295 gives 5 s left, shown as 0:05.
			if ((300 - elapsed) % 60 >= 10)
			{
				m_window.Find("lifePanel/Label_Time").gameObject.GetComponent<UILabel>().text = string.Empty + (300 - elapsed) / 60 + ":" + (300 - elapsed) % 60;
			}
			else
			{
				m_window.Find("lifePanel/Label_Time").gameObject.GetComponent<UILabel>().text = string.Empty + (300 - elapsed) / 60 + ":0" + (300 - elapsed) % 60;
			}
		}

		public void UpdateLife()
		{
			for(int i=0;i<life_heart.Length;i++)
			{
				life_heart[i] = m_window.Find("heard"+(i+1) );
				if(DataManager.Instance.myLifeTime >= i+1)
				{
					life_heart[i].gameObject.SetActive(true);
				}
				else
				{
					life_heart[i].gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Restores the badge of package nChoose to its full stored count. The setBag handlers call
		/// it before overwriting nChoose, so it refreshes the package whose selection was just
		/// dropped.
		/// </summary>
		public void SetNum()
		{
			switch (nChoose) {
			case 0:
				if (DataManager.Instance.packageNum1 > 0) {
					tools_badge [0].gameObject.SetActive (true);
					tools_badge [0].FindChild ("Lbl_heart").GetComponent<UILabel> ().text = string.Empty + DataManager.Instance.packageNum1;
				}  else {
					tools_badge [0].gameObject.SetActive (false);
				}
				break;
			case 1:
				if (DataManager.Instance.packageNum2 > 0) {
					tools_badge [1].gameObject.SetActive (true);
					tools_badge [1].FindChild ("Lbl_heart").GetComponent<UILabel> ().text = string.Empty + DataManager.Instance.packageNum2;
				}  else {
					tools_badge [1].gameObject.SetActive (false);
				}
				break;
			case 2:
				if (DataManager.Instance.packageNum3 > 0) {
					tools_badge [2].gameObject.SetActive (true);
					tools_badge [2].FindChild ("Lbl_heart").GetComponent<UILabel> ().text = string.Empty + DataManager.Instance.packageNum3;
				}  else {
					tools_badge [2].gameObject.SetActive (false);
				}
				break;
			}
		}
		/// <summary>
		/// Index of the last package clicked, or -1 before any click; it stays set after that
		/// package is unselected.
		/// </summary>
		int nChoose = -1;
		public void setBag1(GameObject btn)
		{
			if (Game.Instance.GameNowState != GameState.GameStart )
			{
				return;
			}
			SoundMgr.Instance.PlaySound(GameDefine.SOUND_CLICK);
			// With no earlier click only this flag toggles; otherwise this flag toggles and any
			// other chosen package is unselected and its badge reset through SetNum, so at most
			// one package stays selected.
			if(nChoose == -1)
			{
				nChoose = 0;
				is_ChoiceBag[0] = !is_ChoiceBag[0];
			}
			else
			{
				is_ChoiceBag[0] = !is_ChoiceBag[0];
				if(nChoose == 0)
				{

				}
				else
				{
					is_ChoiceBag[nChoose] = false;
					SetNum();
				}
				nChoose = 0;
			}
			// A selected package previews the use of one item: with packageNum1 at 3 the badge
			// shows 2, and at 1 it is hidden. Unselecting shows the stored count again.
			if (is_ChoiceBag[0])
			{
				if (DataManager.Instance.packageNum1 - 1 > 0)
				{
					tools_badge[0].gameObject.SetActive(true);
					tools_badge[0].FindChild("Lbl_heart").GetComponent<UILabel>().text = string.Empty + (DataManager.Instance.packageNum1 - 1);
				} 
				else
				{
					tools_badge[0].gameObject.SetActive(false);
				}
			}
			else
			{
				if (DataManager.Instance.packageNum1 > 0)
				{
					tools_badge[0].gameObject.SetActive(true);
					tools_badge[0].FindChild("Lbl_heart").GetComponent<UILabel>().text = string.Empty + (DataManager.Instance.packageNum1);
				} 
				else
				{
					tools_badge[0].gameObject.SetActive(false);
				}
			}

		}

		/// <summary>
		/// Same steps as setBag1, for package1, packageNum2 and flag 1.
		/// </summary>
		public void setBag2(GameObject btn)
		{
			if (Game.Instance.GameNowState != GameState.GameStart )
			{
				return;
			}
			SoundMgr.Instance.PlaySound(GameDefine.SOUND_CLICK);
			if(nChoose == -1)
			{
				nChoose = 1;
				is_ChoiceBag[1] = !is_ChoiceBag[1];
			}
			else
			{
				is_ChoiceBag[1] = !is_ChoiceBag[1];
				if(nChoose == 1)
				{
					
				}
				else
				{
					is_ChoiceBag[nChoose] = false;
					SetNum();
				}
				nChoose = 1;
			}
			if (is_ChoiceBag[1])
			{
				if (DataManager.Instance.packageNum2 - 1 > 0)
				{
					tools_badge[1].gameObject.SetActive(true);
					tools_badge[1].FindChild("Lbl_heart").GetComponent<UILabel>().text = string.Empty + (DataManager.Instance.packageNum2 - 1);
				} 
				else
				{
					tools_badge[1].gameObject.SetActive(false);
				}
			}
			else
			{
				if (DataManager.Instance.packageNum2 > 0)
				{
					tools_badge[1].gameObject.SetActive(true);
					tools_badge[1].FindChild("Lbl_heart").GetComponent<UILabel>().text = string.Empty + (DataManager.Instance.packageNum2);
				} 
				else
				{
					tools_badge[1].gameObject.SetActive(false);
				}
			}
			
		}

		/// <summary>
		/// Same steps as setBag1, for package2, packageNum3 and flag 2.
		/// </summary>
		public void setBag3(GameObject btn)
		{
			if (Game.Instance.GameNowState != GameState.GameStart )
			{
				return;
			}
			SoundMgr.Instance.PlaySound(GameDefine.SOUND_CLICK);
			if(nChoose == -1)
			{
				nChoose = 2;
				is_ChoiceBag[2] = !is_ChoiceBag[2];
			}
			else
			{
				is_ChoiceBag[2] = !is_ChoiceBag[2];
				if(nChoose == 2)
				{
					
				}
				else
				{
					is_ChoiceBag[nChoose] = false;
					SetNum();
				}
				nChoose = 2;
			}
			if (is_ChoiceBag[2])
			{
				if (DataManager.Instance.packageNum3 - 1 > 0)
				{
					tools_badge[2].gameObject.SetActive(true);
					tools_badge[2].FindChild("Lbl_heart").GetComponent<UILabel>().text = string.Empty + (DataManager.Instance.packageNum3 - 1);
				} 
				else
				{
					tools_badge[2].gameObject.SetActive(false);
				}
			}
			else
			{
				if (DataManager.Instance.packageNum3 > 0)
				{
					tools_badge[2].gameObject.SetActive(true);
					tools_badge[2].FindChild("Lbl_heart").GetComponent<UILabel>().text = string.Empty + (DataManager.Instance.packageNum3);
				} 
				else
				{
					tools_badge[2].gameObject.SetActive(false);
				}
			}

		}
		
		public void Gamestart(GameObject btn)
		{
			if (Game.Instance.GameNowState != GameState.GameStart )
			{
				return;
			}

			// Without a life the click goes to the buy-life handler instead of starting a game.
			if(DataManager.Instance.myLife <= 0)
			{
				byLife(btn);
				return;
			}

			//优先使用购买的生命
			if(DataManager.Instance.myLifeBuy>0)
				DataManager.Instance.myLifeBuy--;
			else
			{
				// At full lives UpdateTime never moves StartTime, so it may be old; restarting it
				// with no carry makes the first refill come a full 300 seconds after this life is
				// spent.
				if(DataManager.Instance.myLifeTime== 5)
				{
					PlayerPrefs.SetString("StartTime",System.DateTime.Now.ToString());
					PlayerPrefs.SetInt("Second",0);
				}
				DataManager.Instance.myLifeTime--;
			}
			
			SoundMgr.Instance.PlaySound (GameDefine.SOUND_CLICK);

			
			ShowWindow (false);


			// Any selected package sends all three flags to startWithTools; otherwise the game
			// goes straight to NotReady.
			if (is_ChoiceBag[0] || is_ChoiceBag[1] || is_ChoiceBag[2])
			{
				DataManager.Instance.startWithTools (is_ChoiceBag);
			}
			else
			{
				Game.Instance.ChangeState(GameState.NotReady);
			}
		}

		/// <summary>
		/// Leads to the byLife state; Gamestart also calls it when no life is left.
		/// </summary>
		public void byLife(GameObject btn)
		{
			if (Game.Instance.GameNowState != GameState.GameStart )
			{
				return;
			}
			Game.Instance.ChangeState(GameState.byLife);	
		}

		public void byDiamonds(GameObject btn)
		{
			if (Game.Instance.GameNowState != GameState.GameStart )
			{
				return;
			}
			Game.Instance.ChangeState(GameState.byDiamonds);
		}

		public void Ranking(GameObject btn)
		{
			if (Game.Instance.GameNowState != GameState.GameStart )
			{
				return;
			}

			SoundMgr.Instance.PlaySound (GameDefine.SOUND_CLICK);
			ShowWindow (false);
			UIMgr.Instance.GetIndexListFromHttp ();
			Game.Instance.ChangeState (GameState.LuckDraw);

		}

		public void SetRank()
		{

			m_window.Find("WorldRank_Num").GetComponent<UILabel>().text = string.Empty+DataManager.Instance.myRank;
			// The second label shows the highest score.
			m_window.Find("WeekRank_Num").GetComponent<UILabel>().text = string.Empty+Game.Instance.HighestScore;
		}

		public void NoNetSetRank()
		{
			m_window.Find("WorldRank_Num").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.myRank;
			m_window.Find("WeekRank_Num").GetComponent<UILabel>().text = string.Empty + Game.Instance.HighestScore;
		}

		public void ShowWindow(bool show)
		{
			if(show)
			{
				// Opening clears any fruits still in the scene and sets the toggles and background
				// music from the stored settings.
				FruitMgr.Instance.DestroyAllFruits();
				m_window.Find("Panel_Set/btn_Effect").GetComponent<UIToggle>().value = DataManager.Instance.Effect;
				m_window.Find("Panel_Set/btn_Music").GetComponent<UIToggle>().value = DataManager.Instance.Music;
				SoundMgr.Instance.SetBgMusic (DataManager.Instance.Music);
			}

			// Counters are refreshed whether the screen opens or closes.
			UpdataDiam ();
			Updatalife ();
			UpdataToolsNumber ();
			m_window.gameObject.SetActive (show);
		}
	}

}
