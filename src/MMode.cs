/// <summary>
/// Eight ways to combine values: add, select or multiply, over all values, the maximum or the
/// minimum.
/// </summary>
public enum MMode {
	AddAll,
	AddMax,
	AddMin,
	SelectMax,
	SelectMin,
	MultiplyAll,
	MultiplyMax,
	MultiplyMin,
}
