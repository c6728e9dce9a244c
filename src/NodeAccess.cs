/// <summary>
/// Who may use a node: everyone (0), only mobs (1) or nobody (2).
/// </summary>
public enum NodeAccess
{
    All = 0,
    OnlyMobs = 1,
    None = 2,
}
