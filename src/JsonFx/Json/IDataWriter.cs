/*
 * Contract for a serializer that writes an object to a TextWriter and reports its encoding,
 * content type and file extension.
 */
using System.IO;
using System.Text;

namespace JsonFx.Json
{
	public interface IDataWriter
	{
		Encoding ContentEncoding
		{
			get;
		}

		string ContentType
		{
			get;
		}

		string FileExtension
		{
			get;
		}

		void Serialize(TextWriter output, object data);
	}
}
