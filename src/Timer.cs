using UnityEngine;

/// <summary>
/// Counts down game time (Time.time, which stops while the game is paused).
/// </summary>
public class Timer
{
	readonly float endTime;

	public Timer (float seconds)
	{
		endTime = Now + seconds;
	}

	protected virtual float Now
	{
		get { return Time.time; }
	}

	public float Left ()
	{
		return Mathf.Max (0, endTime - Now);
	}

	public bool IsEnded ()
	{
		return Now >= endTime;
	}
}
