/// <summary>
/// Role of a node: waypoint, camera point or other.
/// </summary>
public enum NodeKind {
    Waypoint,
    Camera,
    Other,
}
