/*
 * Keeps an amount per wealth type and a set of owned enchants, and guards them with a checksum
 * over both and over LastHeartIncrease. When the object is serialized, the Check property yields a
 * fresh signature. When it is read back, the Check setter only stores the value, and
 * OnDeserialized compares it with a signature of what was actually loaded. Premium is not an
 * amount; it is read from the enchants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

/// <summary>
/// The local copy of the wealth the server keeps (rubies, lives, premium). Stored as JSON whose Check signs the values
/// (JsonHelper), so edited prefs are noticed when read back.
/// </summary>
public class ServerSynchronizedWealth : PlayerWealth
{
	/// <summary>
	/// Lives start at the maximum. Other types count as zero when absent.
	/// </summary>
	public Dictionary<WealthType, int> wealth = new Dictionary<WealthType, int> { { WealthType.LIVES, RubySetup.MaxLives } };
	public List<WealthType> enchants = new List<WealthType> ();

	int readCheck;

	public DateTime LastHeartIncrease { get; set; }

	public int Check
	{
		get { return JsonHelper.Sign (Payload ()); }
		set { readCheck = value; }
	}

	public int Get (WealthType resourceType)
	{
		if (resourceType == WealthType.PREMIUM_ACCOUNT)
		{
			return HasEnchant (resourceType) ? 1 : 0;
		}
		int amount;
		wealth.TryGetValue (resourceType, out amount);
		return amount;
	}

	public void Set (WealthType resourceType, int amount)
	{
		// Only a rise in lives stamps the time; a drop or an equal value leaves it unchanged.
		if (resourceType == WealthType.LIVES && amount > Get (resourceType))
		{
			LastHeartIncrease = DateTime.Now;
		}
		wealth [resourceType] = amount;
	}

	public bool Fits (WealthType resourceType, int value)
	{
		return Get (resourceType) >= value;
	}

	public bool Consume (WealthType resourceType, int value, TransactionType type)
	{
		if (!Fits (resourceType, value))
		{
			return false;
		}
		// Writes straight into the map rather than through Set, so spending lives never touches
		// LastHeartIncrease.
		wealth [resourceType] = Get (resourceType) - value;
		return true;
	}

	public void AddLocally (WealthType key, int amount, TransactionType txType)
	{
		// Goes through Set, so adding lives stamps the time.
		Set (key, Get (key) + amount);
	}

	public bool HasEnchant (WealthType itemType)
	{
		return enchants.Contains (itemType);
	}

	public void GiveEnchant (WealthType itemType)
	{
		if (!enchants.Contains (itemType))
		{
			enchants.Add (itemType);
		}
	}

	public void RemoveEnchant (WealthType itemType)
	{
		enchants.Remove (itemType);
	}

	/// <summary>
	/// Sorted so the same content always gives the same text. Lives 5, no enchants and a zero time
	/// give "LIVES=5||0".
	/// </summary>
	string Payload ()
	{
		return string.Join (";", wealth.OrderBy (p => p.Key).Select (p => p.Key + "=" + p.Value)) + "|" +
			string.Join (";", enchants.OrderBy (e => e)) + "|" + LastHeartIncrease.Ticks;
	}

	[OnDeserializing]
	void OnDeserializing (StreamingContext context)
	{
		JsonHelper.Enter ("wealth");
	}

	[OnDeserialized]
	void OnDeserialized (StreamingContext context)
	{
		// readCheck holds the Check read from the stored JSON, and it is compared only after every
		// member has been loaded.
		JsonHelper.Verify (Payload (), readCheck);
		JsonHelper.Exit ();
	}
}
