using System;
using System.Collections.Generic;

public static class DifficultyLevelsSetup
{
	public static Dictionary<Campaign, Dictionary<Player, lfloat>> DefaultMonsterLevelByScene;
	public static Dictionary<Campaign, Dictionary<Player, Dictionary<MonsterKind, nfloat>>> OvrrideMonsterLevelByScene;

	/// <summary>
	/// Per-difficulty values by DifficultySetting: InitialResources is the wood every player of a level starts with; the
	/// computer's waves (Waves) come FirstWaveDelay seconds into the level, then every DelayBetweenWaves seconds.
	/// </summary>
	public static Dictionary<DifficultySetting, Dictionary<DifficultyLevel, int>> Settings = new Dictionary<DifficultySetting, Dictionary<DifficultyLevel, int>>
	{
		{DifficultySetting.InitialResources, new Dictionary<DifficultyLevel, int>
		{
			{DifficultyLevel.Easy, 300}, {DifficultyLevel.Normal, 250}, {DifficultyLevel.Hard, 200}, {DifficultyLevel.Insane, 150}
		}},
		{DifficultySetting.FirstWaveDelay, new Dictionary<DifficultyLevel, int>
		{
			{DifficultyLevel.Easy, 90}, {DifficultyLevel.Normal, 60}, {DifficultyLevel.Hard, 45}, {DifficultyLevel.Insane, 30}
		}},
		{DifficultySetting.DelayBetweenWaves, new Dictionary<DifficultyLevel, int>
		{
			{DifficultyLevel.Easy, 60}, {DifficultyLevel.Normal, 45}, {DifficultyLevel.Hard, 35}, {DifficultyLevel.Insane, 25}
		}}
	};

	public static int GetSetting(DifficultySetting setting, DifficultyLevel difficulty)
	{
		int value;
		return Settings[setting].TryGetValue(difficulty, out value) ? value : Settings[setting][DifficultyLevel.Normal];
	}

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
