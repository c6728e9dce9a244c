using UnityEngine;

/// <summary>
/// Counts down real time (Time.realtimeSinceStartup), unaffected by Time.timeScale.
/// </summary>
public class RealTimer : Timer
{
	public RealTimer (float seconds) : base (seconds)
	{
	}

	protected override float Now
	{
		get { return Time.realtimeSinceStartup; }
	}
}
