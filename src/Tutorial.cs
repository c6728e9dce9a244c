using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class Tutorial : NativeScenario
{
    public static bool ShouldBuildRevoGirl()
    {
        return !GlobalSetup.AllowAutoResearchUnits;
    }

    public IEnumerator SetNight(float duration, Color ambientColor)
    {
        float start = Time.time;
        while (Time.time - start < duration)
        {
            The.gameLogic.SetNight((Time.time - start) / duration, ambientColor);
            yield return null;
        }
        The.gameLogic.SetNight(1, ambientColor);
    }

    public IEnumerator WaitForDialogClose()
    {
        while (Dialogs.HasOpenDialogs())
            yield return null;
    }

    public IEnumerator WaitForAnyBuildingAtSlotOrQueued(BuildingSpawn spawn)
    {
        while (spawn.building == null)
            yield return null;
    }

    /// <summary>
    /// The hero's health through the level: when it falls below a third the hero says so (heal, or fall back), and again
    /// each time after it has healed over two thirds. The hero it watches is the scenario's, respawned or not.
    /// </summary>
    public IEnumerator HeroHP()
    {
        while (!The.gameLogic.GameEnded)
        {
            while (!Monster.IsAlive(hero) || hero.attackable.HpPercent >= 1f / 3)
                yield return new WaitForSeconds(0.5f);
            yield return ShowDialog(new DialogConfig(hero, "her_hp_dia_01"), false);
            while (Monster.IsAlive(hero) && hero.attackable.HpPercent <= 2f / 3)
                yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Step 1: the speaker asks for a lumbermill at the slot, whose build button draws the eye until one is placed; the goal
    /// then counts down its construction.
    /// </summary>
    public IEnumerator Tutorial1_LumbermillConstruction(Monster speaker, BuildingSpawn spawn, string dialog)
    {
        ShowDialog(new DialogConfig(speaker, dialog, 4), false);
        The.ui.SetGoal("tut_step_01_goa_01");
        The.gameLogic.gui.AnimateSpawnButton(spawn, BuildingRole.WoodGenerator, true);
        yield return StartCoroutine(WaitForAnyBuildingAtSlotOrQueued(spawn));
        The.gameLogic.gui.AnimateSpawnButton(spawn, BuildingRole.WoodGenerator, false);
        yield return StartCoroutine(WaitForWork(spawn.building, "tut_step_01_dia_02"));
    }

    /// <summary>
    /// While the building is built or upgraded, the goal shows the time left.
    /// </summary>
    IEnumerator WaitForWork(Building building, string goal)
    {
        while (Building.IsAlive(building) && building.state != Building.State.Working)
        {
            The.ui.SetGoalUntranslated(string.Format(Localization.Localize(goal), (int)building.upgradeProcess.Left()), true);
            yield return new WaitForSeconds(0.5f);
        }
        The.ui.ClearGoal();
    }

    /// <summary>
    /// Step 2: the speaker asks for the next tier of the Main, whose upgrade button draws the eye until the upgrade starts (if
    /// the level allows one).
    /// </summary>
    public IEnumerator Tutorial2_UpgradeTier(Monster speaker, string dialog, string goal)
    {
        PlayerClass local = The.Players.Local;
        int tier = local.CurrentTier;
        ShowDialog(new DialogConfig(speaker, dialog, 4), false);
        The.ui.SetGoal(goal);
        AnimateUpgradeButton(local.Main, true);
        while (local.CurrentTier == tier && Building.IsAlive(local.Main) && !local.Main.IsMaxLevel() && !local.Main.IsUpgrading())
            yield return new WaitForSeconds(0.5f);
        AnimateUpgradeButton(local.Main, false);
        The.ui.ClearGoal();
    }

    static void AnimateUpgradeButton(Building building, bool animate)
    {
        foreach (SmallUpgradeButton button in The.gameLogic.gui.smallUpgradeButtons.Where(b => b != null && b.building == building))
            GameGUI.Bounce(button.gameObject, animate);
    }

    static void AnimateSpellButton(SpellKind spellKind, bool animate)
    {
        foreach (AbilityButton button in The.gameLogic.gui.abilityButtons.Where(b => b != null && b.MatchSpellKind(spellKind)))
            GameGUI.Bounce(button.gameObject, animate);
    }

    /// <summary>
    /// Step 3: the RevoGirl's button draws the eye until the player researches her.
    /// </summary>
    public IEnumerator Tutorial3_ResearchRevoGirls()
    {
        The.ui.SetGoal("tut_step_03_goa_01");
        The.gameLogic.gui.AnimateMonsterUI(MonsterKind.RevoGirl, true, true);
        while (!The.Players.Local.researchedMonsters.Contains(MonsterKind.RevoGirl))
            yield return new WaitForSeconds(0.5f);
        The.gameLogic.gui.AnimateMonsterUI(MonsterKind.RevoGirl, false, true);
        The.ui.ClearGoal();
    }

    /// <summary>
    /// Step 4: the speaker asks for a RevoGirl, whose button draws the eye until the first one is built.
    /// </summary>
    public IEnumerator BuildFirstRevogirl(Monster speaker)
    {
        ShowDialog(new DialogConfig(speaker, "tut_step_04_dia_01", 4), false);
        yield return StartCoroutine(WaitForRevoGirls(1, "tut_step_04_goa_01"));
    }

    /// <summary>
    /// Step 4, again: until a second RevoGirl is built.
    /// </summary>
    public IEnumerator BuildSecondRevogirl()
    {
        return WaitForRevoGirls(2, "tut_step_04_goa_02");
    }

    IEnumerator WaitForRevoGirls(int count, string goal)
    {
        The.ui.SetGoal(goal);
        The.gameLogic.gui.AnimateMonsterUI(MonsterKind.RevoGirl, true);
        int built;
        while (!The.Players.Local.gameInfo.Built.TryGetValue(MonsterKind.RevoGirl, out built) || built < count)
            yield return new WaitForSeconds(0.5f);
        The.gameLogic.gui.AnimateMonsterUI(MonsterKind.RevoGirl, false);
        The.ui.ClearGoal();
    }

    /// <summary>
    /// Step 5: the hero may move again, and the speaker asks the player to walk it to the target.
    /// </summary>
    public IEnumerator Tutorial5_HeroMove(Monster speaker, Node target)
    {
        The.ui.AllowHeroMove = true;
        ShowDialog(new DialogConfig(speaker, "tut_step_05_dia_01", 4), false);
        The.ui.SetGoal("tut_step_05_goa_01");
        yield return StartCoroutine(WaitForHeroAppearsAt(target, 3));
        The.ui.ClearGoal();
    }

    /// <summary>
    /// Step 7: the speaker asks the player to shoot with the shooter's attack, and the step ends when it has been cast.
    /// </summary>
    public IEnumerator Tutorial7_HeroShoot(Monster speaker, Monster shooter)
    {
        bool shot = false;
        Spell attack = shooter.SpellContainer.DefaultSpell;
        Action onCast = () => shot = true;
        attack.onCast += onCast;
        ShowDialog(new DialogConfig(speaker, "tut_step_07_dia_01", 4), false);
        The.ui.SetGoal("tut_step_07_goa_01");
        while (!shot && Monster.IsAlive(shooter))
            yield return null;
        attack.onCast -= onCast;
        The.ui.ClearGoal();
    }

    /// <summary>
    /// Step 7R: units are the reinforcements; the player builds a few, and then the goal is the enemy Main.
    /// </summary>
    public IEnumerator Tutorial7_Reinforcements()
    {
        The.ui.SetGoal("tut_step_07R_goa_01");
        The.gameLogic.gui.AnimateMonsterUI(MonsterKind.RevoGirl, true);
        int built = The.Players.Local.gameInfo.TotalBuilt();
        while (The.Players.Local.gameInfo.TotalBuilt() < built + 3)
            yield return new WaitForSeconds(0.5f);
        The.gameLogic.gui.AnimateMonsterUI(MonsterKind.RevoGirl, false);
        The.ui.SetGoal("tut_step_07R_goa_02");
    }

    /// <summary>
    /// Step 8: the speaker asks for the lumbermill at the slot to be upgraded (if the level allows it); the goal counts the
    /// upgrade down.
    /// </summary>
    public IEnumerator Tutorial8_UpgradeLumbermill(BuildingSpawn spawn, Monster speaker)
    {
        Building lumbermill = spawn.building;
        ShowDialog(new DialogConfig(speaker, "tut_step_08_dia_01", 4), false);
        The.ui.SetGoal("tut_step_08_goa_01");
        AnimateUpgradeButton(lumbermill, true);
        while (Building.IsAlive(lumbermill) && lumbermill.level < 2 && !lumbermill.IsMaxLevel() && !lumbermill.IsUpgrading())
            yield return new WaitForSeconds(0.5f);
        AnimateUpgradeButton(lumbermill, false);
        yield return StartCoroutine(WaitForWork(lumbermill, "tut_step_01_dia_02"));
    }

    /// <summary>
    /// The hero's JetPack: once it may be learned, the speaker asks for it, and its button draws the eye until it is.
    /// </summary>
    public IEnumerator Tutorial_LearnJetPack(Monster speaker)
    {
        PlayerClass local = The.Players.Local;
        while (!local.IsAvailableForResearch(SpellKind.JetPack) && !local.IsSpellResearched(SpellKind.JetPack))
            yield return new WaitForSeconds(0.5f);
        ShowDialog(new DialogConfig(speaker, "tut_step_jet_dia_01", 4), false);
        The.ui.SetGoal("tut_step_jet_goa_01");
        AnimateSpellButton(SpellKind.JetPack, true);
        while (!local.IsSpellResearched(SpellKind.JetPack))
            yield return new WaitForSeconds(0.5f);
        AnimateSpellButton(SpellKind.JetPack, false);
        The.ui.ClearGoal();
    }
}
