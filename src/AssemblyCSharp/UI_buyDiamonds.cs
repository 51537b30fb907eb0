/*
 * Drives the diamond shop panel. Each of its three buttons records the pack's item key, pay code,
 * price and the current state in DataManager, then switches the game to the BuyItem state and
 * hides the panel. CallJavaInterface's success callback later matches the "diamond1"–"diamond3"
 * keys. Buy1–Buy3 credit 399, 699 and 1899 diamonds. initUI must run before any other method,
 * since they all use the panel transform it looks up.
 */
using UnityEngine;


namespace AssemblyCSharp
{
	class UI_buyDiamonds
	{
		private Transform m_window;
		public UI_buyDiamonds()
		{
			
		}

		public void initUI()
		{
			// All later calls depend on this lookup; if the hierarchy path changes, m_window stays
			// null and every handler throws.
			m_window = UIMgr.Instance.transform.FindChild("Camera/buyDiamonds/Panel");

			UIEventListener.Get(m_window.FindChild("Button_cancl").gameObject).onClick += cancel;

			UIEventListener.Get(m_window.FindChild("Button_1").gameObject).onClick += OnBuy1CallBack;
			UIEventListener.Get(m_window.FindChild("Button_2").gameObject).onClick += OnBuy2CallBack;
			UIEventListener.Get(m_window.FindChild("Button_3").gameObject).onClick += OnBuy3CallBack;

		}

		private void OnBuy1CallBack(GameObject btn)
		{
			// Saved so CallJavaInterface can return to this state once the payment callback
			// arrives.
			DataManager.Instance.StateBeforeBuy = Game.Instance.GameoldState;
			DataManager.Instance.ItemKey = "diamond1";
			DataManager.Instance.BillingNo = "PAYCODE_09";
			DataManager.Instance.TradeMoney = "7";

			// Unlike the life panel, the payment is not started here but left to whatever handles
			// the BuyItem state.
			Game.Instance.ChangeState(GameState.BuyItem);
			m_window.gameObject.SetActive(false);
		}


		public void Buy1()
		{
			DataManager.Instance.Diamonds+= 399;
		}

		private void OnBuy2CallBack(GameObject btn)
		{
			DataManager.Instance.StateBeforeBuy = Game.Instance.GameoldState;
			DataManager.Instance.ItemKey = "diamond2";
			DataManager.Instance.BillingNo = "PAYCODE_10";
			DataManager.Instance.TradeMoney = "12";
			
			Game.Instance.ChangeState(GameState.BuyItem);
			m_window.gameObject.SetActive(false);
		}


		public void Buy2()
		{
			DataManager.Instance.Diamonds+= 699;
		}
		
		private void OnBuy3CallBack(GameObject btn)
		{
			DataManager.Instance.StateBeforeBuy = Game.Instance.GameoldState;
			DataManager.Instance.ItemKey = "diamond3";
			DataManager.Instance.BillingNo = "PAYCODE_11";
			DataManager.Instance.TradeMoney = "28";
			
			Game.Instance.ChangeState(GameState.BuyItem);
			m_window.gameObject.SetActive(false);
		}
		

		public void Buy3()
		{
			DataManager.Instance.Diamonds+= 1899;
		}
		public void cancel(GameObject btn)
		{
			ShowWindow(false);
		}
		
		public void Update()
		{
			
		}
		
		public void ShowWindow(bool show)
		{
			m_window.gameObject.SetActive(show);
			if (show == false)
			{
				
				// Closing returns to the stored earlier state and clears the dimmed background.
				Game.Instance.ChangeState(Game.Instance.GameoldState);
				BackGround.Instance.FadeOut();
				// Resets the panel to zero scale and tweens it to 0.7 over half a second, matching
				// the other popup panels.
				m_window.localScale = Vector3.zero;
				iTween.ScaleTo(m_window.gameObject, new Vector3(0.7f, 0.7f, 1f), .5f);
			}
			else
			{
				BackGround.Instance.FadeIn();
			}
		}
	}
}
