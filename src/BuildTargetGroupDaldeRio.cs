/// <summary>
/// Platform groups numbered from 0 (Unknown) upward in declaration order.
/// </summary>
public enum BuildTargetGroupDaldeRio
{
	Unknown,
	Standalone,
	WebPlayer,
	Wii,
	iPhone,
	PS3,
	XBOX360,
	Android,
	NaCl,
	FlashPlayer,
	WP8,
	BB10,
}
