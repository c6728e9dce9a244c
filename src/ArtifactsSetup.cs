using System.Collections.Generic;

public static class ArtifactsSetup
{
	public static Dictionary<ArtifactKind, ArtifactConfig> Artifacts = new Dictionary<ArtifactKind, ArtifactConfig>
	{
		{ArtifactKind.SteamHelmet, new ArtifactConfig(Race.Human)},
		{ArtifactKind.BrassArmor, new ArtifactConfig(Race.Human)},
		{ArtifactKind.GearAmulet, new ArtifactConfig(Race.Human)},
		{ArtifactKind.PistonBoots, new ArtifactConfig(Race.Human)},
		{ArtifactKind.LeafCrown, new ArtifactConfig(Race.Nature)},
		{ArtifactKind.BarkArmor, new ArtifactConfig(Race.Nature)},
		{ArtifactKind.AmberAmulet, new ArtifactConfig(Race.Nature)},
		{ArtifactKind.MossBoots, new ArtifactConfig(Race.Nature)},
		{ArtifactKind.PlasmaVisor, new ArtifactConfig(Race.Aliens)},
		{ArtifactKind.ForceArmor, new ArtifactConfig(Race.Aliens)},
		{ArtifactKind.CrystalAmulet, new ArtifactConfig(Race.Aliens)},
		{ArtifactKind.GravityBoots, new ArtifactConfig(Race.Aliens)},
	};

	public class ArtifactConfig
	{
		public Race Race;

		public ArtifactConfig(Race race)
		{
			Race = race;
		}
	}
}
