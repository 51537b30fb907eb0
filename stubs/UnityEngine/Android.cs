// Stand-in for the Android side: AndroidJavaClass("com.unity3d.player.UnityPlayer") and its
// currentActivity. The activity's billing is not rebuilt: it answers every BuyItem unpaid, on the
// next frame, with BuyItemFailCallBack to the CallJavaInterface object. "share" is logged.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		static readonly Queue<string> paidOrders = new Queue<string>();

		/// <summary>For a test's own use only: the next purchase is answered paid, with this order number.</summary>
		public static void AnswerNextPurchasePaid(string orderNo) { paidOrders.Enqueue(orderNo); }

		public void Call(string methodName, params object[] args)
		{
			Debug.Log("activity: " + methodName + (args.Length > 0 ? " " + args[0] : ""));
			if (methodName != "BuyItem")
				return;
			if (paidOrders.Count > 0)
				Engine.SendNextFrame("CallJavaInterface", "BuyItemSucceedCallBack", paidOrders.Dequeue());
			else
				Engine.SendNextFrame("CallJavaInterface", "BuyItemFailCallBack", "UNPAID");
		}

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() { return new T(); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
