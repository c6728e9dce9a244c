/// <summary>
/// How a random value is drawn: integer, float or by weight, or None.
/// </summary>
public enum RandomType {
    None,
    Integer,
    Float,
    Weight,
};
