/*
 * Runs a mission whose coroutines StartScenario launches together. The intro dialog ends by
 * handing control back and setting the goal. LoseCondition and WinCondition each wait on the
 * default checks. Two setup coroutines place the enemies. Eight RevoGirls at SpawnPoint through
 * SpawnPoint7 get the simple AI with movement disallowed and turn to face the hero. Four Hammers
 * are split two each between SpawnPoint8 and SpawnPoint9. On a win, resources are collected, every
 * monster is moved right, and two outro lines play before Win.
 */
using System.Collections;
using UnityEngine;

internal class Nature07Scenario : NativeScenario {

    public Node HeroSpawn;
    public Node SpawnPoint;
    public Node SpawnPoint1;
    public Node SpawnPoint2;
    public Node SpawnPoint3;
    public Node SpawnPoint4;
    public Node SpawnPoint5;
    public Node SpawnPoint6;
    public Node SpawnPoint7;
    public Node SpawnPoint8;
    public Node SpawnPoint9;
    public Node MeetingPoint;
    public Node MeetingPoint1;
    public Node MeetingPoint2;
    public AudioClip helloSound;

    protected override void StartScenario() {
        hero = SpawnHero(Player.Human, HeroSpawn);
        StartCoroutine(MainScenario());
        // Both Creep coroutines end in yield break without waiting, so every unit is spawned
        // inside these StartCoroutine calls, after the hero already exists.
        StartCoroutine(Creep1());
        StartCoroutine(Creep2());
        StartCoroutine(LoseCondition());
        StartCoroutine(WinCondition());
    }

    IEnumerator MainScenario() {
        The.ui.SetCinematicMode(true);
        yield return new WaitForSeconds(1.5f);

        yield return StartCoroutine(ShowDialogsList(
            0.5f,
            new DialogConfig(hero, "nature_mis_7_in_1_atara", 3f, null, "start"),
            new DialogConfig(hero, "nature_mis_7_in_2_atara", 3.5f, null, "start")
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
        The.ui.SetCinematicMode(true);
        // Cinematic mode is switched on here before PreWin. The resource collection and the move
        // to the right both run before the 1.5 s pause and the outro dialogs.
        PreWin();
        GameLogic.CollectAllResources();
        MoveAllMonstersToRight();
        yield return new WaitForSeconds(1.5f);

        yield return StartCoroutine(ShowDialogsList(
            0.5f,
            new DialogConfig(hero, "nature_mis_7_ou_1_atara", 5.5f, null, "end"),
            new DialogConfig(hero, "nature_mis_7_ou_2_atara", 4f, null, "end")
        ));
        yield return new WaitForSeconds(2);

        Win();
    }
    
    IEnumerator Creep1 ()
    {
        // For each girl, AllowMove is cleared before the AI is enabled, so the simple AI runs
        // without letting her leave her spawn node. The same five steps repeat for all eight.
        Monster girl = Spawn(MonsterKind.RevoGirl, Player.ComputerAlly, SpawnPoint, true);
        girl.SetSimpleAi();
        girl.ai.AllowMove = false;
        girl.ai.Enable();
        // The girls read hero.attackable right away. This works because StartScenario assigns hero
        // before it starts this coroutine.
        girl.StartLookAtTarget(hero.attackable);

        Monster girl1 = Spawn(MonsterKind.RevoGirl, Player.ComputerAlly, SpawnPoint1, true);
        girl1.SetSimpleAi();
        girl1.ai.AllowMove = false;
        girl1.ai.Enable();
        girl1.StartLookAtTarget(hero.attackable);

        Monster girl2 = Spawn(MonsterKind.RevoGirl, Player.ComputerAlly, SpawnPoint2, true);
        girl2.SetSimpleAi();
        girl2.ai.AllowMove = false;
        girl2.ai.Enable();
        girl2.StartLookAtTarget(hero.attackable);

        Monster girl3 = Spawn(MonsterKind.RevoGirl, Player.ComputerAlly, SpawnPoint3, true);
        girl3.SetSimpleAi();
        girl3.ai.AllowMove = false;
        girl3.ai.Enable();
        girl3.StartLookAtTarget(hero.attackable);

        Monster girl4 = Spawn(MonsterKind.RevoGirl, Player.ComputerAlly, SpawnPoint4, true);
        girl4.SetSimpleAi();
        girl4.ai.AllowMove = false;
        girl4.ai.Enable();
        girl4.StartLookAtTarget(hero.attackable);

        Monster girl5 = Spawn(MonsterKind.RevoGirl, Player.ComputerAlly, SpawnPoint5, true);
        girl5.SetSimpleAi();
        girl5.ai.AllowMove = false;
        girl5.ai.Enable();
        girl5.StartLookAtTarget(hero.attackable);

        Monster girl6 = Spawn(MonsterKind.RevoGirl, Player.ComputerAlly, SpawnPoint6, true);
        girl6.SetSimpleAi();
        girl6.ai.AllowMove = false;
        girl6.ai.Enable();
        girl6.StartLookAtTarget(hero.attackable);

        Monster girl7 = Spawn(MonsterKind.RevoGirl, Player.ComputerAlly, SpawnPoint7, true);
        girl7.SetSimpleAi();
        girl7.ai.AllowMove = false;
        girl7.ai.Enable();
        girl7.StartLookAtTarget(hero.attackable);
        yield break;
    }

    IEnumerator Creep2 ()
    {
        // Two Hammers share SpawnPoint8 and two share SpawnPoint9.
        Spawn(MonsterKind.Hammer, Player.ComputerAlly, SpawnPoint8, true);
        Spawn(MonsterKind.Hammer, Player.ComputerAlly, SpawnPoint8, true);
        Spawn(MonsterKind.Hammer, Player.ComputerAlly, SpawnPoint9, true);
        Spawn(MonsterKind.Hammer, Player.ComputerAlly, SpawnPoint9, true);
        yield break;
    }

}
