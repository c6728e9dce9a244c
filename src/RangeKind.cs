/// <summary>
/// Whether a range is measured from an object's border or its center.
/// </summary>
public enum RangeKind
{
    Border,
    Center,
}
