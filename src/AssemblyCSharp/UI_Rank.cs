/*
 * Drives the ranking page: initUI caches the panel's transforms and hooks its button, InitRankList
 * clones a template row for each DataManager.RankList entry, and UpdataMy fills a separate row for
 * the local player. Opening and closing are iTween scale tweens on m_Temp. Update polls each frame
 * until that scale reaches m_TargetScale, then calls OnFadeOutFinished once; after a close, that
 * call hides the page and moves the game to m_Target. initUI must run before any other method,
 * since every transform field is null until then.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class UI_Rank
	{
		/// <summary>
		/// Which tween is being waited on: RANK_START for opening, RANK_END for the close started
		/// by the button, RANK_IDLE when none is.
		/// </summary>
		private enum  RANKANIMATION
		{
			RANK_START,
			RANK_IDLE,
			RANK_END,
		}

		private GameState m_Target = GameState.GameNone;
		private RANKANIMATION m_AnimType = RANKANIMATION.RANK_IDLE;
		/// <summary>
		/// Set while a tween is in flight; Update does nothing while it is false.
		/// </summary>
		private bool m_RunCallBack = false; 

		private Transform m_window;
		private Transform  m_Temp;
		private Transform  m_RankListGrid;
		private Transform item;
		private Transform myItem;
		private Vector3 m_TargetScale = Vector3.zero;
		/// <summary>
		/// Rows created by InitRankList, kept so they can be destroyed on the next fetch or when
		/// the page closes.
		/// </summary>
		List<GameObject> Ranklist;
		public UI_Rank(){
		}

		public void initUI(){
			Ranklist = new List<GameObject>();
						
			m_window = UIMgr.Instance.transform.Find ("Camera/Page_Ranking/Panel");
			m_Temp = UIMgr.Instance.transform.Find ("Camera/Page_Ranking/Panel/Temp");

			m_RankListGrid = m_window.Find("Temp/Scroll_View/Grid");
			item = m_window.Find("Temp/Scroll_View/Player1");
			myItem = m_window.Find("Temp/my");


			UIEventListener.Get(m_window.Find("Temp/Button").gameObject).onClick += GameRestart;

			// Starting scale for the opening tween, which grows m_Temp from half size to full
			// size.
			m_Temp.localScale = new Vector3 (0.5f, 0.5f, 1.0f);
		}

		/// <summary>
		/// Adds one row per entry, after clearing the rows of an earlier fetch, so each entry shows once.
		/// </summary>
		public void InitRankList()
		{
			// Destroy only takes effect at the end of the frame, so the old rows are detached
			// first and Reposition lays out just the new ones.
			m_RankListGrid.DetachChildren();
			Ranklist.ForEach(GameObject.Destroy);
			Ranklist.Clear();
			for(int i=0;i<DataManager.Instance.RankList.Count;i++)
			{
				GameObject newItem = NGUITools.AddChild(m_RankListGrid.gameObject,item.gameObject);
				Debug.Log ("____"+DataManager.Instance.RankList[i].name+"_________"+DataManager.Instance.RankList[i].index);
				UILabel Label_name = newItem.transform.Find("name").GetComponent<UILabel>();
				UILabel Label_Number = newItem.transform.Find("Number").GetComponent<UILabel>();
				UILabel Label_Score = newItem.transform.Find("Score").GetComponent<UILabel>();
				Label_name.text = DataManager.Instance.RankList[i].name;
				Label_Score.text = string.Empty+DataManager.Instance.RankList[i].score;
				Label_Number.text = string.Empty+DataManager.Instance.RankList[i].index;
				newItem.name = Label_Number.text;
				newItem.transform.localScale = item.localScale;
				newItem.SetActive(true);
				Ranklist.Add(newItem);
			}
			m_RankListGrid.GetComponent<UIGrid> ().Reposition ();
		}

		public void UpdataMy()
		{
			// A null name hides the row; an empty string would still show it, with an empty name
			// label.
			if(DataManager.Instance.myName!=null)
			{
				Debug.Log("显示自己数据"+ DataManager.Instance.myName+"index："+DataManager.Instance.myRank);

				UILabel Label_name = myItem.transform.Find("name").GetComponent<UILabel>();
				UILabel Label_Number = myItem.transform.Find("Number").GetComponent<UILabel>();
				UILabel Label_Score = myItem.transform.Find("Score").GetComponent<UILabel>();
				Label_name.text = DataManager.Instance.myName;
				Label_Score.text = string.Empty + DataManager.Instance.myScore;
				Label_Number.text = string.Empty + DataManager.Instance.myRank;

				myItem.localScale = item.localScale;
				myItem.gameObject.SetActive(true);
			}
			else
			{
				myItem.gameObject.SetActive(false);
			}
		}

		public void Update()
		{
			if(m_RunCallBack)
			{
				// Unity's Vector3 equality tolerates tiny differences, so this fires once the
				// tween settles on its target.
				if(m_TargetScale == m_Temp.localScale)
				{
					OnFadeOutFinished ();
				}
			}
		}
		public void GameRestart(GameObject btn)
		{
			SoundMgr.Instance.PlaySound (GameDefine.SOUND_CLICK);
			m_Target = GameState.GameStart;
			
			m_AnimType = RANKANIMATION.RANK_END;
			m_RunCallBack = true;

			// Shrinking back to the 0.5 scale set in initUI also leaves m_Temp ready to grow again
			// on the next opening tween.
			m_TargetScale = new Vector3 (0.5f, 0.5f, 1.0f);
			iTween.ScaleTo (m_Temp.gameObject, 
			                iTween.Hash ("scale", m_TargetScale, "time", 0.4f, "easetype", iTween.EaseType.easeInBack));
			BackGround.Instance.FadeOut();
		}

		public void ShowWindow(bool show)
		{
			if(show)
			{
				m_AnimType = RANKANIMATION.RANK_START;
				m_RunCallBack = true;
				m_TargetScale = Vector3.one;
				iTween.ScaleTo (m_Temp.gameObject, 
				                iTween.Hash ("scale", m_TargetScale, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
			}
			else
			{
				Debug.Log ("清理列表");
				m_RankListGrid.DetachChildren();
				for(int i=0;i<Ranklist.Count;i++)
				{
					GameObject.Destroy(Ranklist[i]);
				}
				Ranklist.Clear();
			}
			m_window.gameObject.SetActive (show);
		}

		private void OnFadeOutFinished()
		{
			if(m_AnimType == RANKANIMATION.RANK_END )
			{
				ShowWindow(false);
				Game.Instance.ChangeState(m_Target);
			}
			else if(m_AnimType == RANKANIMATION.RANK_START )
			{
				
			}
			// Resetting the flag here makes the callback run once per tween.
			m_AnimType = RANKANIMATION.RANK_IDLE;
			m_Target = GameState.GameNone;
			m_RunCallBack=false;
		}
	}
}
