/// <summary>
/// Kinds of gift; LIFE is the only member.
/// </summary>
public enum GiftType
{
	LIFE
}
