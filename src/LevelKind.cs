/// <summary>
/// Whether a level belongs to the campaign or is endless, with None as default.
/// </summary>
public enum LevelKind
{
    None,
    Campaign,
    Endless,
}
