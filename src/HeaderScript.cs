/*
 * Places one Header prefab under ScrollPanel at the top edge of the child Scroll panel's clip
 * region.
 */
using UnityEngine;

public class HeaderScript : MonoBehaviour {
	private UIPanel m_scroll;
	// Use this for initialization
	void Start () {
		m_scroll = GameObject.Find ("ScrollPanel").GetComponent<UIPanel>();
		GameObject header = (GameObject)GameObject.Instantiate(Resources.Load("Header"));
		GameObject scrollObj = transform.FindChild("Scroll").gameObject;
		UIPanel scroll = scrollObj.GetComponent<UIPanel>();
		float y = scrollObj.transform.localPosition.y;
		float w = scroll.baseClipRegion.z;
		float h = scroll.baseClipRegion.w;
		Debug.Log(			"width=" + w+" height = " + h+"y = "+y);
		header.transform.parent = m_scroll.transform;
		// The top edge is the panel's y plus half the clip height; y 100 with height 400 gives
		// 300.
		header.transform.localPosition = new Vector3(0,y+h/2,0);
		header.transform.localScale = new Vector3(1,1,1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
