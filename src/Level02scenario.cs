/*
 * Scripts the second level. StartScenario spawns the hero and three computer archers and starts
 * the main, win, lose and hero-HP coroutines. MainScenario creates the ally RevoGirl stored in
 * Nica, plays the intro and then starts Tutorial: cinematic, lumbermill construction by Nica,
 * lumbermill upgrade, tier upgrade, then waves. GirlHP and the win dialogs read Nica, so Nica must
 * be set before they run.
 */
using UnityEngine;
using System.Collections;

class Level02scenario : Tutorial
{
	public BuildingSpawn LumbermillPoint;
	public Node HeroSpawn;
	public Node MeetingPoint;
	public Node CharlieSpawnPoint;
	public Node MonsterSpawn;
	public Node MonsterSpawn1;
	public Node MonsterSpawn2;
	public Node MonsterSpawn3;
	public Node AmbushSpawn;
	public Node AmbushSpawn1;
	public Node AmbushSpawn2;
	public Node AmbushSpawn3;
	public Node AmbushSpawn4;
	public Slot NatureMain;

	Monster Nica;
	private bool upgraded;

	protected override void StartScenario()
	{
		hero = SpawnHero(Player.Human, HeroSpawn);
		Spawn(MonsterKind.ElfArcher, Player.Computer, MonsterSpawn, true);
		Spawn(MonsterKind.ElfArcher, Player.Computer, MonsterSpawn1, true);
		Spawn(MonsterKind.ElfArcher, Player.Computer, MonsterSpawn2, true);

		StartCoroutine(MainScenario());
		StartCoroutine(WinCondition());
		StartCoroutine(LoseCondition());
		StartCoroutine(HeroHP());
	}

	/// <summary>
	/// Enemy waves start only after the tier upgrade step; reinforcements run without being
	/// awaited.
	/// </summary>
	IEnumerator Tutorial()
	{
		yield return StartCoroutine(InitialCinematic());
		yield return StartCoroutine(Tutorial1_LumbermillConstruction(Nica, LumbermillPoint, "hum_mis_02_ig_02_nica"));
		yield return StartCoroutine(Tutorial8_UpgradeLumbermill(LumbermillPoint, hero));
		yield return StartCoroutine(Tutorial2_UpgradeTier(hero, "hum_mis_02_ig_03_vince", "tut_step_07R_goa_02"));
		StartWaves();
		StartCoroutine(Tutorial7_Reinforcements());
	}

	IEnumerator InitialCinematic()
	{
		The.gameLogic.gui.UpdateSpellButtons();
		yield return new WaitForSeconds(0.5f);
		var dialog = Dialogs.MakeSimple(new DialogConfig(hero, "hum_mis_02_ig_01_nica", 100));
		yield return new WaitForSeconds(0.5f);
		// Walks the hero right each frame until it is within 5 units of LumbermillPoint, with the
		// dialog open the whole time.
		while (The.Players.Local.Hero != null && Vector3.Distance(The.Players.Local.Hero.transform.position, LumbermillPoint.transform.position) > 5)
		{
			The.Players.Local.MoveHero(GraphDirection.Right);
			yield return null;
		}
		yield return new WaitForSeconds(1);
		// Ends the cinematic mode that MainScenario switched on.
		The.ui.SetCinematicMode(false);
		dialog.Close();
	}

	IEnumerator MainScenario()
	{
		The.ui.SetCinematicMode(true);
		// Nica gets 2500 max HP, auto-heals at 50 and trails the hero at distance 2.5.
		Nica = Spawn(MonsterKind.RevoGirl, Player.HumanAlly, null);
		Nica.attackable.SetMaxHpCinematic(2500);
		Nica.attackable.AutoHealSpeed = 50;
		Nica.Follow(hero.graphTraveler, 2.5f);
		// Started after Nica is assigned, because GirlHP reads Nica.attackable from its first
		// step.
		StartCoroutine(GirlHP());

		yield return StartCoroutine(WaitForHeroAppearsWith(MonsterKind.RevoGirl));

		yield return StartCoroutine(ShowDialogsList(0.5f,
			new DialogConfig(Nica, "hum_mis_02_in_01_nica", 6, null, "level02_intro"),
			new DialogConfig(hero, "hum_mis_02_in_02_vince", 5.5f, null, "level02_intro"),
			new DialogConfig(Nica, "hum_mis_02_in_03_nica", 2.5f, null, "level02_intro"),
			new DialogConfig(hero, "hum_mis_02_in_04_vince", 3.5f, null, "level02_intro")));

		// The tutorial begins only after the intro dialogs have finished.
		StartCoroutine(Tutorial());
	}

	/// <summary>
	/// Reacts to Nica's health. Below 65% and 45% she comments. Below 25% she becomes invulnerable,
	/// retreats left for 4.5 seconds after her dialog, and waits facing the hero. Above 50% she
	/// rejoins at distance 3, and above 65% her category is restored.
	/// </summary>
	IEnumerator GirlHP()
	{
		yield return new WaitForSeconds(0.05f);
		yield return StartCoroutine(WaitForUnitHpLessPercent(Nica.attackable, 0.65f));
		yield return ShowDialog(new DialogConfig(Nica, "gir_hp_dia_01"));
		yield return StartCoroutine(WaitForUnitHpLessPercent(Nica.attackable, 0.45f));
		yield return ShowDialog(new DialogConfig(Nica, "gir_hp_dia_02"));
		yield return StartCoroutine(WaitForUnitHpLessPercent(Nica.attackable, 0.25f));
		Nica.ai.Disable();
		Nica.attackable.SetInvul();
		Nica.StartMove(GraphDirection.Left);
		yield return ShowDialog(new DialogConfig(Nica, "gir_hp_dia_03", 1.5f));
		yield return new WaitForSeconds(4.5f);
		Nica.StopMove();
		Nica.StartLookAtTarget(hero.attackable);
		yield return StartCoroutine(WaitForUnitHpMorePercent(Nica.attackable, 0.5f));
		Nica.ai.Enable();
		Nica.Follow(hero.graphTraveler, 3);
		yield return ShowDialog(new DialogConfig(Nica, "gir_hp_dia_04"));
		yield return StartCoroutine(WaitForUnitHpMorePercent(Nica.attackable, 0.65f));
		Nica.attackable.RestoreCategory();
		// Restarts itself, so the cycle repeats for the rest of the level, each round opening with
		// the 0.05-second wait.
		StartCoroutine(GirlHP());
	}

	IEnumerator LoseCondition()
	{
		yield return StartCoroutine(DefaultLoseCondition());
		The.ui.SetCinematicMode(true);
		yield return new WaitForSeconds(3);
		Lose();
	}

	/// <summary>
	/// Once DefaultWinCondition completes, it moves all monsters right, plays the closing dialogs
	/// and calls Win.
	/// </summary>
	IEnumerator WinCondition()
	{
		yield return DefaultWinCondition();
		PreWin();
		MoveAllMonstersToRight();
		yield return new WaitForSeconds(1);
		The.ui.SetCinematicMode(true);
		yield return StartCoroutine(ShowDialogsList(0.5f,
			new DialogConfig(Nica, "hum_mis_02_ou_01_nica", 5, null, "win"),
			new DialogConfig(hero, "hum_mis_02_ou_02_vince", 5, null, "win"),
			new DialogConfig(Nica, "hum_mis_02_ou_03_nica", 5, null, "win")));
		yield return new WaitForSeconds(1);
		Win();
	}

	/// <summary>
	/// Overridden to do nothing at level start.
	/// </summary>
	public override void OnStartLevel()
	{
	}
}
