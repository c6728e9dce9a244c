/// <summary>
/// An effect that a MobAnimator starts and stops, optionally aimed at a target.
/// </summary>
public interface IMobAnimatorEffect
{
	void Play(MobAnimator parent, Attackable target = null);
	void Stop(MobAnimator parent, Attackable target = null);
}
