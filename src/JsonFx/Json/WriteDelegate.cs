/*
 * Callback shape for writing a value of type T through a JsonWriter.
 */
namespace JsonFx.Json
{
	public delegate void WriteDelegate<T>(JsonWriter writer, T value);
}
