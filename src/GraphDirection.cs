/// <summary>
/// Left or right direction along a graph.
/// </summary>
public enum GraphDirection
{
	Left,
	Right
}
