using System.Collections.Generic;

/// <summary>
/// Tamper check of stored JSON: values are signed with SaveRandom when written and verified when read back while CheckSave is on.
/// A failed check raises WasHacked until ClearHacking.
/// </summary>
public static class JsonHelper
{
	public static int SaveRandom;
	public static bool CheckSave;

	static bool wasHacked;
	static readonly List<string> path = new List<string> ();

	public static bool WasHacked
	{
		get { return wasHacked; }
	}

	public static void ClearHacking ()
	{
		wasHacked = false;
		ClearPath ();
	}

	public static void ClearPath ()
	{
		path.Clear ();
	}

	public static void Enter (string element)
	{
		path.Add (element);
	}

	public static void Exit ()
	{
		if (path.Count > 0)
		{
			path.RemoveAt (path.Count - 1);
		}
	}

	public static int Sign (string data)
	{
		return Encryption.HashInt (SaveRandom + ":" + data);
	}

	public static bool Verify (string data, int signature)
	{
		if (!CheckSave || Sign (data) == signature)
		{
			return true;
		}
		wasHacked = true;
		StatisticCollector.HackingAttempt ("json:" + string.Join ("/", path));
		return false;
	}
}
