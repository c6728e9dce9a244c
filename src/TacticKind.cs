/// <summary>
/// Tactical roles: anti-air, tank or support.
/// </summary>
public enum TacticKind {
    AntiAir,
    Tank,
    Support,
}
