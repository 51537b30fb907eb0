/*
 * Contract for a reader that names its content type and deserializes text into a requested type.
 */
using System;
using System.IO;

namespace JsonFx.Json
{
	public interface IDataReader
	{
		string ContentType
		{
			get;
		}

		object Deserialize(TextReader input, Type data);
	}
}
