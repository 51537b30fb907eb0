/*
 * Lets a type read and write its own JSON through the given reader and writer.
 */
namespace JsonFx.Json
{
	public interface IJsonSerializable
	{
		void ReadJson(JsonReader reader);
		void WriteJson(JsonWriter writer);
	}
}
