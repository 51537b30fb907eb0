/*
 * Lazily created singleton that returns a new response object of the requested kind on each call.
 */
using UnityEngine;

public class NetManager
{
	private static NetManager instance = null;
	public static NetManager Instance {
		get {
			if (instance == null) {
				instance = new NetManager ();
			}
			return instance;
		}
	}
	
	public IResp CreateResp19001 ()
	{
		return new Resp19001 ();
	}
	
	public IResp CreateResp11 ()
	{
		return new Resp11 ();
	}
}
