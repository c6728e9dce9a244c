/*
 * Runs a mission in which the hero is walked automatically toward a wall plant, with dialog along
 * the way, and control is then returned so the player can destroy it. An Ent boss held in
 * EntKiller stands beside the wall with stationary AI. When the wall dies, the Ent becomes Neutral
 * and walks right through PointOne, PointTwo and PointThree. At each point it waits on
 * WaitForHeroAppearsWith before moving on, and it plays its death animation and is destroyed at
 * LastPoint. A win spawns a fresh EntBoss into the same field, and Win only follows once that new
 * Ent dies.
 */
using System.Collections;
using UnityEngine;

internal class Nature08Scenario : NativeScenario {

    public Node HeroSpawn;
    public Node SpawnPoint;
    public Node SpawnPoint1;
    public Node SpawnPoint2;
    public Node MeetingPoint;
    public Node MeetingPoint1;
    public Node MeetingPoint2;
    public Node PointOne;
    public Node PointTwo;
    public Node PointThree;
    public Node LastPoint;
    public AudioClip helloSound;

    /// <summary>
    /// The field holds the first Ent until WinCondition overwrites it. initialGoal keeps waiting on
    /// whichever instance it received when it was started.
    /// </summary>
    public Monster EntKiller;

    protected override void StartScenario() {
        hero = SpawnHero(Player.Human, HeroSpawn);
        StartCoroutine(MainScenario());
        StartCoroutine(LoseCondition());
        StartCoroutine(WinCondition());
    }

    IEnumerator MainScenario() {
        // The wall plant is on the AgainstAll side, scaled by 1.5, with max HP 1000. Its death is
        // what moves MainScenario on.
        Monster Wall = Spawn(MonsterKind.WallPlant, Player.AgainstAll, SpawnPoint);
        Wall.SetScale(1.5f);
        Wall.attackable.SetMaxHpCinematic(1000);
        EntKiller = Spawn(MonsterKind.EntBoss, Player.AgainstAll, SpawnPoint1, true);
        EntKiller.SetSimpleAi();
        EntKiller.ai.AllowMove = false;
        EntKiller.ai.Enable();
        The.ui.SetCinematicMode(true);
        yield return new WaitForSeconds(1);
        // The local player's hero is pushed right one step per frame until it is within 6 units of
        // the wall. A second loop later closes the gap to 4 units.
        while (Vector3.Distance(SpawnPoint.transform.position, hero.transform.position) > 6)
        {
            The.Players.Local.MoveHero(GraphDirection.Right);
            yield return null;
        }
        yield return StartCoroutine(ShowDialogsList(
            0.5f,
            new DialogConfig(hero, "nature_mis_8_in_1_atara", 2.5f, null, "start"),
            new DialogConfig(hero, "nature_mis_8_in_2_atara", 3.5f, null, "start")
        ));
        yield return new WaitForSeconds(0.5f);
        while (Vector3.Distance(SpawnPoint.transform.position, hero.transform.position) > 4)
        {
            The.Players.Local.MoveHero(GraphDirection.Right);
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(ShowDialogsList(
            0.5f,
            new DialogConfig(hero, "nature_mis_8_in_3_atara", 4, null, "start")
        ));
        yield return new WaitForSeconds(0.5f);
        The.ui.SetCinematicMode(false);
        The.ui.SetGoal("nature_mis_8_goa_1");
        yield return StartCoroutine(WaitForDeath(Wall));

        // initialGoal starts now, so WaitForDeath gets the Ent that is currently in the field.
        StartCoroutine(initialGoal());
        // If the Ent died while the wall still stood, the whole escort section is skipped.
        if (EntKiller.IsAlive())
        {
            EntKiller.SetPlayer(The.Players.GetPlayer(Player.Neutral));
            yield return new WaitForSeconds(1.5f);
            ShowDialog(new DialogConfig(EntKiller, "nature_mis_8_ig_1_ent", 4f));

            yield return new WaitForSeconds(2.5f);
            EntKiller.ai.Disable();
            EntKiller.StartMove(GraphDirection.Right);
            The.ui.SetGoal("nature_mis_8_goa_2");

            // At each waypoint the Ent stops, turns its stationary AI back on and faces the hero.
            // After WaitForHeroAppearsWith(EntBoss, 5) completes, it disables its AI, walks right
            // and says its next line. PointTwo and PointThree repeat this same block.
            yield return StartCoroutine(WaitForUnitAppearsAt(EntKiller, PointOne, 2f));
            EntKiller.StopMove();
            EntKiller.SetSimpleAi();
            EntKiller.ai.AllowMove = false;
            EntKiller.ai.Enable();
            EntKiller.StartLookAtTarget(hero.attackable);
            yield return StartCoroutine(WaitForHeroAppearsWith(MonsterKind.EntBoss, 5f));
            EntKiller.ai.Disable();
            EntKiller.StartMove(GraphDirection.Right);
            ShowDialog(new DialogConfig(EntKiller, "nature_mis_8_ig_2_ent", 2.5f));

            yield return StartCoroutine(WaitForUnitAppearsAt(EntKiller, PointTwo, 2f));
            EntKiller.StopMove();
            EntKiller.SetSimpleAi();
            EntKiller.ai.AllowMove = false;
            EntKiller.ai.Enable();
            EntKiller.StartLookAtTarget(hero.attackable);
            yield return StartCoroutine(WaitForHeroAppearsWith(MonsterKind.EntBoss, 5f));
            EntKiller.ai.Disable();
            EntKiller.StartMove(GraphDirection.Right);
            ShowDialog(new DialogConfig(EntKiller, "nature_mis_8_ig_3_ent", 3f));

            yield return StartCoroutine(WaitForUnitAppearsAt(EntKiller, PointThree, 2f));
            EntKiller.StopMove();
            EntKiller.SetSimpleAi();
            EntKiller.ai.AllowMove = false;
            EntKiller.ai.Enable();
            EntKiller.StartLookAtTarget(hero.attackable);
            yield return StartCoroutine(WaitForHeroAppearsWith(MonsterKind.EntBoss, 5f));
            EntKiller.ai.Disable();
            EntKiller.StartMove(GraphDirection.Right);
            ShowDialog(new DialogConfig(EntKiller, "nature_mis_8_ig_4_ent", 3f));

            yield return StartCoroutine(WaitForUnitAppearsAt(EntKiller, LastPoint, 2f));
            // The death animation flag is raised first. AI and movement stop 0.2 s later, and the
            // unit is destroyed after another 2 s.
            EntKiller.animator.Death = true;
            yield return new WaitForSeconds(0.2f);
            EntKiller.ai.Disable();
            EntKiller.StopMove();
            yield return new WaitForSeconds(2f);
            EntKiller.Destroy();
        }
    }

    IEnumerator initialGoal ()
    {
        yield return StartCoroutine(WaitForDeath(EntKiller));
        The.ui.SetGoal("tut_step_07R_goa_02");
    }

    IEnumerator LoseCondition() {
        yield return StartCoroutine(DefaultLoseCondition());
        The.ui.SetCinematicMode(true);
        yield return new WaitForSeconds(3);
        Lose();
    }

    IEnumerator WinCondition() {
        yield return DefaultWinCondition();
        PreWin();
        // The human player is allowed to spawn again and the goal changes, and then a second
        // EntBoss is spawned into EntKiller.
        The.gameLogic.AllowSpawn(Player.Human);
        The.ui.SetGoal("nature_mis_8_goa_3");
        EntKiller = Spawn(MonsterKind.EntBoss, Player.AgainstAll, null, false, null, false);
        ShowDialog(new DialogConfig(EntKiller, "nature_mis_8_ou_1_ent", 3f));
        // The hero's invulnerability is cleared for this last fight. Collecting resources, moving
        // monsters right and Win all wait until the new Ent dies.
        hero.attackable.ClearInvul();
        yield return StartCoroutine(WaitForDeath(EntKiller)); 
        The.ui.SetCinematicMode(true);
        GameLogic.CollectAllResources();
        MoveAllMonstersToRight();
        yield return new WaitForSeconds(3);
        Win();
    }
}
