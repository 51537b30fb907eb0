/// <summary>
/// Holds a ranking-list reply: an id, a description and an array of entries with name, score and
/// place.
/// </summary>
public class Model19002
{
	public int id { get; set; }
	public string desc { get; set; }
	public Body []body { get; set; }

 }
 public class Body
 {
	public string name { get; set; }
	public int score { get; set; }
	
	public int place { get; set; }
}
