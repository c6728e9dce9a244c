/// <summary>
/// Stores an int XORed with GlobalSetup.pintRandom4 and XORs it again on read, with implicit
/// conversions both ways; a null pint reads as 0.
/// </summary>
[System.Serializable]
public class pint
{
	public int value;

	public pint()
		: this(0)
	{
	}

	public pint(int v)
	{
		value = v ^ GlobalSetup.pintRandom4;
	}

	public int GetValue()
	{
		return value ^ GlobalSetup.pintRandom4;
	}

	public static implicit operator pint(int v)
	{
		return new pint(v);
	}

	public static implicit operator int(pint p)
	{
		return p == null ? 0 : p.GetValue();
	}

	public override string ToString()
	{
		return GetValue().ToString();
	}
}
