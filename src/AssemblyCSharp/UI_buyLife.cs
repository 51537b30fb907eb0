/*
 * Drives the panel that sells extra lives. OK records the "energy" item, its pay code, price and
 * the current state in DataManager, hides the panel and starts the Android payment directly.
 * BuyLife applies the reward once CallJavaInterface reports success. Cancel closes the panel and
 * restores the earlier state.
 */
using UnityEngine;


namespace AssemblyCSharp
{
	class UI_buyLife
	{
		private Transform m_window;
		public UI_buyLife()
		{
			
		}

		public void initUI()
		{
			m_window = UIMgr.Instance.transform.FindChild("Camera/buyLife/Panel");

			UIEventListener.Get(m_window.FindChild("Button_ok").gameObject).onClick += OK;
			UIEventListener.Get(m_window.FindChild("Button_cancl").gameObject).onClick += cancel;
		}

		public void cancel(GameObject btn)
		{
			ShowWindow(false);
		}
		
		public void OK(GameObject btn)
		{
			DataManager.Instance.StateBeforeBuy = Game.Instance.GameoldState;
			DataManager.Instance.ItemKey = "energy";
			DataManager.Instance.BillingNo = "PAYCODE_05";
			DataManager.Instance.TradeMoney = "8";
			
			m_window.gameObject.SetActive(false);
			BackGround.Instance.FadeOut();
			// The pay code is passed twice on purpose: once kept in BillingNo for the trade
			// report, and once sent to the Java side.
			CallJavaInterface.Instance.BuyItem("PAYCODE_05");
		}

		/// <summary>
		/// Adds 15 bought lives when the regular count is already at least 5. Otherwise it adds 10
		/// plus the current count and refills the count to 5. Example: myLifeTime 2 gives myLifeBuy
		/// +12 and myLifeTime 5.
		/// </summary>
		public void BuyLife()
		{
			if (DataManager.Instance.myLifeTime >= 5)
			{
				DataManager.Instance.myLifeBuy += 15; 
			}
			else
			{
				DataManager.Instance.myLifeBuy += 10 + DataManager.Instance.myLifeTime ;
				DataManager.Instance.myLifeTime = 5;
			}
		}
		
		public void Update()
		{
			
		}
		
		public void  ShowWindow(bool show)
		{
			if (show == false)
			{
				Game.Instance.ChangeState(Game.Instance.GameoldState);
				BackGround.Instance.FadeOut();
				m_window.localScale = Vector3.zero;
				iTween.ScaleTo(m_window.gameObject, new Vector3(0.7f, 0.7f, 1f), .5f);
			}
			else
			{
				BackGround.Instance.FadeIn();
			}
			m_window.gameObject.SetActive(show);
		}
	}
	

}
