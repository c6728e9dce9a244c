/*
 * Runs one mission as Unity coroutines that StartScenario launches together: an intro dialog that
 * ends by setting the goal, a lose branch, a win branch with its outro dialog, and the creep
 * setup. Creep1 places a hidden Ent with 100000 max HP and its AI off next to a saw machine and
 * three girls. Three coroutines can then remove the Ent: the hero approaching it plus 3 s, the
 * saw's HP dropping below 0.99, or 60 s passing. Each one checks IsAlive first, so only the first
 * to fire calls Destroy.
 */
using System.Collections;
using UnityEngine;

internal class Nature05Scenario : NativeScenario {

    public Node HeroSpawn;
    public Node SpawnPoint;
    public Node SpawnPoint1;
    public Node SpawnPoint2;
    public Node SpawnPoint3;
    public Node SpawnPoint4;
    public Node MeetingPoint;
    public Node MeetingPoint1;
    public Node MeetingPoint2;
    public AudioClip helloSound;

    Monster Tree;
    Monster Saw;

    protected override void StartScenario() {
        hero = SpawnHero(Player.Human, HeroSpawn);
        StartCoroutine(MainScenario());
        StartCoroutine(Creep1());
        StartCoroutine(LoseCondition());
        StartCoroutine(WinCondition());
    }

    IEnumerator MainScenario() {
        The.ui.SetCinematicMode(true);
        yield return new WaitForSeconds(1.5f);

        yield return StartCoroutine(ShowDialogsList(
            0.5f,
            new DialogConfig(hero, "nature_mis_5_in_1_atara", 2.5f, null, "start"),
            new DialogConfig(hero, "nature_mis_5_in_2_atara", 4.5f, null, "start")
        ));
        yield return new WaitForSeconds(0.5f);

        The.ui.SetCinematicMode(false);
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
        The.ui.SetCinematicMode(true);
        GameLogic.CollectAllResources();
        MoveAllMonstersToRight();
        yield return new WaitForSeconds(1.5f);

        yield return StartCoroutine(ShowDialogsList(
            0.5f,
            new DialogConfig(hero, "nature_mis_5_ou_1_atara", 3.5f, null, "end"),
            new DialogConfig(hero, "nature_mis_5_ou_2_atara", 3f, null, "end")
        ));
        yield return new WaitForSeconds(0.5f);
 
        Win();
    }

    IEnumerator Creep1() {
        // Спавним дерево
        Tree = Spawn(MonsterKind.Ent, Player.HumanAlly, SpawnPoint, true);
        Tree.attackable.SetMaxHpCinematic(100000f);
        Tree.attackable.HideForced();
        Tree.ai.Disable();

        // TreeLife waits 60 s before it reads Tree, so it acts as the fallback when neither the
        // hero nor the saw triggers the removal first.
        StartCoroutine(TreeLife());

        Saw = Spawn(MonsterKind.SawMachine, Player.ComputerAlly, SpawnPoint1, true);

        // Saw must be assigned before this call. StartCoroutine runs SawHP up to its first yield
        // at once, and that part already reads Saw.attackable.
        StartCoroutine(SawHP());

        Spawn(MonsterKind.RevoGirl, Player.ComputerAlly, SpawnPoint2, true);
        Spawn(MonsterKind.RevoGirl, Player.ComputerAlly, SpawnPoint3, true);
        Spawn(MonsterKind.RevoGirl, Player.ComputerAlly, SpawnPoint4, true);

        // The Ent is used here as the position to approach, with a range of 6, even though it is
        // hidden.
        yield return StartCoroutine(WaitForHeroAppearsAt(Tree, 6));
        yield return new WaitForSeconds(3f);

        if (Tree.IsAlive())
        {
			Tree.Destroy();
		}
    }

	IEnumerator SawHP() {
        yield return StartCoroutine(WaitForUnitHpLessPercent(Saw.attackable, 0.99f));
        // Only the path that finds the Ent still alive shows the dialog. If the 60 s timer or the
        // hero approach destroyed it first, this coroutine ends with nothing shown.
        if (Tree.IsAlive())
        {
            Tree.Destroy();
            yield return ShowDialog(
                new DialogConfig(hero, "nature_mis_5_ig_1_atara", 3.5f)
            );
        }

    }
     IEnumerator TreeLife()
    {
        yield return new WaitForSeconds(60f);
        if (Tree.IsAlive()) Tree.Destroy();
    }
}
