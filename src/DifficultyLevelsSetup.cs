using System;
using System.Collections.Generic;

public static class DifficultyLevelsSetup
{
	public static Dictionary<Campaign, Dictionary<Player, lfloat>> DefaultMonsterLevelByScene;
	public static Dictionary<Campaign, Dictionary<Player, Dictionary<MonsterKind, nfloat>>> OvrrideMonsterLevelByScene;

	static DifficultyLevelsSetup()
	{
		DefaultMonsterLevelByScene = new Dictionary<Campaign, Dictionary<Player, lfloat>>
		{
			{Campaign.HumanCampaign, ByPlayer(new lfloat(1, 0.4f) {new Curve(DifficultyLevel.Easy, 2, int.MaxValue, -1), new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 1), new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 2)})},
			{Campaign.NatureCampaign, ByPlayer(new lfloat(1, 0.4f) {new Curve(DifficultyLevel.Easy, 2, int.MaxValue, -1), new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 1), new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 2)})},
			{Campaign.AliensCampaign, ByPlayer(new lfloat(1, 0.4f) {new Curve(DifficultyLevel.Easy, 2, int.MaxValue, -1), new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 1), new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 2)})},
			{Campaign.DemoCampaign, ByPlayer(1)}
		};

		// The bosses keep one level over the rest of the wave from the middle of a campaign on.
		OvrrideMonsterLevelByScene = new Dictionary<Campaign, Dictionary<Player, Dictionary<MonsterKind, nfloat>>>
		{
			{Campaign.HumanCampaign, new Dictionary<Player, Dictionary<MonsterKind, nfloat>>
			{
				{Player.Computer, new Dictionary<MonsterKind, nfloat>
				{
					{MonsterKind.EntBoss, new nfloat {new Curve(12, int.MaxValue, 6, 0.4f)}},
					{MonsterKind.ScorpionBoss, new nfloat {new Curve(12, int.MaxValue, 6, 0.4f)}},
					{MonsterKind.MastadontBoss, new nfloat {new Curve(12, int.MaxValue, 6, 0.4f)}}
				}}
			}}
		};
	}

	static Dictionary<Player, lfloat> ByPlayer(lfloat enemy)
	{
		var result = new Dictionary<Player, lfloat>();
		foreach (Player player in Enum.GetValues(typeof(Player)))
		{
			bool ally = player == Player.Human || player == Player.HumanAlly || player == Player.Network1;
			result[player] = ally ? new lfloat(1, 0.4f) : enemy;
		}
		return result;
	}
}
