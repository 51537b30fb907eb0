/*
 * Fills the child Table with two headers, each parenting ten placeholder items with numbered
 * labels and a crown sprite, then asks the table to lay them out. Only the second header's label
 * text is changed.
 */
using UnityEngine;

public class Lobby : MonoBehaviour {
	public static float headerHeight = 22;
	public static float itemHeight = 52;
	public static float itemPadding = 10;
	private UITable m_table;
	// Use this for initialization
	void Start () {
		m_table = transform.FindChild("Table").GetComponent<UITable>();
		GameObject firstHeader = (GameObject)GameObject.Instantiate(Resources.Load("CustomHeader"));
		firstHeader.transform.parent = m_table.transform;
		firstHeader.transform.localPosition = Vector3.zero;
		firstHeader.transform.localScale = new Vector3(1,1,1);

		for (int i = 0; i < 10; i++) {
			GameObject item = (GameObject)GameObject.Instantiate(Resources.Load("item"));
			item.name = "item"+i.ToString();
			item.transform.parent = firstHeader.transform;
			// Items stack downward below their header: item i sits at -22 - 52*i - 10, so item 2
			// is at -136.
			item.transform.localPosition = new Vector3(0,0-headerHeight-(itemHeight)*i-itemPadding,0);
			item.transform.localScale = new Vector3(1,1,1);
			MyTurnItem turnItem = item.transform.GetComponent<MyTurnItem>();
			turnItem.label1.text = "label"+i*1;
			turnItem.label2.text = "label"+i*2;
			turnItem.label3.text = "label"+i*3;
			turnItem.icon.spriteName = "王冠2";
		}
		GameObject lastHeader = (GameObject)GameObject.Instantiate(Resources.Load("CustomHeader"));
		lastHeader.transform.parent = m_table.transform;
		lastHeader.transform.localScale = new Vector3(1,1,1);
		UILabel label = lastHeader.transform.FindChild("Label").GetComponent<UILabel>();
		label.text = "Your Turn!!!";
		for (int i = 0; i < 10; i++) {
			GameObject item = (GameObject)GameObject.Instantiate(Resources.Load("item"));
			item.name = "item"+i.ToString();
			item.transform.parent = lastHeader.transform;
			item.transform.localPosition = new Vector3(0,0-headerHeight-(itemHeight)*i-itemPadding,0);
			item.transform.localScale = new Vector3(1,1,1);
			MyTurnItem turnItem = item.transform.GetComponent<MyTurnItem>();
			turnItem.label1.text = "label"+i*1;
			turnItem.label2.text = "label"+i*2;
			turnItem.label3.text = "label"+i*3;
			turnItem.icon.spriteName = "王冠2";
		}
		// Requests a table reposition; the second header gets no local position of its own here.
		m_table.repositionNow = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
