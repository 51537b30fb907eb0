/*
 * Shows a buy-confirmation panel for the item named by DataManager.ItemKey. Yes hides the panel
 * and passes the pay code for that key to the native purchase call. No restores any state saved
 * before the purchase, and for tool purchases either starts the round or resumes tool buying.
 * ShowWindow shows only the child named by the item key and fades the background in or out to
 * match. ParseXml is another way to find a pay code, by reading it from a ShopList file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using AssemblyCSharp;
public class UI_Buy{
	private Transform m_Transform;

	static Dictionary<string,int> ba;

	public UI_Buy(){

	}

	// Use this for initialization
	public void Start () {
		m_Transform=UIMgr.Instance.transform.Find("Camera/BuyConfirm/Panel");
		// Uses = rather than +=, so calling Start again replaces the handlers instead of adding
		// more.
		UIEventListener.Get(m_Transform.Find("btn_Yes").gameObject).onClick = OnYesCallBack;
		UIEventListener.Get(m_Transform.Find("btn_No").gameObject).onClick = OnNoCallBack;

	}

	//点击确认购买
	private void OnYesCallBack(GameObject btn){


		ShowWindow(false);
		// Keys without a case here, such as the last-chance keys, only hide the panel.
		switch(DataManager.Instance.ItemKey)
		{
		case "cheap":
			CallJavaInterface.Instance.BuyItem("<PAY_CODE_01>");
			break;
		case "bomb":
			CallJavaInterface.Instance.BuyItem("<PAY_CODE_06>");
			break;
		case "time":
			CallJavaInterface.Instance.BuyItem("<PAY_CODE_07>");
			break;
		case "diamond1":
			CallJavaInterface.Instance.BuyItem("<PAY_CODE_09>");
			break;
		case "diamond2":
			CallJavaInterface.Instance.BuyItem("<PAY_CODE_10>");
			break;
		case "diamond3":
			CallJavaInterface.Instance.BuyItem("<PAY_CODE_11>");
			break;
		case "all":
			CallJavaInterface.Instance.BuyItem("<PAY_CODE_08>");
			break;
		}
	}


	/// <summary>
	/// Raises the no call back event.
	/// 点击取消购买
	/// </summary>
	/// <param name="btn">Button.</param>
	private void OnNoCallBack(GameObject btn){

		// GameNone means no state was saved. The saved state is cleared after use so the next
		// purchase does not reuse it.
		if(DataManager.Instance.StateBeforeBuy!=GameState.GameNone){
			Game.Instance.ChangeState(DataManager.Instance.StateBeforeBuy);
			DataManager.Instance.StateBeforeBuy=GameState.GameNone;
		}

		if(DataManager.Instance.ItemKey=="bomb"||DataManager.Instance.ItemKey=="time"||DataManager.Instance.ItemKey=="all"){
			// For tool purchases, the previous state decides the next step: from the start screen
			// the round begins; from tool buying, tool buying resumes.
			if(Game.Instance.GameoldState==GameState.GameStart){
				Game.Instance.ChangeState(GameState.NotReady);
			}
			else if(Game.Instance.GameoldState==GameState.BuyTool){
			   Game.Instance.BuyToolContinue();
			   }
		}
		ShowWindow(false);


	}

	private void ParseXml()
	{
		Debug.Log ("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaParseXml");

		// Reads the ShopList file from streaming assets. A null XmlResolver stops external
		// references from being resolved while it loads.
		StreamReader sr = File.OpenText(Application.streamingAssetsPath+"/ShopList");
		Debug.Log ("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaParseXml2");
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.XmlResolver = null;
		XDocument doc=XDocument.Load(XmlReader.Create(sr, settings));

		Debug.Log ("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaParseXml3");
		XElement platform = doc.Element ("tortevia");
		Debug.Log ("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaParseXml4");
		// The element under the tortevia root with the same name as the item key holds the pay
		// code that is passed to BuyItem.
		XElement user=platform.Element(DataManager.Instance.ItemKey);
		Debug.Log ("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaParseXml5");
		CallJavaInterface.Instance.BuyItem(user.Value);
		Debug.Log ("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaParseXml6");
	}

	public void ShowWindow(bool show){
		m_Transform.gameObject.SetActive(show);

		//当打开购买页面时，只显示对应的那个正在被购买的物品
		if(m_Transform.Find(DataManager.Instance.ItemKey)!=null){
			m_Transform.Find(DataManager.Instance.ItemKey).gameObject.SetActive(show);
		}

		if(!show){
			BackGround.Instance.FadeOut();

			// When hiding, the scale is set to zero and the grow tween to 0.7 starts at once.
			m_Transform.localScale=Vector3.zero;
			iTween.ScaleTo(m_Transform.gameObject,new Vector3(0.7f,0.7f,1f),0.5f);

		}
		else{
			BackGround.Instance.FadeIn();
		}
	}

}
