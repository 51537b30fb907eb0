/*
 * Bridges the game to the Android host activity for sharing and paid purchases, and handles the
 * purchase result. Share and BuyItem fetch UnityPlayer's currentActivity through JNI and call a
 * Java method on it by name. The result comes back through BuyItemSucceedCallBack or
 * BuyItemFailCallBack, which carry no item data of their own. They read what the purchase screens
 * stored in DataManager beforehand (ItemKey, BillingNo, TradeMoney, StateBeforeBuy), grant or roll
 * back the item, restore the earlier game state, and then report the trade. The report goes
 * through SendToHttp, Req20001 and an HttpUnit coroutine to the server address held in
 * DataManager.gameserver.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;


namespace AssemblyCSharp
{
	public class CallJavaInterface : MonoBehaviour
	{
		/// <summary>
		/// Global access point, set only when Start runs, so Instance is null before this component
		/// has started.
		/// </summary>
		static CallJavaInterface m_instance;

		/// <summary>
		/// Created in Start and used by SendToHttp to run the POST coroutine on this same
		/// GameObject.
		/// </summary>
		HttpUnit utils;


		public CallJavaInterface()
		{
			
		}



		
		public static CallJavaInterface Instance
		{
			get
			{
				return m_instance;
			}
		}
		
		void Start()
		{
			m_instance = this;
			utils = gameObject.AddComponent<HttpUnit>();
		}
		
		

		public void Share()
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// Every call into Java goes through the running Unity activity; the named method must
			// exist on that Java class or the call fails on the Java side.
			AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("share");
		}

		public void Advertising(int ItemID)
		{
		}

		public void BuyItem(string payCode)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			Debug.Log("aaaaaaaaaaaaBuyItem");
			// Passes only the pay code; which item was bought is remembered in DataManager.ItemKey
			// until the callback arrives.
			jo.Call("BuyItem",payCode);
		}


		/// <summary>
		/// Called on a successful payment with the order number. The item is chosen from
		/// DataManager.ItemKey; an unmatched key grants nothing but still restores state and
		/// reports success.
		/// </summary>
		public void BuyItemSucceedCallBack(string orderNo)
		{
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaBuyItemCallBack" + DataManager.Instance.ItemKey);
			switch(DataManager.Instance.ItemKey)
			{
			case "cheap":
				UIMgr.Instance.BuyCheap();
				break;
			case "first":
				// The three ranking keys each bump their own success counter, then share the
				// BuyLast and ControlTime(true) handling; Req20002 later sends these counters as
				// statistics.
				DataManager.Instance.FirstSuc++;
				UIMgr.Instance.BuyLast();
				UIMgr.Instance.ControlTime(true);
				break;
			case "second":
				DataManager.Instance.SecondSuc++;
				UIMgr.Instance.BuyLast();
				UIMgr.Instance.ControlTime(true);
				break;
			case "third":
				DataManager.Instance.ThirdSuc++;
				UIMgr.Instance.BuyLast();
				UIMgr.Instance.ControlTime(true);
				break;
			case "energy":
				UIMgr.Instance.BuyLife();
				break;
			case "bomb":
				DataManager.Instance.BombSuc++;
				//判断购买开始状态
				if (Game.Instance.GameoldState == GameState.GameStart)
				{
					Game.Instance.ChangeState(GameState.NotReady);
				}
				else if(Game.Instance.GameoldState == GameState.BuyTool)
				{
					Game.Instance.BuyToolContinue();
				}
				//加入道具后续	
				DataManager.Instance.setTools(DataManager.Instance.static_tools[DataManager.Instance.ToolsID]);
				break;
			case "time":
				DataManager.Instance.TimeSuc++;

				if (Game.Instance.GameoldState == GameState.GameStart)
				{
					Game.Instance.ChangeState(GameState.NotReady);
				}
				else if(Game.Instance.GameoldState == GameState.BuyTool)
				{
					Game.Instance.BuyToolContinue();
				}
				DataManager.Instance.setTools(DataManager.Instance.static_tools[DataManager.Instance.ToolsID]);
				break;
			case "all":
				DataManager.Instance.AllSuc++;

				if (Game.Instance.GameoldState == GameState.GameStart)
				{
					Game.Instance.ChangeState(GameState.NotReady);
				}
				else if(Game.Instance.GameoldState == GameState.BuyTool)
				{
					Game.Instance.BuyToolContinue();
				}
				DataManager.Instance.setTools(DataManager.Instance.static_tools[DataManager.Instance.ToolsID]);
				break;

			case "diamond1":
				UIMgr.Instance.BuyDiamond1();
				break;
			case "diamond2":
				UIMgr.Instance.BuyDiamond2();
				break;
			case "diamond3":
				UIMgr.Instance.BuyDiamond3();
				break;
				
			}

			//判断状态跳回之前状态
			if (DataManager.Instance.StateBeforeBuy != GameState.GameNone)
			{
				Game.Instance.ChangeState(DataManager.Instance.StateBeforeBuy);
				DataManager.Instance.StateBeforeBuy = GameState.GameNone;
			}


			// Arguments are positional. IMEI and the GUID parameter are sent empty, and the
			// player's GUID travels in the last parameter, which becomes the "key" form field. "1"
			// marks success.
			SendToHttp(orderNo,DataManager.Instance.BillingNo,DataManager.Instance.TradeMoney,"1","SUCCESS","",
			           "",DataManager.Instance.GUID);
			
		}
		
		/// <summary>
		/// Called on a failed payment with the failure text. The earlier state is restored first,
		/// then the handling depends on the item kind.
		/// </summary>
		public void BuyItemFailCallBack(string result)
		{
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaBuyItemCallBack" + DataManager.Instance.ItemKey);
			if (DataManager.Instance.StateBeforeBuy != GameState.GameNone)
			{
				Game.Instance.ChangeState(DataManager.Instance.StateBeforeBuy);
				DataManager.Instance.StateBeforeBuy = GameState.GameNone;
			}
			// Failed tool purchases count a failure but still leave the start or tool screen the
			// same way a success does, so play can continue without the tool.
			if (DataManager.Instance.ItemKey == "bomb" || DataManager.Instance.ItemKey == "time" || DataManager.Instance.ItemKey == "all")
			{


				switch(DataManager.Instance.ItemKey)
				{
				case "bomb":
					DataManager.Instance.BombFai++;
					break;
				case "time":
					DataManager.Instance.TimeFai++;
					break;
				case "all":
					DataManager.Instance.AllFai++;
					break;
				}
				
				if (Game.Instance.GameoldState == GameState.GameStart)
				{
					Game.Instance.ChangeState(GameState.NotReady);
				}
				else if(Game.Instance.GameoldState == GameState.BuyTool)
				{
					Game.Instance.BuyToolContinue();
				}
			}
			//排名出
			if (DataManager.Instance.ItemKey == "first" || DataManager.Instance.ItemKey == "second" || DataManager.Instance.ItemKey == "third")
			{
				switch(DataManager.Instance.ItemKey)
				{
				case "first":
					DataManager.Instance.FirstFai++;
					break;
				case "second":
					DataManager.Instance.SecondFai++;
					break;
				case "third":
					DataManager.Instance.ThirdFai++;
					break;
				}

				// A failed ranking purchase ends the game instead of continuing.
				UIMgr.Instance.GameExit();
			}
			// Unlike the success path, time control is resumed for every item kind on failure.
			UIMgr.Instance.ControlTime(true);
			
			
			// The order number is "0" because none exists, trade state "0" marks failure, and the
			// platform's result text becomes TradeResult.
			SendToHttp("0",DataManager.Instance.BillingNo,DataManager.Instance.TradeMoney,"0",result,"",
			           "",DataManager.Instance.GUID);
			
		}

		
		/// <summary>
		/// 完成交易，记录到http
		/// </summary>
		public void SendToHttp(string OrderNo,string BillingNo,string TradeMoney ,string TradeState ,string TradeResult , string IMEI , string GUID  ,string Key)
		{
			Req20001 req = new Req20001();
			string url = DataManager.Instance.gameserver + "/Trade?";
			Dictionary<string, string> post_arg = req.Create(OrderNo,BillingNo,TradeMoney,TradeState,TradeResult,IMEI,GUID,Key);

			// Fire-and-forget: the reply only reaches HttpCallBack, which logs it, so the game
			// does not wait on the report.
			StartCoroutine(utils.POST(url, post_arg, HttpCallBack));
		}
		
		public void HttpCallBack(string content)
		{
			Debug.Log("trade");
			
		}


	}
	
}
