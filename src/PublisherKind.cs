/// <summary>
/// Publisher the build targets, with Default as the zero value.
/// </summary>
public enum PublisherKind
{
    Default,
    Eva,
    Fog
}
