// Stand-in for JsonFx's JsonReader and JsonWriter: names only, as IJsonSerializable names them.
namespace JsonFx.Json
{
	public class JsonReader { }

	public class JsonWriter { }
}
