/*
 * Runs a mission built around a neutral Ent boss, referred to as Ape, that starts beside a cage.
 * Coroutines and plain setup calls launched together from StartScenario share the Cr1, Cr2, Saw
 * and Ape fields. Two copters patrol between MeetingPoint and MeetingPoint1 until one is hurt or
 * the hero comes near. A saw boss heads for MeetingPoint2. Ape becomes a HumanAlly either when the
 * cage falls or when the saw reaches that point. The mission is lost through the default lose
 * check or through Ape dying (LoseCondition2). It is won through the default win check, and only
 * if Ape is still alive.
 */
using System.Collections;
using UnityEngine;

internal class Nature06Scenario : NativeScenario {

    public Node HeroSpawn;
    public Node SpawnPoint;
    public Node SpawnPoint1;
    public Node SpawnPoint2;
    public Node MeetingPoint;
    public Node MeetingPoint1;
    public Node MeetingPoint2;
    public BuildingSpawn Cage1;
    public AudioClip helloSound;

    Monster Cr1;
    Monster Cr2;
    Monster Saw;
    Monster Ape;

    protected override void StartScenario() {
        hero = SpawnHero(Player.Human, HeroSpawn);
        StartCoroutine(MainScenario());
        // Creep1 and Creep2 are plain methods. Each spawns a copter and starts its named patrol
        // plus two watchers that can stop it.
        Creep1();
        Creep2();
        // Creep3 assigns Saw before its first yield, so the field is already set when TrapedUnits
        // later checks Saw.IsAlive.
        StartCoroutine(Creep3());
        StartCoroutine(TrapedUnits());
        StartCoroutine(LoseCondition());
        // LoseCondition2 passes Ape to WaitForDeath as soon as it starts. It therefore has to be
        // started after TrapedUnits, which assigns Ape before its first yield.
        StartCoroutine(LoseCondition2());
        StartCoroutine(WinCondition());
    }

    IEnumerator MainScenario() {
        The.ui.SetCinematicMode(true);
        yield return new WaitForSeconds(1.5f);

        yield return StartCoroutine(ShowDialogsList(
            0.5f,
            new DialogConfig(hero, "nature_mis_6_in_1_atara", 4.5f, null, "start"),
            new DialogConfig(hero, "nature_mis_6_in_2_atara", 4f, null, "start")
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

    IEnumerator LoseCondition2()
    {
        yield return StartCoroutine(WaitForDeath(Ape));
        The.ui.SetGoal("los_goa_01");
        yield return new WaitForSeconds(2f);
        The.ui.SetCinematicMode(true);
        yield return StartCoroutine(ShowDialogsList(
            0.5f,
            new DialogConfig(hero, "nature_mis_6_ou_1_atara", 2.5f, null, "end2"),
            new DialogConfig(hero, "nature_mis_6_ou_2_atara", 4f, null, "end2")
        ));
        yield return new WaitForSeconds(3);
        Lose();
    }

    IEnumerator WinCondition()
    {
        yield return DefaultWinCondition();
        The.ui.SetCinematicMode(true);
        // If Ape is dead, this block is skipped and cinematic mode stays on. LoseCondition2 ends
        // that case with Lose.
        if (Ape.IsAlive())
        {
            PreWin();
            GameLogic.CollectAllResources();
            MoveAllMonstersToRight();
            yield return new WaitForSeconds(1.5f);
            Ape.StartLookAtTarget(hero.attackable);

            yield return new WaitForSeconds(1.5f);
            yield return StartCoroutine(ShowDialogsList(
                0.5f,
                new DialogConfig(Ape, "nature_mis_6_ou_3_ape", 3.5f, null, "end"),
                new DialogConfig(Ape, "nature_mis_6_ou_4_ape", 3f, null, "end"),
                new DialogConfig(hero, "nature_mis_6_ou_5_atara", 3f, null, "end")
            ));
            yield return new WaitForSeconds(2);
            Win();
        }
    }

    IEnumerator TrapedUnits()
    {
        Ape = Spawn(MonsterKind.EntBoss, Player.Neutral, SpawnPoint, true);
        yield return StartCoroutine(WaitForHeroAppearsAt(MeetingPoint2, 10f));

        yield return StartCoroutine(ShowDialogsList(
            0.5f,
            new DialogConfig(Ape, "nature_mis_6_ig_1_ape", 2.5f, null, "mid"),
            new DialogConfig(hero, "nature_mis_6_ig_2_atara", 2.5f, null, "mid"),
            new DialogConfig(Ape, "nature_mis_6_ig_3_ape", 3f, null, "mid")
        ));

        // The cage building is handed to the ComputerAlly player before the wait for its
        // destruction at the Cage1 slot begins.
        Cage1.slot.buildingSpawn.building.attackable.SetPlayer(The.Players.GetPlayer(Player.ComputerAlly));
        yield return StartCoroutine(WaitForBuildingDestructedAtSlot(Cage1));

        // The ownership check avoids repeating the switch when Creep3 has already made Ape a
        // HumanAlly after the saw reached MeetingPoint2.
        if (Ape.attackable.player != The.Players.GetPlayer(Player.HumanAlly))
        {
            Ape.SetPlayer(The.Players.GetPlayer(Player.HumanAlly));
        }
        // Once freed, Ape walks right and a living saw is sent left.
        Ape.StartMove(GraphDirection.Right);
        if (Saw.IsAlive())
        {
            Saw.StartMove(GraphDirection.Left);
        }
        yield return new WaitForSeconds(1f);
        ShowDialog(new DialogConfig(Ape, "nature_mis_6_ig_4_ape", 3.5f));
        The.ui.SetGoal("nature_mis_6_ig_1_goa");
    }

    void Creep1()
    {
        Cr1 = Spawn(MonsterKind.SteamoCopter, Player.ComputerAlly);
        // The patrol is started by name because Unity's StopCoroutine(string), used in Stop1, only
        // stops coroutines that were started by name.
        this.StartCoroutine("PatroleStep1");

        StartCoroutine(CR1HP());
        StartCoroutine(CR1Distance());
    }

    IEnumerator CR1HP()
    {
        yield return StartCoroutine(WaitForUnitHpLessPercent(Cr1.attackable, 0.99f));
        // Stop1 can be reached from both CR1HP and CR1Distance. Whichever finishes first halts the
        // patrol. The later call clears the target again and has no named patrol left to stop.
        Stop1();       
    }

    IEnumerator CR1Distance()
    {
        yield return StartCoroutine(WaitForHeroAppearsAt(Cr1, 2));
        Stop1();        
    }

    void Stop1 ()
    {
        Cr1.ClearTargetNode();
        StopCoroutine("PatroleStep1");
    }

    IEnumerator PatroleStep1()
    {
        // IsAlive is only rechecked after a full round trip: MeetingPoint, a 3 s pause,
        // MeetingPoint1, then another 3 s pause.
        while (Cr1.IsAlive())
        {
            Cr1.SetTargetNode(MeetingPoint);
            yield return StartCoroutine(WaitForUnitAppearsAt(Cr1, MeetingPoint, 1f));
            yield return new WaitForSeconds(3f);
            Cr1.SetTargetNode(MeetingPoint1);
            yield return StartCoroutine(WaitForUnitAppearsAt(Cr1, MeetingPoint1, 1f));
            yield return new WaitForSeconds(3f);
        }
    }

    void Creep2()
    {
        Cr2 = Spawn(MonsterKind.SteamoCopter, Player.ComputerAlly);
        this.StartCoroutine("PatroleStep2");

        StartCoroutine(CR2HP());
        StartCoroutine(CR2Distance());
    }

    IEnumerator CR2HP()
    {
        yield return StartCoroutine(WaitForUnitHpLessPercent(Cr2.attackable, 0.99f));
        Stop2();
    }

    IEnumerator CR2Distance()
    {
        yield return StartCoroutine(WaitForHeroAppearsAt(Cr2, 2));
        Stop2();
    }

    void Stop2()
    {
        Cr2.ClearTargetNode();
        StopCoroutine("PatroleStep2");
    }

    IEnumerator PatroleStep2()
    {
        while (Cr2.IsAlive())
        {
            // Cr2 visits the same two points as Cr1 but in the opposite order, so the two copters
            // set off toward opposite ends.
            Cr2.SetTargetNode(MeetingPoint1);
            yield return StartCoroutine(WaitForUnitAppearsAt(Cr2, MeetingPoint1, 1f));
            yield return new WaitForSeconds(3f);
            Cr2.SetTargetNode(MeetingPoint);
            yield return StartCoroutine(WaitForUnitAppearsAt(Cr2, MeetingPoint, 1f));
            yield return new WaitForSeconds(3f);
        }
    }

    IEnumerator Creep3 ()
    {
        Saw = Spawn(MonsterKind.SawMachineBoss, Player.ComputerAlly, SpawnPoint1, true);
        yield return StartCoroutine(WaitForUnitAppearsAt(Saw, MeetingPoint2, 9f));
        // A saw that reaches MeetingPoint2 is the second way, besides the cage breaking, to turn a
        // living Ape into a HumanAlly.
        if (Ape.IsAlive() && Ape.attackable.player != The.Players.GetPlayer(Player.HumanAlly))
        {
            Ape.SetPlayer(The.Players.GetPlayer(Player.HumanAlly));
        }
    }

}
