/*
 * Events are kept as string dictionaries in a shared list. They are sent as one batch when fifty
 * pile up or on quit, tagged with a per-run session id and the device id. Init should run first so
 * that the session id is set and the start event is logged.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Gathers game events and posts them as JSON to GlobalSetup.StatisticsPath. An event of level 1 (errors, hacking, authorisation,
/// important events) or 2 (the rest) is kept while its level is at most GlobalSetup.LevelOfStatistic.
/// </summary>
public static class StatisticCollector
{
	const int FlushSize = 50;

	static readonly List<Dictionary<string, string>> events = new List<Dictionary<string, string>> ();
	static bool initialized;
	static string session;

	public static void Init ()
	{
		if (initialized)
		{
			return;
		}
		initialized = true;
		// The "N" format gives 32 hex digits with no dashes.
		session = Guid.NewGuid ().ToString ("N");
		Add (1, "start", "platform", Application.platform.ToString ());
	}

	public static void GenericEvent (string name, bool important)
	{
		Add (important ? 1 : 2, name);
	}

	public static void PanelOpened (WindowPanelUnlock.PanelType panelType)
	{
		Add (2, "panel_opened", "panel", panelType.ToString ());
	}

	public static void Researched (string name, Player player)
	{
		Add (2, "researched", "name", name, "player", player.ToString ());
	}

	public static void HackingAttempt (string element)
	{
		Add (1, "hacking", "element", element);
	}

	public static void Error (LogType type, string message, string stackTrace)
	{
		Add (1, "error", "type", type.ToString (), "message", message, "stack", stackTrace);
	}

	public static void ReportConsume (WealthType type, int delta, int balance, TransactionType txType)
	{
		Add (2, "wealth", "type", type.ToString (), "delta", delta.ToString (), "balance", balance.ToString (), "reason", txType.ToString ());
	}

	public static void SaveInfo (string localHash, string lastRemoteHash, string serverHash, string description, string decision)
	{
		Add (2, "save_info", "local", localHash, "lastRemote", lastRemoteHash, "server", serverHash, "description", description, "decision", decision);
	}

	public static void PlayerAuthorized (AuthData auth, SaveProgressState saveState, int rubies, string partner)
	{
		Add (1, "authorized", "player", PlayerKey (auth), "local", saveState.localSaveHash, "remote", saveState.remoteSaveHash,
			"rubies", rubies.ToString (), "partner", partner);
	}

	public static void ApplicationQuit (AuthData auth)
	{
		Add (1, "quit", "player", PlayerKey (auth));
		// Sends the remaining events at once instead of waiting for fifty.
		Flush ();
	}

	public static void Flush ()
	{
		// An empty list sends nothing.
		if (events.Count == 0)
		{
			return;
		}
		WWWForm form = new WWWForm ();
		form.AddField ("session", session ?? string.Empty);
		form.AddField ("device", GlobalSetup.DeviceID ?? string.Empty);
		form.AddField ("events", JsonWriter.Serialize (events));
		// The list is cleared once serialized, so events added afterwards start the next batch.
		events.Clear ();
		// The response is not read.
		new WWW (GlobalSetup.StatisticsPath, form);
	}

	static string PlayerKey (AuthData auth)
	{
		// Empty when there is no auth; otherwise the login token is reported only as the result of
		// Encryption.HashInt.
		return auth == null ? string.Empty : Encryption.HashInt (auth.loginToken).ToString ();
	}

	static void Add (int level, string name, params string[] pairs)
	{
		if (!GlobalSetup.StatisticEnabled || level > GlobalSetup.LevelOfStatistic)
		{
			return;
		}
		// The time is in UTC, in the round-trip ISO 8601 form.
		Dictionary<string, string> e = new Dictionary<string, string> { { "event", name }, { "time", DateTime.UtcNow.ToString ("o") } };
		// pairs alternate key and value. A trailing key with no value is dropped, and a repeated
		// key keeps its last value, even over "event" or "time".
		for (int i = 0; i + 1 < pairs.Length; i += 2)
		{
			e [pairs [i]] = pairs [i + 1];
		}
		events.Add (e);
		// For example, the 50th kept event triggers a send.
		if (events.Count >= FlushSize)
		{
			Flush ();
		}
	}
}
