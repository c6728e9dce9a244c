/// <summary>
/// What an active touch is being used for, such as scrolling, hero control, spells or GUI.
/// </summary>
public enum TouchUsage
{
	Free,
	Scroll,
	MinimapScroll,
	HeroMove,
	HeroMoveByJoystick,
	HeroShoot,
	CustomTouch,
	Spell,
	SignSwitch,
	TwoFingerScroll,
	GUI,
}
