/// <summary>
/// Choices for what happens on defeat: none, resurrect, hero death or restart.
/// </summary>
public enum DefeatMode {
    None,
    Resurrect,
    HeroDeath,
    Restart,
}
