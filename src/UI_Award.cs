/*
 * Shows the prize won on the lucky-draw wheel. Start finds the award panel under UIMgr and hooks
 * up its close button. ShowWindow(true) reads DataManager.Instance.AwardID to show the matching
 * icon and count. Closing hides the icon, restores Game's previous state and calls
 * UIMgr.ReturnToRun. Start must run before ShowWindow, because Start sets m_Transform.
 */
using UnityEngine;
using AssemblyCSharp;


public class UI_Award 
{	
	private Transform m_Transform;
	/// <summary>
	/// Holds the icon shown by the last ShowWindow(true). Closing relies on it having been set.
	/// </summary>
	private Transform m_Award;

	public void Start () 
	{
		m_Transform = UIMgr.Instance.transform.Find ("Camera/Award/Panel"); 
		UIEventListener.Get(m_Transform.Find("Button").gameObject).onClick += OnCloseCallBack;
	}
	
	void OnCloseCallBack(GameObject btn)
	{
		this.ShowWindow (false);
		UIMgr.Instance.ReturnToRun ();
	}

	public void ShowWindow (bool show)//参数为true,显示界面
	{
		m_Transform.gameObject.SetActive(show);
		if (!show) {
			//返回游戏
			Game.Instance.ChangeState(Game.Instance.GameoldState);

			BackGround.Instance.FadeOut();
			m_Transform.localScale = Vector3.zero;
			iTween.ScaleTo(m_Transform.gameObject,new Vector3(0.7f, 0.7f, 1f), 0.5f);
			m_Award.gameObject.SetActive(false);
		}else{
			Transform countLabel = m_Transform.Find("Label_Count");
			// Ids and counts match the rewards in UIMgr.rundComplete. Diamond prizes 3, 5 and 8
			// share one icon and differ only in the label. An id outside 1 to 8 leaves the label
			// and the remembered icon unchanged.
			switch(DataManager.Instance.AwardID){
				//包裹
				case 1:
					countLabel.GetComponent<UILabel>().text = "*1";
					m_Transform.Find("Package1").gameObject.SetActive(true);
					m_Award = m_Transform.Find("Package1");
					break;
				case 2:
					countLabel.GetComponent<UILabel>().text = "*1";
					m_Transform.Find("Energy").gameObject.SetActive(true);
					m_Award = m_Transform.Find("Energy");
					break;
				case 3:
					countLabel.GetComponent<UILabel>().text = "*10";
					m_Transform.Find("Diamond").gameObject.SetActive(true);
					m_Award = m_Transform.Find("Diamond");
					break;
				case 4:
					countLabel.GetComponent<UILabel>().text = "*1";
					m_Transform.Find("Package3").gameObject.SetActive(true);
					m_Award = m_Transform.Find("Package3");
					break;
				case 5:
					countLabel.GetComponent<UILabel>().text = "*3";
					m_Transform.Find("Diamond").gameObject.SetActive(true);
					m_Award = m_Transform.Find("Diamond");
					break;
			     case 6:
				    countLabel.GetComponent<UILabel>().text = "*1";
				    m_Transform.Find("Package2").gameObject.SetActive(true);
				    m_Award = m_Transform.Find("Package2");
				    break;
				case 7:
				    countLabel.GetComponent<UILabel>().text = "*2";
				    m_Transform.Find("Energy").gameObject.SetActive(true);
				    m_Award = m_Transform.Find("Energy");
				    break;
				case 8:
				    countLabel.GetComponent<UILabel>().text = "*50";
				    m_Transform.Find("Diamond").gameObject.SetActive(true);
				    m_Award = m_Transform.Find("Diamond");
				    break;
			}
			BackGround.Instance.FadeIn();
		}
	}
}
