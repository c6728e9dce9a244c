/// <summary>
/// Two-state switch for whether bundles are enabled.
/// </summary>
public enum BundlesKind
{
	BundlesDisabled,
	BundlesEnabled,
}
