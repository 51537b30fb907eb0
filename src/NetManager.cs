using UnityEngine;

/// <summary>
/// Created on first access; it holds no state, and each Create call returns a new response object.
/// </summary>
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
		IResp resp19001 = new Resp19001 ();
		return resp19001;
	}
	
	public IResp CreateResp11 ()
	{
		IResp Resp11 = new Resp11 ();
		return Resp11;
	}
}
