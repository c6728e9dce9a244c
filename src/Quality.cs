/// <summary>
/// Graphics quality presets, Half through Fantastic.
/// </summary>
public enum Quality {
	Half,
	Fastest,
	Fast,
	Simple,
	Good,
	Beautiful,
	Fantastic
}
