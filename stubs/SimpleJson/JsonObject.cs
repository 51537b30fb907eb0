// Stand-in for SimpleJson's JsonObject: a dictionary whose ToString gives its JSON (System.Text.Json).
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJson
{
	public class JsonObject : Dictionary<string, object>
	{
		public override string ToString() { return JsonSerializer.Serialize(this); }
	}
}
