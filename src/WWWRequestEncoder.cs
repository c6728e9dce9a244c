using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// The wire format of the game's web server. A request is a POST form to request.url with one field per public field of the request
/// (strings as they are, numbers invariant, enums by name, dates ISO 8601, lists and objects as JSON), an array request adding the
/// list as JSON in the field "items". The server answers JSON; an error answer is {"error": "...", "code": n}, thrown as Error.
/// </summary>
public static class WWWRequestEncoder
{
	class ErrorReply
	{
		public string error;
		public int code;
	}

	public static WWWRequest EncodeRequestWWWPost (Request request)
	{
		if (request == null)
		{
			return null;
		}
		return new WWWRequest (new WWW (request.url, EncodeForm (request)));
	}

	public static WWWRequest EncodeRequestWWWPostArray<T> (Request request, List<T> list)
	{
		if (request == null)
		{
			return null;
		}
		WWWForm form = EncodeForm (request);
		form.AddField ("items", JsonWriter.Serialize (list));
		return new WWWRequest (new WWW (request.url, form));
	}

	static WWWForm EncodeForm (Request request)
	{
		WWWForm form = new WWWForm ();
		foreach (FieldInfo field in request.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.Name == "url")
			{
				continue;
			}
			string value = EncodeValue (field.GetValue (request));
			if (value != null)
			{
				form.AddField (field.Name, value);
			}
		}
		return form;
	}

	static string EncodeValue (object value)
	{
		if (value == null || value is string)
		{
			return (string)value;
		}
		if (value is bool)
		{
			return (bool)value ? "true" : "false";
		}
		if (value is DateTime)
		{
			return ((DateTime)value).ToString ("o", CultureInfo.InvariantCulture);
		}
		if (value is IConvertible)
		{
			return Convert.ToString (value, CultureInfo.InvariantCulture);
		}
		return JsonWriter.Serialize (value);
	}

	/// <summary>
	/// Default when the request failed or the answer is empty.
	/// </summary>
	public static T DecodeResponse<T> (WWWRequest request)
	{
		string text = ResponseText (request);
		if (text == null)
		{
			return default(T);
		}
		return JsonReader.Deserialize<T> (text);
	}

	/// <summary>
	/// An empty list when the request failed or the answer is empty.
	/// </summary>
	public static List<T> DecodeResponseArray<T> (WWWRequest request)
	{
		string text = ResponseText (request);
		if (text == null)
		{
			return new List<T> ();
		}
		return JsonReader.Deserialize<List<T>> (text) ?? new List<T> ();
	}

	static string ResponseText (WWWRequest request)
	{
		if (request == null || request.www == null || !string.IsNullOrEmpty (request.www.error))
		{
			return null;
		}
		string text = request.www.text;
		if (string.IsNullOrWhiteSpace (text))
		{
			return null;
		}
		if (text.TrimStart ().StartsWith ("{"))
		{
			ErrorReply reply = JsonReader.Deserialize<ErrorReply> (text);
			if (reply != null && !string.IsNullOrEmpty (reply.error))
			{
				throw new Error (reply.code, reply.error);
			}
		}
		return text;
	}

	public static string ByteArrayToHexString (byte[] bytes)
	{
		StringBuilder hex = new StringBuilder (bytes.Length * 2);
		foreach (byte b in bytes)
		{
			hex.Append (b.ToString ("x2"));
		}
		return hex.ToString ();
	}
}
