using System;
using System.Security.Cryptography;
using System.Text;
using JsonFx.Json;

/// <summary>
/// Hashes, and the reversible encryption of saves and stored wealth: AES over UTF-8 text with the project's key and the device-bound
/// GlobalSetup.iv, written as base64. Plain JSON is told apart from encrypted text by its opening brace.
/// </summary>
public static class Encryption
{
	static readonly byte[] key = SHA256.HashData (Encoding.UTF8.GetBytes ("LaneGame.Save.Key.2074121925"));
	static readonly byte[] defaultIv = { 100, 221, 56, 37, 249, 255, 60, 199, 57, 0, 233, 122, 123, 95, 95, 5 };

	public static byte[] Md5 (string text)
	{
		return MD5.HashData (Encoding.UTF8.GetBytes (text ?? string.Empty));
	}

	public static byte[] Hash (string text)
	{
		return SHA256.HashData (Encoding.UTF8.GetBytes (text ?? string.Empty));
	}

	public static int HashInt (string text)
	{
		return BitConverter.ToInt32 (Hash (text), 0);
	}

	public static string Serialize (object data)
	{
		return JsonWriter.Serialize (data);
	}

	public static bool IsDecrypted (string text)
	{
		return text.TrimStart ().StartsWith ("{");
	}

	public static string Encrypt (string text)
	{
		using (Aes aes = CreateAes ())
		{
			return Convert.ToBase64String (aes.EncryptCbc (Encoding.UTF8.GetBytes (text), aes.IV));
		}
	}

	/// <summary>
	/// Throws FormatException when the text is not something Encrypt wrote with this device's iv.
	/// </summary>
	public static string Decrypt (string text)
	{
		byte[] data = Convert.FromBase64String (text);
		try
		{
			using (Aes aes = CreateAes ())
			{
				return Encoding.UTF8.GetString (aes.DecryptCbc (data, aes.IV));
			}
		}
		catch (CryptographicException e)
		{
			throw new FormatException ("Cannot decrypt: " + e.Message);
		}
	}

	/// <summary>
	/// Null for empty text, plain JSON as it is, encrypted text decrypted.
	/// </summary>
	public static string AutoDecryptJson (string text)
	{
		if (string.IsNullOrEmpty (text))
		{
			return null;
		}
		return IsDecrypted (text) ? text : Decrypt (text);
	}

	static Aes CreateAes ()
	{
		Aes aes = Aes.Create ();
		aes.Key = key;
		aes.IV = GlobalSetup.iv ?? defaultIv;
		return aes;
	}
}
