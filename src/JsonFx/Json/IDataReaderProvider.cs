/*
 * Contract for choosing a data reader that matches a content type header.
 */
namespace JsonFx.Json
{
	public interface IDataReaderProvider
	{
		IDataReader Find(string contentTypeHeader);
	}
}
