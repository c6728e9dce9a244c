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
			{Campaign.HumanCampaign, ByPlayer(CampaignEnemy())},
			{Campaign.NatureCampaign, ByPlayer(CampaignEnemy())},
			{Campaign.AliensCampaign, ByPlayer(CampaignEnemy())},
			{Campaign.DemoCampaign, ByPlayer(1)}
		};

		// From scene 12 on, the bosses of the human campaign follow a curve of their own, whatever the difficulty.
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

	/// <summary>
	/// The campaigns' enemy level: one below on Easy, one or two above on Hard and Insane.
	/// </summary>
	static lfloat CampaignEnemy()
	{
		return new lfloat(1, 0.4f) {new Curve(DifficultyLevel.Easy, 2, int.MaxValue, -1), new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 1), new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 2)};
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
