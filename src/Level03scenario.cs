/*
 * Scripts a tutorial level as coroutines started from StartScenario: MainScenario drives the intro
 * cutscene, the building tasks and the closing cutscene, while helper coroutines run beside it.
 * GirlFollow, GirlHP, MastaGotHit and MastaAIon switch the girl's and the mastodon's AI,
 * invulnerability and casting on and off, and GirlFollow and GirlHP coordinate through the
 * girlRetreats flag. The Monster fields are filled in order (Masta1 and girl early, Disen and
 * Charlie by Characters, Tarelka near the end), so code touching them must run after their spawn.
 * The level is lost on the default lose check or the girl's death, and won once Charlie dies.
 */
using System.Collections;
using UnityEngine;

internal class Level03scenario : Tutorial
{

    public Node AdditionalCameraNode;

    public Node HeroSpawn;
    public Node StartPoint;


    public Node MeetingPoint;
    public Node MeetingPoint1;
    public Node MeetingPoint2;
    public Node MeetingPoint3;
    public Node DeadEnd;

    public Node UFOSpawn;
    public Node WallSpawn;

    public Node MonsterSpawn;
    public Node MonsterSpawn1;
    public Node MonsterSpawn2;
    public Node MonsterSpawn3;
    public Node MonsterSpawn4;
    public Node MonsterSpawn5;
    public Node MonsterSpawn6;
    public Node DisenergizerSpawn;

    public BuildingSpawn BuildingSpawnFirst;
    public BuildingSpawn BuildingSpawn;

    /// <summary>
    /// The mastodon's opening HP and its maximum; MastaGotHit waits on their ratio, 350/1500 ≈
    /// 0.233.
    /// </summary>
    private float mastaCurrentHp = 350;
    private float mastaMaxHp = 1500;

    private Monster Charlie;
    private Monster girl;
    private Monster Masta1;
    private Monster Disen;
    private Monster Tarelka;
    /// <summary>
    /// Set while GirlHP has the girl retreating, so GirlFollow leaves her AI and invulnerability
    /// alone instead of undoing the retreat.
    /// </summary>
    private bool girlRetreats;
    /// <summary>
    /// LoseCondition runs for the whole level from here; the girl's loss check can only start once
    /// she exists, inside MainScenario.
    /// </summary>
    protected override void StartScenario()
    {
        hero = SpawnHero(Player.Human, HeroSpawn);

        StartCoroutine(MainScenario());

        StartCoroutine(LoseCondition());
    }


    private IEnumerator MainScenario()
    {
        The.ui.SetCinematicMode(true);
        // The mastodon stays invulnerable through the intro and is nudged right for 0.1 s, then
        // stopped with its AI off until MastaGotHit or MastaAIon wakes it.
        Masta1 = Spawn(MonsterKind.Mastadont, Player.Computer, MonsterSpawn);
        Masta1.attackable.SetMaxHpCinematic(mastaCurrentHp);
        Masta1.attackable.SetMaxHP(mastaMaxHp);
        Masta1.attackable.AutoHealSpeed = 0f;
        Masta1.StartMove(GraphDirection.Right);
        Masta1.attackable.SetInvul();

        yield return new WaitForSeconds(0.1f);
        Masta1.StopMove();
        Masta1.ai.Disable();

        yield return new WaitForSeconds(0.5f);

        // GirlHP, LoseCondition2 and HeroHP read girl, so they start only after she is spawned.
        girl = Spawn(MonsterKind.RevoGirl, Player.Human);
        girl.attackable.SetMaxHpCinematic(2500f);
        girl.attackable.AutoHealSpeed = 50f;
        girl.graphTraveler.SetSpeed(2.5f);
        StartCoroutine(GirlHP());
        StartCoroutine(LoseCondition2());
        StartCoroutine(HeroHP());

        // Four stationary archers, two per spawn node, fire from place with simple AI.
        Monster Archer = Spawn(MonsterKind.ElfArcher, Player.Computer, MonsterSpawn5);
        Archer.SetSimpleAi();
        Archer.ai.AllowMove = false;
        Archer.ai.Enable();
        Monster Archer1 = Spawn(MonsterKind.ElfArcher, Player.Computer, MonsterSpawn5);
        Archer1.SetSimpleAi();
        Archer1.ai.AllowMove = false;
        Archer1.ai.Enable();
        Monster Archer2 = Spawn(MonsterKind.ElfArcher, Player.Computer, MonsterSpawn6);
        Archer2.SetSimpleAi();
        Archer2.ai.AllowMove = false;
        Archer2.ai.Enable();
        Monster Archer3 = Spawn(MonsterKind.ElfArcher, Player.Computer, MonsterSpawn6);
        Archer3.SetSimpleAi();
        Archer3.ai.AllowMove = false;
        Archer3.ai.Enable();

        yield return new WaitForSeconds(1.5f);
        girl.StartMove(GraphDirection.Right);
        yield return new WaitForSeconds(2f);

        // Her movement is reset before she is turned toward the hero and told to follow him at
        // distance 3.
        girl.ai.Disable();
        girl.StopMove();

        girl.StartLookAtTarget(hero.attackable);
        girl.ai.Enable();
        girl.Follow(hero.graphTraveler, 3f);
        
        The.Players.Local.Vision.UpdateVision(Masta1.transform, 20f);

        The.ui.CameraFollow(Masta1.transform, 3f);
        The.ui.LockCamera();

        yield return StartCoroutine(ShowDialogsList(0.5f,
        new DialogConfig(hero, "hum_mis_03_in_01_vince", 4f, null, "start"),
        new DialogConfig(girl, "hum_mis_03_in_02_nica", 3.5f, null , "start")));

        // Her AI stays off here; GirlFollow later re-enables it when she is near the hero, but
        // AllowNextSpell, set false below, keeps her from casting until MastaGotHit.
        girl.ai.Disable();
        
        The.ui.CameraFollow(Masta1.transform, 30f);
        The.ui.LockCamera();
        Masta1.SetTargetNode(MeetingPoint1);
        yield return new WaitForSeconds(1.0f);
        The.ui.UnlockCamera();

        The.ui.CameraFollow(hero.transform, 10f);
        The.ui.LockCamera();

        // Walks the hero right one step per frame, with the camera locked on him, until he is
        // within 6 units of the building slot.
        while (Vector3.Distance(BuildingSpawn.transform.position, hero.transform.position) > 6f)
        {

            The.Players.Local.MoveHero(GraphDirection.Right);
            yield return null;
        }
        The.ui.UnlockCamera();

        girl.StartLookAtTarget(Masta1.attackable);
        The.ui.CameraFollow(BuildingSpawn.transform, 3f);
        yield return StartCoroutine(ShowDialogsList(0.5f,
       new DialogConfig(hero, "hum_mis_03_in_03_vince", 2.5f, null, "dialog02")));

        // BaseUpgrade runs alongside the rest of the scenario, guiding the building tasks.
        StartCoroutine(BaseUpgrade());
        
        The.ui.SetCinematicMode(false);
        // Control returns to the player: the mastodon can now be hurt, and two watchers wait to
        // switch its AI on.
        Masta1.attackable.ClearInvul();
        girl.SpellContainer.AllowNextSpell = false;
        StartCoroutine(MastaGotHit());
        // Started by method name, so this string must match MastaAIon exactly.
        StartCoroutine("MastaAIon");
        StartCoroutine(GirlFollow());
        StartCoroutine(Tutorial_LearnJetPack(hero));

        yield return StartCoroutine(WaitForHeroAppearsAt(WallSpawn));


        yield return StartCoroutine(ShowDialogsList(0.5f,
        new DialogConfig(hero, "hum_mis_03_ig_01_vince", 3.2f, null, "dialog01"),
        new DialogConfig(girl, "hum_mis_03_ig_02_nica", 3f, null, "dialog01"),
        new DialogConfig(hero, "hum_mis_03_ig_03_vince", 3.2f, null, "dialog01")));
        The.ui.SetGoal("hum_mis_03_ig_05_goa");

        yield return DefaultWinCondition();

        // Characters has no yield before its end, so Disen and Charlie are spawned before the next
        // line runs.
        StartCoroutine(Characters());

        PreWin();
        MoveAllMonstersToLeft();
        yield return new WaitForSeconds(0.25f);
        The.ui.SetCinematicMode(true);

        yield return ShowDialog(new DialogConfig(hero, "hum_mis_03_ou_01_vince", 2.5f, null, null), false);
        // RebuildGraph is called so the camera scroller picks up this node's new kind before the
        // camera moves to Charlie.
        AdditionalCameraNode.NodeKind = NodeKind.Camera;
        The.gameLogic.cameraScroller.RebuildGraph();
        The.ui.UnlockCamera();

        The.ui.CameraFollow(Charlie.transform, 4f);
        The.ui.LockCamera();

        // Same scripted walk as before, ending 4 units from Charlie.
        while (Vector3.Distance(Charlie.transform.position, hero.transform.position) > 4f)
        {

            The.Players.Local.MoveHero(GraphDirection.Right);
            yield return null;
        }

        // Charlie was spawned with AI off; here he gets a stationary simple AI.
        Charlie.SetSimpleAi();
        Charlie.ai.AllowMove = false;
        Charlie.ai.Enable();

        yield return ShowDialog(new DialogConfig(hero, "hum_mis_03_ou_02_vince", 3f, null, null), false);
        Disen.StartLookAtTarget(Charlie.attackable);
        yield return ShowDialog(new DialogConfig(girl, "hum_mis_03_ou_03_nica", 3f, null, null), false);

        Charlie.StartLookAtTarget(Disen.attackable);
        yield return new WaitForSeconds(0.5f);
        yield return ShowDialog(new DialogConfig(Charlie, "hum_mis_03_ou_04_ham", 3f, null, null), false);
        yield return ShowDialog(new DialogConfig(hero, "hum_mis_03_ou_05_vince", 2f, null, null), false);
        yield return ShowDialog(new DialogConfig(Disen, "*#^%$!", 1.5f, null, null), false);
        yield return new WaitForSeconds(0.5f);

        // Charlie keeps his 10000 cinematic HP and heals at 50, so setting Death only plays the
        // animation; it is cleared again after the grenade.
        Disen.SpellContainer.Get(SpellKind.ChainLightning).Cast(Charlie.attackable);
        yield return new WaitForSeconds(0.1f);

        Charlie.animator.Death = true;
        yield return new WaitForSeconds(2f);
        yield return ShowDialog(new DialogConfig(girl, "hum_mis_03_ou_06_nica", 1.5f, null, null), false);
        // Not yielded, so this line plays while the grenade sequence continues.
        ShowDialog(new DialogConfig(hero, "hum_mis_03_ou_07_vince", 3f, null, null), false);
        // Grenade is unlocked and researched, mana and ammo are topped up by 200 each, then the
        // hero's grenade is cast, aimed at Disen's graph position and released from script.
        The.Players.Local.UnlockSpellForScene(SpellKind.Grenade, 1);
        The.Players.Local.ResearchSpell(SpellKind.Grenade);
        Spell grenadeSpell = hero.SpellContainer.Get(SpellKind.Grenade);

        The.Players.Local[ResourceType.Mana] += 200;
        The.Players.Local[ResourceType.Ammo] += 200;
        grenadeSpell.Cast(Disen.attackable);
        grenadeSpell.ProcessGraphTouchInput(Disen.graphTraveler.graphPosition);
        grenadeSpell.AllowAction();
        // Disen was made invulnerable with 1 HP in Characters; clearing it lets the grenade hurt
        // him.
        Disen.attackable.ClearInvul();
        yield return new WaitForSeconds(2.5f);

        Charlie.animator.Death = false;
        yield return new WaitForSeconds(1.0f);
        Charlie.StartLookAtTarget(hero.attackable);
        yield return new WaitForSeconds(0.5f);

        // The UFO belongs to Player.AgainstAll, has 25000 HP and a hidden health bar, and flies to
        // MeetingPoint with its AI off until it arrives.
        Tarelka = Spawn(MonsterKind.Ufo, Player.AgainstAll, UFOSpawn, true, null, false);
        Tarelka.attackable.SetMaxHpCinematic(25000f);
        Tarelka.healthBar.visible = false;
        Tarelka.ai.Disable();
        Tarelka.SetTargetNode(MeetingPoint);

       
 
        yield return ShowDialog(new DialogConfig(Charlie, "hum_mis_03_ou_08_ham", 2f, null, null), false);
        girl.StartLookAtTarget(Tarelka.attackable);
        hero.StartLookAtTarget(Tarelka.attackable);
        yield return ShowDialog(new DialogConfig(Charlie, "hum_mis_03_ou_09_ham", 2f, null, null), false);
        Charlie.StartLookAtTarget(Tarelka.attackable);
        // Unyielded, so the line plays while the wait for the UFO begins.
        ShowDialog(new DialogConfig(Charlie, "hum_mis_03_ou_09_ham2", 2f, null, null), false);

        yield return StartCoroutine(WaitForUnitAppearsAt(Tarelka, MeetingPoint)); 

        yield return new WaitForSeconds(1f);

        Tarelka.ai.Enable();
        // With its AI back on, the UFO casts StealUnit on Charlie; WinCondition then waits for
        // Charlie's death.
        Tarelka.SpellContainer.Get(SpellKind.StealUnit).Cast(Charlie.attackable);
        yield return new WaitForSeconds(2.5f);


        ShowDialog(new DialogConfig(hero, "hum_mis_03_ou_10_vince", 2f, null, null), false);
        // Scripted walk to within 2 units of MeetingPoint, after which the win sequence starts.
        while (Vector3.Distance(MeetingPoint.transform.position, hero.transform.position) > 2f)
        {

            The.Players.Local.MoveHero(GraphDirection.Right);
            yield return null;
        }

        StartCoroutine(WinCondition());

    }

    /// <summary>
    /// This polls every 5 s, plus any dialog time. When the hero is more than 10 units away, the
    /// girl is made invulnerable and passive, and she may comment. Otherwise, unless she is in a
    /// GirlHP retreat, her AI and damage return. It restarts itself, so it runs until the object
    /// stops its coroutines.
    /// </summary>
    private IEnumerator GirlFollow() 
    {
        if (The.Players.Local.Hero != null && Vector3.Distance(The.Players.Local.Hero.transform.position, girl.transform.position) > 10) 
        {
            girl.ai.Disable();
            girl.attackable.SetInvul();
            // Two coin flips: Random.Range(0, 2) yields 0 or 1, so half the time she waits 2 s
            // silently, otherwise each of the two lines has a one-in-four chance.
            if (Random.Range(0, 2) == 1) 
            {
                if (Random.Range(0, 2) == 1)
                {
                    yield return ShowDialog(new DialogConfig(girl, "gir_fol_dia_01", 2f, null, null), false);
                }
                else
                {
                    yield return ShowDialog(new DialogConfig(girl, "gir_fol_dia_02", 2f, null, null), false);
                }
                
            }
            else
            {
                yield return new WaitForSeconds(2f);
            }

            yield return null;
        }
        else if (!girlRetreats)
        {
            girl.ai.Enable();
            girl.attackable.ClearInvul();    
        }

        yield return new WaitForSeconds(5f);

        StartCoroutine(GirlFollow());
    }

    /// <summary>
    /// Waits until the mastodon falls just below its starting fraction, 350/1500 − 0.01 ≈ 0.223, so
    /// a loss of about 15 of its 1500 max HP trips it. It then drops the mastodon's target node,
    /// wakes its AI, and lets the girl cast and act again.
    /// </summary>
    private IEnumerator MastaGotHit()
    {

        yield return StartCoroutine(WaitForUnitHpLessPercent(Masta1.attackable, mastaCurrentHp / mastaMaxHp - 0.01f));

        Masta1.ClearTargetNode();
        Masta1.ai.Enable();
        girl.SpellContainer.AllowNextSpell = true;
        girl.ai.Enable();
    }
    
    /// <summary>
    /// Second trigger for the mastodon: once a building is placed or queued at BuildingSpawn, it
    /// drops its target node and attacks if still alive. Whichever of this and MastaGotHit finishes
    /// first wakes it, and the other repeats the same calls.
    /// </summary>
    private IEnumerator MastaAIon()
    {
        yield return StartCoroutine(WaitForAnyBuildingAtSlotOrQueued(BuildingSpawn));
        if (Masta1.IsAlive()) {
            Masta1.ClearTargetNode();
            Masta1.ai.Enable();
        }
    }

    /// <summary>
    /// Guides building steps in order: place or queue a building at BuildingSpawn while the UI
    /// pulses, watch its upgrade, nudge the first building to level 2, run the tier-upgrade
    /// tutorial, wait for the hero at MeetingPoint1, then optionally point at the RevoGirl button.
    /// </summary>
    private IEnumerator BaseUpgrade()
    {
        The.ui.SetGoal("hum_mis_03_ig_07_goa");
        The.gameLogic.gui.AnimateBuildIcon(true);
        The.gameLogic.gui.AnimateSpawnButton(BuildingSpawn, BuildingRole.WoodGenerator,true);
        yield return StartCoroutine(WaitForAnyBuildingAtSlotOrQueued(BuildingSpawn));
        The.gameLogic.gui.AnimateBuildIcon(false);
        The.gameLogic.gui.AnimateSpawnButton(BuildingSpawn, BuildingRole.WoodGenerator, false);
        // Refreshes the goal with the formatted time left on each physics step; the loop ends when
        // the upgrade finishes or the slot empties.
        while (BuildingSpawn.building!=null && BuildingSpawn.building.IsUpgrading()) {
            The.ui.SetGoalUntranslated(string.Format(Localization.Localize("tut_step_01_dia_02"), BuildingSpawn.building.upgradeProcess.Left()), true);
            yield return new WaitForFixedUpdate();
        }
        // Only when the first building is neither upgrading nor at level 2: prompt, then poll once
        // a second until it reaches level 2 or 20 s pass.
        if (BuildingSpawnFirst.building.state != Building.State.Upgrading && BuildingSpawnFirst.building.level < 2)
        {
            The.ui.SetGoal("hum_mis_03_ig_08_goa");

            yield return ShowDialog(new DialogConfig(hero, "hum_mis_03_in_05_vince", 3f, null, null), false);
            Timer timer = new Timer(20f);
            while (BuildingSpawnFirst.building.level < 2 && !timer.IsEnded())
            {
                yield return new WaitForSeconds(1f);
            }
        }
        The.ui.SetGoal("hum_mis_03_ig_04_goa");
        yield return StartCoroutine(Tutorial2_UpgradeTier(hero, "hum_mis_02_ig_03_vince", "hum_mis_03_ig_04_goa"));
        yield return StartCoroutine(WaitForHeroAppearsAt(MeetingPoint1, 2.5f));
        // The RevoGirl hint and its 3 s button pulse appear only when ShouldBuildRevoGirl returns
        // true.
        if (Tutorial.ShouldBuildRevoGirl())
        {
            yield return ShowDialog(new DialogConfig(girl, "hum_mis_03_in_07_nica", 3.2f, null, null), false);
            The.gameLogic.gui.AnimateMonsterUI(MonsterKind.RevoGirl, true);
            yield return new WaitForSeconds(3f);
            The.gameLogic.gui.AnimateMonsterUI(MonsterKind.RevoGirl, false);
        }
    }

    /// <summary>
    /// Spawns the closing cutscene's cast. Disen, hostile to all, is still and invulnerable with 1
    /// HP; Charlie, an ally, has 10000 HP, auto-heal 50, a hidden health bar and AI off. Each is
    /// turned toward the other or the hero so the dialog starts from a still scene.
    /// </summary>
    private IEnumerator Characters() 
    {
        Disen = Spawn(MonsterKind.Disenergizer, Player.AgainstAll, DisenergizerSpawn);
        Disen.attackable.SetMaxHpCinematic(1f);
        Disen.attackable.SetInvul();
        Disen.ai.Disable();
        Disen.StopMove();

        Charlie = Spawn(MonsterKind.Hammer, Player.HumanAlly, MeetingPoint);
        Charlie.healthBar.visible = false;
        Charlie.attackable.SetMaxHpCinematic(10000f);
        Charlie.attackable.AutoHealSpeed = 50f;
        Charlie.ai.Disable();
        Charlie.StartLookAtTarget(hero.attackable);
        Charlie.StopMove();
        Disen.StartLookAtTarget(Charlie.attackable);
        yield break;
    }


    /// <summary>
    /// Reacts to the girl's HP in stages: a line at 65% and another at 45%. At 25% she turns
    /// invulnerable, sets girlRetreats and runs left for the dialog plus 4.5 s. Her auto-heal of 50
    /// brings her back, so at 50% she rejoins the hero, and at 65% her category is restored and the
    /// cycle restarts.
    /// </summary>
    private IEnumerator GirlHP()
    {
        // A short delay before the first HP check.
        yield return new WaitForSeconds(0.05f);
        yield return StartCoroutine(WaitForUnitHpLessPercent(girl.attackable, 0.65f));

        yield return ShowDialog(new DialogConfig(girl, "gir_hp_dia_01", 2f, null, null), false);
        yield return StartCoroutine(WaitForUnitHpLessPercent(girl.attackable, 0.45f));

        yield return ShowDialog(new DialogConfig(girl, "gir_hp_dia_02", 2f, null, null), false);
        yield return StartCoroutine(WaitForUnitHpLessPercent(girl.attackable, 0.25f));

        girl.ai.Disable();
        girl.attackable.SetInvul();
        girlRetreats = true;
        girl.StartMove(GraphDirection.Left);
        yield return ShowDialog(new DialogConfig(girl, "gir_hp_dia_03", 1.5f, null, null), false);
        yield return new WaitForSeconds(4.5f);

        girl.StopMove();
        girl.StartLookAtTarget(hero.attackable);

        yield return StartCoroutine(WaitForUnitHpMorePercent(girl.attackable, 0.5f));
        girl.ai.Enable();
        girlRetreats = false;
        girl.Follow(hero.graphTraveler, 3f);

        yield return ShowDialog(new DialogConfig(girl, "gir_hp_dia_04", 2f, null, null), false);
        yield return StartCoroutine(WaitForUnitHpMorePercent(girl.attackable, 0.65f));
        girl.attackable.RestoreCategory();
        StartCoroutine(GirlHP());
    }

    /// <summary>
    /// Ends the level 3 s after the default lose check, with cinematic mode on.
    /// </summary>
    private IEnumerator LoseCondition() {
        yield return StartCoroutine(DefaultLoseCondition());
        The.ui.SetCinematicMode(true);
        yield return new WaitForSeconds(3f);
        Lose();
    }


    /// <summary>
    /// The girl's death also loses the level; the hero's line is unyielded and plays during the 3 s
    /// wait.
    /// </summary>
    private IEnumerator LoseCondition2()
    {
        yield return StartCoroutine(WaitForDeath(girl));
        The.ui.SetCinematicMode(true);
        ShowDialog(new DialogConfig(hero, "los_dia_01", 2f, null, null), false);
        yield return new WaitForSeconds(3f);
        Lose();
    }
    /// <summary>
    /// Once the stolen Charlie dies, the hero is healed, the goal cleared and the screen faded to
    /// night over 4 s. The hero is detached from the graph and plays his death animation while the
    /// UFO flies right, and the level is won after 4.5 s.
    /// </summary>
    private IEnumerator WinCondition()
    {
        yield return StartCoroutine(WaitForDeath(Charlie));

        hero.attackable.AddHP(10000f);
        The.ui.ClearGoal();
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(SetNight(4f, new Color(0f, 0f, 0f)));

        hero.ai.Disable();
        hero.SpellContainer.AllowNextSpell = false;
        hero.graphTraveler.Detach();
        
        hero.animator.Death = true;

        Tarelka.ai.Disable();

        Tarelka.StartMove(GraphDirection.Right);
        yield return new WaitForSeconds(4.5f);
        Win();

    }

}
