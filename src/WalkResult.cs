/// <summary>
/// Outcome of walking onto a graph object: nothing, blocked or destroyed.
/// </summary>
public enum WalkResult
{
    None,
    Blocked,
    Destroyed,
}
