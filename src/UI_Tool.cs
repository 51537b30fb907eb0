/*
 * Drives the pre-game tool panel, where at most one of three packs (bomb, time, all) can be picked
 * before starting. Selection state lives in is_ChoiceBag, indexed 0–2. m_Select and m_nLast
 * remember the last clicked toggle so picking another one clears the old pick. Start shows nothing
 * chosen by calling BuyToolContinue, or else passes the choices to DataManager.startWithTools.
 */
using UnityEngine;
using AssemblyCSharp;

public class UI_Tool{
	private Transform m_Transform;
	private GameObject m_Select;
	private int m_nLast;
	/// <summary>
	/// One flag per pack: bomb is 0, time is 1, all is 2.
	/// </summary>
	bool[] is_ChoiceBag = new bool[3];

	public UI_Tool()
	{

	}

	public void Start()
	{
		m_Transform = UIMgr.Instance.transform.FindChild("Camera/Tool/Panel");
		m_Select = null;
		// Plain assignment replaces any earlier handler, so calling Start again does not stack
		// duplicate callbacks.
		UIEventListener.Get(m_Transform.FindChild("btn_PkgBomb").gameObject).onClick = OnBombCallBack;
		UIEventListener.Get(m_Transform.FindChild("btn_PkgTime").gameObject).onClick = OnTimeCallBack;
		UIEventListener.Get(m_Transform.FindChild("btn_PkgAll").gameObject).onClick = OnAllCallBack;
		UIEventListener.Get(m_Transform.FindChild("btn_Start").gameObject).onClick = OnStartCallBack;
	}

	private void OnBombCallBack(GameObject btn)
	{
		if (m_Select == null)
		{
			m_Select = btn;
			m_nLast = 0;
		}
		// Switching packs turns the old toggle off and clears its flag. Example: bomb selected,
		// then time clicked gives [false, true, false].
		if (m_Select != btn)
		{
			m_Select.GetComponent<UIToggle>().value = false;
			is_ChoiceBag[m_nLast] = false;
		}
		m_Select = btn;
		// Clicking the same pack again flips its flag, so a second click deselects it.
		is_ChoiceBag[0] = !is_ChoiceBag[0];
		m_nLast = 0;
	}

	private void OnTimeCallBack(GameObject btn)
	{
		if (m_Select == null)
		{
			m_Select = btn;
			m_nLast = 1;
		}
		if (m_Select != btn)
		{
			m_Select.GetComponent<UIToggle>().value = false;
			is_ChoiceBag[m_nLast] = false;
		}
		m_Select = btn;
		is_ChoiceBag[1] = !is_ChoiceBag[1];
		m_nLast = 1;
	}

	private void OnAllCallBack(GameObject btn)
	{
		if (m_Select == null)
		{
			m_Select = btn;
			m_nLast = 2;
		}
		if (m_Select != btn)
		{
			m_Select.GetComponent<UIToggle>().value = false;
			is_ChoiceBag[m_nLast] = false;
		}
		m_Select = btn;
		is_ChoiceBag[2] = !is_ChoiceBag[2];
		m_nLast = 2;
	}

	private void OnStartCallBack(GameObject btn)
	{
		ShowWindow(false);
		// With nothing selected, play continues without buying; otherwise the flag array is handed
		// over as is.
		if (!is_ChoiceBag[0] && !is_ChoiceBag[1] && !is_ChoiceBag[2])
		{
			Game.Instance.BuyToolContinue();
		}
		else
		{
			DataManager.Instance.startWithTools(is_ChoiceBag);
		}
	}


	public void ShowWindow(bool show)
	{
		m_Transform.gameObject.SetActive(show);
		if (show == false)
		{
			BackGround.Instance.FadeOut();
			m_Transform.localScale = Vector3.zero;
			iTween.ScaleTo(m_Transform.gameObject, new Vector3(0.7f, 0.7f, 1f), .5f);
		}
		else
		{
			BackGround.Instance.FadeIn();
		}
	}


}
