/// <summary>
/// Three sets of head, armor, amulet and boots, numbered from 100, 200 and 300; None is 0.
/// </summary>
public enum ArtifactKind
{
	None = 0,

	SteamHelmet = 100,
	BrassArmor = 101,
	GearAmulet = 102,
	PistonBoots = 103,

	LeafCrown = 200,
	BarkArmor = 201,
	AmberAmulet = 202,
	MossBoots = 203,

	PlasmaVisor = 300,
	ForceArmor = 301,
	CrystalAmulet = 302,
	GravityBoots = 303,
}
