/*
 * Binds one list-row prefab's labels, icon and button by child name when it starts, so other code
 * can fill them in.
 */
using UnityEngine;
public class MyTurnItem : MonoBehaviour
{
    public UILabel label1;
    public UISprite icon;
    public UILabel label2;
    public UILabel label3;
    public UIButton actionBtn;

    void Start()
    {
        // Each child must exist under this exact name, or FindChild returns null and GetComponent
        // throws.
        label1 = transform.FindChild("Label1").GetComponent<UILabel>();
        label2 = transform.FindChild("Label2").GetComponent<UILabel>();
        label3 = transform.FindChild("Label3").GetComponent<UILabel>();
        actionBtn = transform.FindChild("Btn").GetComponent<UIButton>();
        icon = transform.FindChild("Icon").GetComponent<UISprite>();

    }

    void OnClick()
    {
    }

    void Update()
    {
    }

}
