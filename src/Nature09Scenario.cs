/*
 * Runs a mission as four coroutines that StartScenario launches together. The intro dialog, played
 * in cinematic mode, ends by setting the goal. LoseCondition waits on the default lose check and
 * calls Lose after 3 s. WinCondition waits on the default win check, collects resources, moves
 * every monster right and plays two outro lines before Win. Creep1 places ten ComputerAlly units
 * in one step.
 */
using System.Collections;
using UnityEngine;

internal class Nature09Scenario : NativeScenario {

    public Node HeroSpawn;
    public Node SpawnPoint;
    public Node SpawnPoint1;
    public Node SpawnPoint2;
    public Node SpawnPoint3;
    public Node SpawnPoint4;
    public Node SpawnPoint5;
    public Node MeetingPoint;
    public Node MeetingPoint1;
    public Node MeetingPoint2;
    public AudioClip helloSound;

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
            new DialogConfig(hero, "nature_mis_9_in_1_atara", 3.5f, null, "start"),
            new DialogConfig(hero, "nature_mis_9_in_2_atara", 4.5f, null, "start")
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
        // Cinematic mode is switched on before PreWin, and the outro dialogs start 1.5 s after the
        // monsters are sent right.
        The.ui.SetCinematicMode(true);
        PreWin();
        GameLogic.CollectAllResources();
        MoveAllMonstersToRight();
        yield return new WaitForSeconds(1.5f);

        yield return StartCoroutine(ShowDialogsList(
            0.5f,
            new DialogConfig(hero, "nature_mis_9_ou_1_atara", 4f, null, "end"),
            new DialogConfig(hero, "nature_mis_9_ou_2_atara", 2.5f, null, "end")
        ));
        yield return new WaitForSeconds(2);

        Win();
    }
    
    IEnumerator Creep1 ()
    {
        // Six Hammers are placed in pairs at SpawnPoint, SpawnPoint1 and SpawnPoint2, followed by
        // one RevoGirl at each of SpawnPoint3 to SpawnPoint5.
        Spawn(MonsterKind.Hammer, Player.ComputerAlly, SpawnPoint, true);
        Spawn(MonsterKind.Hammer, Player.ComputerAlly, SpawnPoint, true);
        Spawn(MonsterKind.Hammer, Player.ComputerAlly, SpawnPoint1, true);
        Spawn(MonsterKind.Hammer, Player.ComputerAlly, SpawnPoint1, true);
        Spawn(MonsterKind.Hammer, Player.ComputerAlly, SpawnPoint2, true);
        Spawn(MonsterKind.Hammer, Player.ComputerAlly, SpawnPoint2, true);
        Spawn(MonsterKind.RevoGirl, Player.ComputerAlly, SpawnPoint3, true);
        Spawn(MonsterKind.RevoGirl, Player.ComputerAlly, SpawnPoint4, true);
        Spawn(MonsterKind.RevoGirl, Player.ComputerAlly, SpawnPoint5, true);
        // The saw machine shares SpawnPoint3 with a girl. Because of yield break, all ten units
        // are spawned inside the StartCoroutine call.
        Spawn(MonsterKind.SawMachine, Player.ComputerAlly, SpawnPoint3, true);
        yield break;
    }

}
