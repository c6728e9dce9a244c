using System;
using System.IO;
using System.Text;

namespace JsonFx.Json
{
	/// <summary>
	/// Defines a contract for reading content into new instances of objects
	/// </summary>
	public interface IDataReader
	{
		#region Properties

		/// <summary>
		/// Gets a list of content types which this deserializer supports
		/// </summary>
		string ContentType { get; } // accept header

		#endregion Properties

		#region Methods

		/// <summary>
		/// data is the target type, and the result must be cast to it.
		/// </summary>
		object Deserialize(TextReader input, System.Type data);

		#endregion Methods
	}

	/// <summary>
	/// Defines a contract for selecting an IDataReader
	/// </summary>
	public interface IDataReaderProvider
	{
		#region Methods

		/// <summary>
		/// Resolves a data reader by content-type if possible.
		/// </summary>
		/// <param name="contentTypeHeader">e.g. text/json, text/javascript, application/xml.text/json</param>
		/// <returns>first data reader which matches a content-type</returns>
		IDataReader Find(string contentTypeHeader);

		#endregion Methods
	}

	/// <summary>
	/// Defines a contract for writing instances of objects to a serialized format
	/// </summary>
	public interface IDataWriter
	{
		#region Properties

		/// <summary>
		/// The encoding, MIME type and file extension of the output.
		/// </summary>
		Encoding ContentEncoding { get; }
		string ContentType { get; }
		string FileExtension { get; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Serializes an object to the supplied output target in a prescribed format
		/// </summary>
		void Serialize(TextWriter output, object data);

		#endregion Methods
	}

	/// <summary>
	/// Defines a contract for selecting an IDataWriter
	/// </summary>
	public interface IDataWriterProvider
	{
		#region Properties

		/// <summary>
		/// Writer returned when Find does not recognise the extension.
		/// </summary>
		IDataWriter DefaultDataWriter {
			get;
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Resolves a data writer by content-type if possible.
		/// </summary>
		/// <param name="extension">file extension</param>
		/// <returns>defautl data writer if extension is not recognized</returns>
		IDataWriter Find(string extension);

		/// <summary>
		/// Resolves a data writer by content-type if possible.
		/// Parses the Accept header for the content types acceptable by the client.
		/// </summary>
		/// <param name="acceptHeader">e.g. Accept: text/json; q=1.0, text/javascript; q=1.0, text/html; q=0.9, */*; q=0.1</param>
		/// <param name="contentTypeHeader">e.g. Content-Type: application/vnd.microsoft+json; charset=UTF-8</param>
		IDataWriter Find(string acceptHeader, string contentTypeHeader);
	
		#endregion Methods
	}

	/// <summary>
	/// Defines a contract to control the JSON serialization of the object.
	/// </summary>
	public interface IJsonSerializable
	{
		#region Methods

		/// <summary>
		/// Defines the contract to read custom serialization from the JSON data format.
		/// </summary>
		void ReadJson(JsonReader reader);

		/// <summary>
		/// Defines the contract to write custom serialization to the JSON data format.
		/// </summary>
		void WriteJson(JsonWriter writer);

		#endregion Methods
	}

  /// <summary>
  /// Encapsulates a method that writes a provided value as a JSON document to a provided JsonWriter
  /// </summary>
  /// <typeparam name="T">type of event data generated</typeparam>
  /// <param name="writer">The JsonWriter used when writing the value</param>
  /// <param name="value">The value being written</param>
    public delegate void WriteDelegate<T>(JsonWriter writer, T value);
}
