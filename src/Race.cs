/// <summary>
/// Factions a unit or object belongs to, plus Neutral and Effects.
/// </summary>
public enum Race
{
    None,
    Human,
    Nature,
    Aliens,
    Neutral,
    Effects,
}
