/*
 * Drives the game's UI panels. Awake builds one helper object per panel and Start initialises
 * them. Each frame, Update forwards to the panel for Game.Instance.GameNowState, and ChangeState
 * opens the panel for a new state. Ranking and user-data requests go through an added HttpUnit,
 * and a rank reply other than success is retried up to three times. The lucky-draw wheel picks a
 * weighted prize, returns a wheel angle and pays the prize out when the spin ends. Two helper
 * classes animate score labels: one counts up with a growing step, and the other floats a "+score"
 * text upward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
public class UIMgr : MonoBehaviour
{
	private static UIMgr m_instance;
	
	public static UIMgr Instance{
		get{ return m_instance;}
	}
	
	HttpUnit utils;
	public UI_Game m_uiGame;
	private UI_Start m_uiStart;
	private UI_Rank m_uiRank;
	private UI_LuckDraw m_uiLuck;
	private UI_buyLife m_uiBuyLife;
	private UI_buyDiamonds m_uiBDiams;
	private UI_LastStraw m_uiLastStraw;
	private UI_Award m_Award;
	private UI_Tool m_Tool;
	private UI_End m_uiEnd;
	private UI_Buy m_uiBuy;
	private UI_Countdown m_uiCountdown;
	private UI_SetName m_uiSetName;
	public bool is_runAgain;
	/// <summary>
	/// These counters count resends after a reply other than "19001". Each is reset to zero on
	/// success or once three resends have failed.
	/// </summary>
	private int m_nameRetries;
	private int m_rankRetries;
	
	#region 1.Unity method
	// Use this for initialization
	void Awake ()
	{
		m_instance = this;
		m_uiStart = new UI_Start();
		m_uiGame = new UI_Game();
		m_uiEnd = new UI_End();
		m_uiRank = new UI_Rank();
		m_uiBuyLife = new UI_buyLife();
		m_uiCountdown = new UI_Countdown();
		m_uiLuck = new UI_LuckDraw();
		m_uiLastStraw = new UI_LastStraw();
		m_Award = new UI_Award ();
		m_Tool = new UI_Tool ();
		m_uiBDiams = new UI_buyDiamonds();
		m_uiBuy = new UI_Buy();
		m_uiSetName = new UI_SetName();
		// The added HttpUnit provides the POST coroutines that the net methods start with
		// StartCoroutine on this object.
		utils = gameObject.AddComponent<HttpUnit>();
	}

	void Start ()
	{
		// UI_Award.Start finds its panel through UIMgr.Instance, so the panels are initialised
		// here, after Awake has set Instance.
		m_uiEnd.initUI();
		m_uiGame.initUI();
		m_uiStart.initUI() ;
		m_uiRank.initUI ();
		m_uiCountdown.initUI();
		m_uiLuck.initUI();
		m_uiBuyLife.initUI ();
		m_uiBDiams.initUI ();
		m_uiLastStraw.initUI ();
		m_Award.Start ();
		m_Tool.Start ();
		m_uiBuy.Start ();
		m_uiSetName.initUI ();
		Debug.Log ("uiStart---------------");
	}

	void Update ()
	{
		// Escape acts only on the start screen. Setting the state to exit right away stops this
		// block from running again on later frames while the key is held.
		if (Input.GetKey(KeyCode.Escape)&& Game.Instance.GameNowState == GameState.GameStart)
		{
			Game.Instance.GameNowState = GameState.exit;
			UIEventListener.Get (this.transform.Find ("Camera/Exit/Panel/btn_Yes").gameObject).onClick = OnExitYesCallBack;
			UIEventListener.Get (this.transform.Find ("Camera/Exit/Panel/btn_No").gameObject).onClick = OnExitNoCallBack;
			this.transform.Find ("Camera/Exit/Panel").gameObject.SetActive(true);
			BackGround.Instance.FadeIn ();
			// The panel is shrunk to zero and then tweened to 0.7 scale over half a second, which
			// makes it pop in.
			this.transform.Find ("Camera/Exit/Panel").localScale = Vector3.zero;
			iTween.ScaleTo(this.transform.Find ("Camera/Exit/Panel").gameObject, new Vector3(0.7f, 0.7f, 1f), 0.5f);
		}
		// States without a case here, such as exit, GamePuss or Award, get no per-frame panel
		// update.
		switch(Game.Instance.GameNowState)
		{
		case GameState.BackGame:
			m_uiCountdown.Update();
			break;
		case GameState.NotReady:
			m_uiCountdown.Update();
			break;
		case GameState.GameStart:
			m_uiStart.Update();
			break;
		case GameState.Gameing:
			m_uiGame.Update();
			break;
		case GameState.GameOver:
			m_uiEnd.Update();
			break;
		case GameState.GameLastStraw:
			m_uiLastStraw.Update();
			break;
		case GameState.GameRanking:
			m_uiRank.Update();
			break;
		case GameState.SetName:
			m_uiSetName.Update();
			break;
		case GameState.LuckDraw:
			m_uiLuck.Update();
			break;
		}
	}
	
	void OnGUI()
	{
	}
	
	private void OnExitYesCallBack(GameObject btn)
	{
		Application.Quit ();
	}
	
	private void OnExitNoCallBack(GameObject btn)
	{
		this.transform.Find ("Camera/Exit/Panel").gameObject.SetActive(false);
		BackGround.Instance.FadeOut ();
		// Asks Game to switch back to GameStart, the only state in which Escape reopens this
		// panel.
		Game.Instance.ChangeState (GameState.GameStart);
	}
	
	#endregion
	
	#region 2.Customer method
	public void SetWorldRank()
	{
		m_uiStart.SetWorldRank ();
	}
	
	public void UpdateScore()
	{
		m_uiGame.UpdateScore();
	}
	#endregion
	
	#region 3.Net method 

	/// <summary>
	/// 测试名字时，发送名字和获取索引
	/// </summary>
	public void CheckNameFromHttp(string cname, string cscore)
	{
		Req19001 request19001 = new Req19001 ();
		string url = DataManager.Instance.gameserver + "/Ranking?";
		Dictionary<string, string> para = request19001.Create(cname,cscore,DataManager.Instance.GUID);
		// The reply is handled in the callback when the coroutine finishes. The switch to the
		// ranking state below happens at once, without waiting for the reply.
		StartCoroutine(utils.POST(url, para, (string content) =>{
			CheckNameFromHttpCallBack (content);
		}));
		ChangeState (GameState.GameRanking);
	}
	
	public void SetRankFromHttp()
	{
		Debug.Log ("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaSetRankFromHttp");
		Req19001 request19001 = new Req19001 ();
		string url = DataManager.Instance.gameserver + "/Ranking?";
		// Always submits the fixed name "xxxx" together with HighestScore, which the GameOver case
		// updates before calling this.
		Dictionary<string, string> para = request19001.Create("xxxx",string.Empty + Game.Instance.HighestScore, DataManager.Instance.GUID);
		StartCoroutine(utils.POST(url, para, (string content) =>{
			SetRankCallBack(content);
		}));
	}
	
	/// <summary>
	///获取索引列表 
	/// </summary>
	public void GetIndexListFromHttp()
	{
		Req19002 request19002 = new Req19002 ();
		string url = DataManager.Instance.gameserver + "/Ranking?";
		Dictionary<string, string> para = request19002.Create();
		StartCoroutine(utils.POST(url, para, (string content) =>{
			GetIndexListFromHttpCallBack (content);
		}));
	}
	
	private void GetIndexListFromHttpCallBack(string content)
	{
		Resp19002 resp19002 = new Resp19002 ();
		
		// The returned id is only logged; the rank list is rebuilt whatever the reply is.
		string id = resp19002.Create(content);
		Debug.Log("排行榜获取回调：" + id);
		m_uiRank.InitRankList ();
	}
	#endregion

	public float rundAngle ()
	{
		// Random.Range on ints excludes the upper bound, so probability runs from 1 to 9999. The
		// thresholds below add up from 5001 to 10001, so every value gets a prize.
		int probability = UnityEngine.Random.Range(1, 10000) ;
		int control = 5001;
		// Each else-if raises control before comparing, which gives the bands 1-5000, 5001-8000,
		// 8001-9000 and so on. For example, 8500 fails the first two tests and lands on luckId 8.
		if(probability < control)
		{
			m_uiLuck.luckId = 5;								//50% 
		}else if(probability < (control = control + 3000))
		{
			m_uiLuck.luckId = 3;						//30%
		}else if(probability < (control = control + 1000))
		{	
			m_uiLuck.luckId = 8;											//10%
		}else if(probability < (control = control + 800))
		{	
			m_uiLuck.luckId = 2;					//8% 
		}else if(probability < (control = control + 180))
		{	
			m_uiLuck.luckId = 7;										//1.8%
		}else if(probability < (control = control + 10))
		{	
			m_uiLuck.luckId = 6;								//0.1%
		}else if(probability < (control = control + 6))
		{	
			m_uiLuck.luckId = 4;				//0.06%
		}else if(probability < (control = control + 4))
		{	
			m_uiLuck.luckId = 1;				//0.04%
		}
		// Each prize owns a 45-degree sector, and the angle is the sector start plus 5 to 40
		// degrees. For luckId 3 that is 90 plus 5 to 40, giving 95 to 130.
		return (m_uiLuck.luckId - 1) * 45f + UnityEngine.Random.Range(5f, 40f);
	}

	public void rundComplete()
	{
		Debug.Log ("转动结束" + m_uiLuck.luckId);
		// The amounts paid here match the counts UI_Award shows for the same id, such as 10
		// diamonds for id 3 and 50 for id 8.
		switch(m_uiLuck.luckId){
			case 1:
				DataManager.Instance.packageNum1 ++;
				break;
			case 2:
				// When myLife is 5 or more the life goes to myLifeBuy; otherwise it goes to
				// myLifeTime.
				if(DataManager.Instance.myLife >= 5) {
					DataManager.Instance.myLifeBuy ++;
				}else{
					DataManager.Instance.myLifeTime += 1;
				}
				break;
			case 3:
				DataManager.Instance.Diamonds += 10;
				break;
			case 4:
				DataManager.Instance.packageNum3 += 1;
				break;
			case 5:
				DataManager.Instance.Diamonds += 3;
				break;
			case 6:
				DataManager.Instance.packageNum2 += 1;
				break;
			case 7:
				// Id 7 grants two lives, split by the myLife value. At 4, one goes to each
				// counter. At 3 or below, both go to myLifeTime. At 5 or more, both go to
				// myLifeBuy.
				if(DataManager.Instance.myLife == 4){
					DataManager.Instance.myLifeBuy ++;
					DataManager.Instance.myLifeTime += 1;
				}else if(DataManager.Instance.myLife <= 3)
				{
					DataManager.Instance.myLifeTime += 2;
				}else{
					DataManager.Instance.myLifeBuy += 2;
				}
				break;
			case 8:
				DataManager.Instance.Diamonds += 50;
				break;
		}
		m_uiLuck.UpdataDiam ();
		// AwardID is stored before the state change so the Award panel can pick the matching icon
		// and count.
		DataManager.Instance.AwardID = m_uiLuck.luckId;
		Game.Instance.ChangeState (GameState.Award);
	}

	/// <summary>
	/// UI_Award calls this when its close button is pressed.
	/// </summary>
	public void ReturnToRun()
	{
		//转动结束
		m_uiLuck.is_run = false;
	}
	
	/// <summary>
	/// 测试名字回调
	/// </summary>
	private void CheckNameFromHttpCallBack(string content)
	{
		Resp19001 resp19001 = new Resp19001 ();
		string id = resp19001.Create(content);
		// "19001" is the success id. On success the retry count is reset, the player's own entry
		// is refreshed, and then the index list is requested.
		if(id.Equals("19001")){
			Debug.Log("<o is Model19001>");
			m_nameRetries = 0;
			m_uiRank.UpdataMy ();
			GetIndexListFromHttp();
		}else if(++m_nameRetries <= 3){
			// Any other reply resends at once, up to three times, using the stored name and score
			// rather than the first call's arguments.
			Instance.CheckNameFromHttp (DataManager.Instance.myName, string.Empty + DataManager.Instance.myScore);
		}else{
			// Once the third resend has also failed, the counter is reset and no further request
			// is sent.
			m_nameRetries = 0;
		}
	}

	
	private void SetRankCallBack(string content)
	{
		Debug.Log ("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaSetRankCallBack");

		Resp19001 resp19001 = new Resp19001 ();
		string id = resp19001.Create(content);
		if(id.Equals("19001"))
		{
			// SetRank is called only after a "19001" reply. After three failed resends the counter
			// is reset and no further submit is made.
			m_rankRetries = 0;
			m_uiStart.SetRank();
		}else if(++m_rankRetries <= 3)
		{
			// Any reply other than "19001" submits again, up to three times.
			SetRankFromHttp();
		}else
		{
			m_rankRetries = 0;
		}
	}

	/// <summary>
	/// Updates the start screen's rank without sending any request.
	/// </summary>
	public void NoNetSetRank()
	{
		m_uiStart.SetRank();
	}

	public void SetRed(bool b)
	{
		m_uiGame.SetRed (b);
	}

	public void PlayCombo(bool b)
	{
		m_uiGame.PlayCombo (b);
	}

	public void BuyCheap()
	{
		m_uiLuck.BuyCheap ();
	}

	public void BuyDiamond1()
	{
		m_uiBDiams.Buy1 ();
	}

	public void BuyDiamond2()
	{
		m_uiBDiams.Buy2 ();
	}

	public void BuyDiamond3()
	{
		m_uiBDiams.Buy3 ();
	}

	public void BuyLife()
	{
		m_uiBuyLife.BuyLife ();
	}

	public void BuyLast()
	{
		m_uiLastStraw.Last ();
	}

	public void ControlTime(bool b)
	{
		m_uiLastStraw.m_TimeBack = b;
	}

	public void GameExit()
	{
		m_uiLastStraw.GameExit (null);
	}

	//userdata
	public void SendContextFromHttp()
	{
		// The counter rises on every call, including calls made from the success callback. So at
		// most ten requests go out after each reset to zero in the GameOver case.
		DataManager.Instance.SendUserData ++;
		if(DataManager.Instance.SendUserData > 10)
		{
			return;
		}
		else if(!PlayerPrefs.HasKey("20001") && !DataManager.Instance.IfAddUserData)
		{
			return;
		}
		
		Req20002 request20002 = new Req20002 ();
		string url = DataManager.Instance.gameserver + "/Conduct?";
		Dictionary<string, string> para = request20002.Create();
		StartCoroutine(utils.POST(url, para, (string content) =>{
			SendContextFromHttpCallBack (content);
		}));
		Debug.Log("<url>" + url);
	}
	
	public void SendContextFromHttpCallBack(string content)
	{
		Resp20002 resp20002 = new Resp20002 ();
		string id = resp20002.Create(content);
		// "21001" counts as success and triggers the next send. Requests therefore chain until
		// SendUserData passes 10 or a different reply comes back.
		if(id.Equals("21001")){
			//发送成功，再重新发送
			SendContextFromHttp();
		}
	}

	public void ChangeState(GameState state)
	{
		switch(state)
		{
		case GameState.BackGame:
			m_uiCountdown.Start();
			break;
		case GameState.NotReady:
			m_uiCountdown.Start();
			break;
		case GameState.GameStart:
			m_uiStart.UpdateLife ();
			m_uiStart.ShowWindow (true);
			break;
		case GameState.GameOver:
				Game.Instance.DeleteData ();
				// Only a strictly higher score becomes the new best and is submitted to the
				// server; an equal score does not count as a new record.
				bool IfBeyond = Game.Instance.Score>Game.Instance.HighestScore;
				if(IfBeyond){
					Game.Instance.HighestScore = Game.Instance.Score;
					Instance.SetRankFromHttp ();
				}
				m_uiEnd.SetNew(IfBeyond);
				m_uiEnd.UpdateHighestScore (IfBeyond);
				m_uiEnd.ShowWindow (true);
				DataManager.Instance.IfAddUserData =true;
				DataManager.Instance.SendUserData = 0;
				// When sending goes ahead, the request parameters are built inside this call,
				// before ClearData runs on the next line.
				SendContextFromHttp ();
				DataManager.Instance.ClearData ();
			break;
		case GameState.GameRanking:
			m_uiRank.ShowWindow (true);
			break;
		case GameState.SetName:
			m_uiSetName.ShowWindow (true);
			break;
		case GameState.byDiamonds:
			m_uiBDiams.ShowWindow (true);
			break;
		case GameState.byLife:
			m_uiBuyLife.ShowWindow (true);
			break;
		case GameState.GamePuss:
			this.transform.Find("Camera/PauseScene").gameObject.SetActive(true);
			break;
		case GameState.Gameing:
			this.transform.Find("Camera/PauseScene").gameObject.SetActive(false);
			break;
		case GameState.LuckDraw:
			m_uiLuck.ShowWindow (true);
			break;
		case GameState.GameLastStraw:
			m_uiLastStraw.ShowWindow (true);
			break;
		case GameState.Award:
			m_Award.ShowWindow(true);
			break;
		case GameState.BuyTool:
			m_Tool.ShowWindow (true);
			break;
		case GameState.BuyItem:
			m_uiBuy.ShowWindow (true);			
			break;
		// Any other state, such as exit, only logs.
		default:
			Debug.Log("other");
			break;
		}
	}
}

	//数字增加型的显示
	public class NumberShow_Incrementing{
		public UILabel m_ShowUI ;	// 界面显示
		private int m_score_data	;	// 传过来的数据
		private int m_Score_Show;	// 真正用来显示的数据(分数-floatting)
		private int m_step;
		private int m_stepCount;
		// 得到传过来的数据
		public void setNumber(int data) {
			m_score_data = data;
		}
		// 得到UI指定的Label
		public void setUIlabel(UILabel showLabel) {
			m_ShowUI = showLabel;
		}

		/// <summary>
		/// rStart must be called before the first update. It restarts the count from zero with a
		/// step of 1.
		/// </summary>
		public void rStart() {
			m_Score_Show = 0;
			m_step = 1;
			m_stepCount = 0;
		}

		/// <summary>
		/// Each call adds the current step. On every tenth call the step first grows to step*10+1,
		/// giving 1, 11, 111 and so on. For a target of 50, nine calls reach 9, the tenth adds 11
		/// to make 20, then come 31 and 42, and the next call clamps to 50.
		/// </summary>
		public void update() {
			if (m_Score_Show < m_score_data) {
				m_stepCount++;
				if(m_stepCount >= 10){
					m_step = m_step * 10 + 1;
					m_stepCount = 0;
				}
				m_Score_Show += m_step;
				if(m_Score_Show > m_score_data){
					m_Score_Show = m_score_data;
				}
				m_ShowUI.text = m_Score_Show.ToString();
			}else{
				// Once the target is reached, the step resets and each call shows the exact value.
				// A target set below the shown value makes the label jump straight down to it.
				m_step = 1;
				m_Score_Show = m_score_data;
				m_ShowUI.text = m_Score_Show.ToString();
			}
		}
	}

	//+xx 向上飞的显示
	public class NumberShow_up{
		private GameObject m_showScore;
		private GameObject m_showScore_big;
		private int iShowScore = 0;
		private int showMax = 40;
		public void setObject(GameObject show,GameObject showBig) {
			m_showScore = show;
			m_showScore_big = showBig;
		}
		// 设置显示数据
		public void setShowScore(int score) {
			string str;
			if(score > 0){
				str = "+" + score;
				m_showScore_big.GetComponent<GUIText> ().text = str;
				m_showScore.GetComponent<GUIText> ().text = str;
			}else{
				str = string.Empty;
				m_showScore_big.GetComponent<GUIText> ().text = str;
				m_showScore.GetComponent<GUIText> ().text = str;
			}
		}
		// 更新显示
		public void updateShowScore() {
			// 如果显示的分数比最大显示的分数要小，就往上移动
			if(iShowScore < showMax){
				iShowScore++;
				Vector3 pos = m_showScore.transform.position;
				// Forty steps of 0.0045 move both texts up by 0.18 in total. This is in the same
				// 0-to-1 screen-fraction units that setShowScorePos uses.
				pos.y += 0.0045f;
				m_showScore.transform.position = pos;
				m_showScore_big.transform.position = pos;
			}else if(iShowScore == showMax){
				// The extra increment past showMax makes the text clear only once. After that, the
				// method does nothing until setShowScorePos resets the counter.
				iShowScore ++;
				string str = string.Empty;
				m_showScore_big.GetComponent<GUIText> ().text = str;
				m_showScore.GetComponent<GUIText> ().text = str;
			}
		} 
		
		// 设定分数显示的位置
		public void setShowScorePos(Vector3 posVector) {
			// Looks up a child named "Camera" under Game on every call.
			Camera maincamera = Game.Instance.transform.FindChild("Camera").GetComponent<Camera>();
			Vector3 screenPos = maincamera.WorldToScreenPoint(posVector);
			// Dividing by the screen size turns pixel coordinates into 0-to-1 fractions, the units
			// GUIText positions use. z is zeroed.
			screenPos.x = screenPos.x / Screen.width;
			screenPos.y = screenPos.y / Screen.height;
			screenPos.z = 0;
			//标志位）iShowScore 返回零
			m_showScore.transform.position = screenPos;
			m_showScore_big.transform.position = screenPos;
			iShowScore = 0 ; 
		}
	}
}
