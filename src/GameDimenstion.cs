/// <summary>
/// Whether the game runs in 2D or 3D; the names start with an underscore because identifiers cannot
/// begin with a digit.
/// </summary>
public enum GameDimenstion {
	_2D,
	_3D,
}
