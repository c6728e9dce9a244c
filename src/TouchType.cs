/// <summary>
/// Source of a touch: a finger or the left or right mouse button.
/// </summary>
public enum TouchType
{
	Finger = 0,
	MouseLeft = 1,
	MouseRight = 2,
}
