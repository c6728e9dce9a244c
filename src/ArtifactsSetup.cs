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

	/// <summary>
	/// What a unit kind may drop when it dies: its race's artifacts, by their chance at a level's index. Each campaign's bosses
	/// drop the artifacts of the race that fights them.
	/// </summary>
	public static Dictionary<MonsterKind, ArtifactsDropConfig> Drops = new Dictionary<MonsterKind, ArtifactsDropConfig>();

	static ArtifactsSetup()
	{
		foreach (MonsterKind boss in System.Enum.GetValues(typeof(MonsterKind)))
		{
			if (!boss.ToString().EndsWith("Boss"))
				continue;
			var drop = new ArtifactsDropConfig();
			foreach (ArtifactKind artifact in Artifacts.Keys)
				drop[artifact] = new lfloat(0.2f, 0);
			Drops[boss] = drop;
		}
	}

	public class ArtifactConfig
	{
		public Race Race;

		public ArtifactConfig(Race race)
		{
			Race = race;
		}
	}
}
