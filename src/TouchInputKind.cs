/// <summary>
/// What a touch resolves to: an absolute position, a graph position, an attackable or a slot.
/// </summary>
public enum TouchInputKind
{
	None,
	AbsolutePosition,
	GraphPosition,
	Attackable,
	Slot,
}
