/// <summary>
/// Holds a ranking reply: an id, a description and a body with the player's place.
/// </summary>
public class Model19001
{
	public string id { get; set; }
	public class Body
	{
		public int place { get; set; }
	}
	public Body body { get; set; }
	
	public string desc { get; set; }
}
