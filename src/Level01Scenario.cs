/*
 * Scripts the first level's tutorial. StartScenario spawns the hero and the computer's idle units,
 * shortens the healing cooldown, then starts the lose, win, tutorial and hero-HP coroutines side
 * by side. Tutorial awaits each step in turn, while a few helpers run alongside it.
 * The.ui.AllowHeroMove is shared state: the tutorial clears it, and
 * FollowCameraByRevogirlsToLumbermill loops until it becomes true again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class Level01Scenario : Tutorial
{
	public Node HeroSpawn;
	public BuildingSpawn LumbermillPoint;
	public BuildingSpawn SecondLumbermillPoint;
	public Node ShootTraningPoint;
	public Node ShootTraningSpawnPoint;
	public Node girlsStopPoint;

	/// <summary>
	/// Each node gets one computer ScorpionSmall, and each node in IdleArchers gets one ElfArcher;
	/// an empty list spawns none.
	/// </summary>
	public List<Node> IdleAnts;
	public List<Node> IdleArchers;

	protected override void StartScenario()
	{
		// hero must be set first, because SetHealingCooldown reads hero.SpellContainer.
		hero = SpawnHero(Player.Human, HeroSpawn);
		SetHealingCooldown(0.3f);
		foreach (var idle in IdleAnts)
		{
			Spawn(MonsterKind.ScorpionSmall, Player.Computer, idle, true);
		}

		foreach (var idle in IdleArchers)
		{
			Spawn(MonsterKind.ElfArcher, Player.Computer, idle, true);
		}

		StartCoroutine(LoseCondition());
		StartCoroutine(WinCondition());
		StartCoroutine(Tutorial());

		StartCoroutine(HeroHP());
	}

	/// <summary>
	/// Builds a new config from a clone of the spell's OriginalConfig with CooldownDelay replaced,
	/// for example 0.3, and assigns the MakeLevel result back to spell.config.
	/// </summary>
	void SetHealingCooldown(float newCooldown)
	{
		var spell = hero.SpellContainer.Get(SpellKind.Healing);
		var config = spell.config.OriginalConfig.Clone();
		config.CooldownDelay = newCooldown;
		spell.config = config.MakeLevel();
	}

	/// <summary>
	/// Runs once per frame until hero movement is allowed again. It tracks one friendly non-hero
	/// unit with the camera. When that unit nears the second lumbermill, it stops the unit, lets it
	/// build there, and then shows the level goal.
	/// </summary>
	IEnumerator FollowCameraByRevogirlsToLumbermill()
	{
		The.ui.AllowHeroMove = false;
		Monster firstGirl = null;
		var lumbermillDone = false;
		Timer helpTimeout = null;
		while (The.ui.AllowHeroMove == false)
		{
			// If the tracked unit dies, a new one is picked; if there is none, the camera falls
			// back to the hero.
			if (firstGirl == null || firstGirl.IsAlive() == false)
			{
				Monster closestFriendlyToBase = null;
				foreach (var unit in The.Cells.GetAllUnitsForPlayer(The.Players.Local))
				{
					if (unit.monster != null && unit.monster.IsHero == false)
					{
						// Keeps the unit with the largest x; for units at x = 3 and x = 7, the one
						// at 7 is chosen.
						if (closestFriendlyToBase == null || unit.Position.x > closestFriendlyToBase.attackable.Position.x)
						{
							closestFriendlyToBase = unit.monster;
						}
					}
				}
				if (closestFriendlyToBase != null)
				{
					The.ui.CameraFollowHero(closestFriendlyToBase);
					firstGirl = closestFriendlyToBase;
				}
				else
				{
					The.ui.CameraFollowHero(hero);
				}
			}

			if (firstGirl != null)
			{
				// After this dialog AllowHeroMove is true, so the loop ends at the next while
				// check, once the rest of this iteration has run.
				if (firstGirl.attackable.HpPercent < 0.9f || (helpTimeout != null && helpTimeout.IsEnded()))
				{
					yield return ShowDialog(new DialogConfig(firstGirl, "hum_mis_01_ig_14_revo"));
					The.ui.AllowHeroMove = true;
					yield return new WaitForSeconds(1);
					The.ui.CameraFollowHero(hero);
				}

				// lumbermillDone limits this block to a single run.
				if (!lumbermillDone && Vector3.Distance(firstGirl.attackable.Position, SecondLumbermillPoint.transform.position) < 4)
				{
					firstGirl.ai.Disable();
					firstGirl.StopMove();
					The.ui.CameraFollow(SecondLumbermillPoint.transform);

					var blocker = firstGirl.gameObject.AddComponent<Blocker>();
					blocker.offsetDirection = GraphDirection.Left;
					blocker.includeCategory = UnitCategory.Ground;
					blocker.blockDirection = GraphDirection.Right;
					blocker.blockFriendlies = true;
					blocker.offsetDistance = 1;
					// The 200 wood are added just before the construction step starts.
					The.Players.Local.Increase(ResourceType.Wood, 200);
					The.gameLogic.gui.AnimateMonsterUI(MonsterKind.RevoGirl, false, true);

					yield return StartCoroutine(Tutorial1_LumbermillConstruction(firstGirl, SecondLumbermillPoint, "hum_mis_01_ig_13_nica"));

					// The 10-second timer starts only here, so before the lumbermill is built only
					// a drop below 90% HP can end the loop.
					helpTimeout = new Timer(10);
					lumbermillDone = true;
					Destroy(blocker);
					firstGirl.ai.Enable();

					// The unit may have died during construction, so the goal is shown only while
					// it is alive.
					if (firstGirl.IsAlive())
					{
						The.ui.CameraFollow(firstGirl.transform);
						yield return StartCoroutine(ShowGoal(firstGirl));
						The.ui.CameraFollow(firstGirl.transform);
					}
				}
			}

			yield return null;
		}
	}

	IEnumerator Tutorial()
	{
		The.ui.AllowHeroMove = false;
		yield return StartCoroutine(InitialCinematic());
		// Movement is locked again before the next step group, whatever the previous step left.
		The.ui.AllowHeroMove = false;
		yield return StartCoroutine(Tutorial1_LumbermillConstruction(hero, LumbermillPoint, "hum_mis_01_tut_01"));
		yield return StartCoroutine(Tutorial2_UpgradeTier(hero, "hum_mis_01_tut_02", "tut_step_07R_goa_02"));

		The.ui.AllowHeroMove = false;
		// The research step is skipped when units are researched automatically.
		if (!GlobalSetup.AllowAutoResearchUnits)
		{
			yield return StartCoroutine(Tutorial3_ResearchRevoGirls());
		}
		yield return StartCoroutine(BuildFirstRevogirl(hero));
		// BuildSecondRevogirl and StopGirlsUntilHeroMove are not awaited and run alongside the
		// camera loop.
		StartCoroutine(BuildSecondRevogirl());

		StartCoroutine(StopGirlsUntilHeroMove());
		yield return StartCoroutine(FollowCameraByRevogirlsToLumbermill());
		yield return StartCoroutine(WaitForDialogClose());

		yield return StartCoroutine(Tutorial5_HeroMove(hero, HeroSpawn));

		yield return StartCoroutine(WaitForHeroAppearsAt(ShootTraningPoint));

		// The scorpion appears only once the hero has reached ShootTraningPoint, and it is there
		// before the shooting step starts.
		Spawn(MonsterKind.ScorpionSmall, Player.Computer, ShootTraningSpawnPoint);
		yield return StartCoroutine(Tutorial7_HeroShoot(hero, hero));
		yield return StartCoroutine(Tutorial7_Reinforcements());
	}

	/// <summary>
	/// Attaches a right-blocking Blocker for friendly ground units to girlsStopPoint and registers
	/// it on one of the node's edges. It removes the blocker from that edge before destroying it,
	/// once the hero appears at the point.
	/// </summary>
	IEnumerator StopGirlsUntilHeroMove()
	{
		var blocker = girlsStopPoint.gameObject.AddComponent<Blocker>();
		blocker.blockDirection = GraphDirection.Right;
		blocker.blockFriendlies = true;
		blocker.includeCategory = UnitCategory.Ground;
		var edge = girlsStopPoint.GetAnyEdge();
		edge.AddObject(blocker);
		yield return StartCoroutine(WaitForHeroAppearsAt(girlsStopPoint, 4));
		edge.RemoveObject(blocker);
		Destroy(blocker);
	}

	IEnumerator InitialCinematic()
	{
		The.gameLogic.gui.UpdateSpellButtons();
		The.ui.SetCinematicMode(true);
		yield return new WaitForSeconds(0.5f);
		yield return ShowDialog(new DialogConfig(hero, "hum_mis_01_in_01_vince", 2));
		// Duration 100 keeps this dialog open while the hero walks; it is closed by hand below.
		var dialog = Dialogs.MakeSimple(new DialogConfig(hero, "hum_mis_01_in_02_vince", 100));

		// The hero is pushed right every frame until it is within 5 units of LumbermillPoint, or
		// until the local hero is gone.
		while (The.Players.Local.Hero != null && Vector3.Distance(The.Players.Local.Hero.transform.position, LumbermillPoint.transform.position) > 5)
		{
			The.Players.Local.MoveHero(GraphDirection.Right);
			yield return null;
		}
		yield return new WaitForSeconds(2);
		dialog.Close();
		The.ui.SetCinematicMode(false);
	}

	IEnumerator ShowGoal(Monster speaker)
	{
		// The dialog is not awaited, so the camera pan below runs while it is shown.
		ShowDialog(new DialogConfig(speaker, "hum_mis_01_tut_03", 8));
		yield return new WaitForSeconds(2);

		var natureMain = The.gameLogic.FindAnyBuilding(Player.Computer, BuildingRole.Main);
		The.ui.CameraFollow(natureMain.transform, 30f, 0f);
		The.ui.LockCamera();
		// Reveals a radius of 10 around the computer's main building for the human player while
		// the camera is locked on it.
		The.Players.Human.Vision.UpdateVision(natureMain.transform, 10f);
		yield return new WaitForSeconds(2);
		The.ui.SetGoal("tut_step_07R_goa_02");
		yield return new WaitForSeconds(3);
		The.ui.UnlockCamera();
	}

	IEnumerator LoseCondition()
	{
		yield return StartCoroutine(DefaultLoseCondition());
		The.ui.SetCinematicMode(true);
		yield return new WaitForSeconds(3);
		Lose();
	}

	/// <summary>
	/// Runs from level start; once DefaultWinCondition completes, it moves all monsters right and
	/// calls Win after 3 seconds.
	/// </summary>
	IEnumerator WinCondition()
	{
		yield return DefaultWinCondition();
		PreWin();
		The.ui.SetCinematicMode(true);
		The.ui.SetGoal("win_goa_01");
		MoveAllMonstersToRight();
		yield return new WaitForSeconds(3);
		Win();
	}
}
