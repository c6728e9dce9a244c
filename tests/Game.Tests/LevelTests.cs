/*
 * Drives the game through a TestPlayer that takes text commands (click, wait, key, hold, mouse,
 * show, quit) and returns what was printed, and asserts on those screen dumps with string and
 * regex matches or on live game objects. Most tests call Enter first, which builds a JSON save,
 * starts the player and clicks through the menus into the level; Dispose disposes that same
 * player, so every test must assign it, either through Enter or directly. Label and Hp pull a
 * label's text or a current HP out of a dump, Masked writes save integers in their stored form,
 * and Kill deals overwhelming damage straight to a scene object. Dumps have "\r" removed before
 * the multi-line patterns run, because those patterns match "\n" alone.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>A campaign level (level04, no tutorial, unless another is named), entered as a player enters it: campaign tile, map button,
    /// difficulty.</summary>
    public class LevelTests : IDisposable
    {
        /// <summary>
        /// Slot 1's first build button; clicking it builds a Lumbermill for 50 wood, as the
        /// building test checks.
        /// </summary>
        const string FirstBuildButton = "HumanSlot1/SmallBuildPanel(Clone)/SmallBuildButton(Clone)#1";
        /// <summary>
        /// Assigned by Enter or by the test itself, and disposed in Dispose.
        /// </summary>
        TestPlayer player;

        public void Dispose()
        {
            player.Dispose();
        }

        /// <summary>
        /// Starts a level (level04 by default) on Hard (200 wood) with the levels before it won, those units and buildings unlocked,
        /// the hero's experience and skill levels (MaxHp's given) and any more fields of the save; the random source starts from
        /// the seed.
        /// </summary>
        string Enter(string units = "\"RevoGirl\":1,\"Hammer\":1", string buildings = "\"Lumbermill\":1,\"CrystalMine\":1", string more = "",
            int seed = 1, int level = 4, int heroExp = 0, int maxHpSkill = 0)
        {
            // Seeding before the player starts makes the game's draws from this source repeat
            // between runs, so enemy timings and drops asserted below come out the same each time.
            UnityEngine.Random.seed = seed;
            // Marks every earlier level as won on Normal: for level 4 this gives "level01",
            // "level02" and "level03"; for level 1 the range is empty and the object stays {}.
            string won = string.Join(",", Enumerable.Range(1, level - 1).Select(i => "\"level" + i.ToString("00") + "\":\"Normal\""));
            // One masked entry per SkillKind name, all 0 except MaxHp, which gets maxHpSkill.
            string skills = string.Join(",", Enum.GetNames(typeof(SkillKind)).Select(k => "\"" + k + "\":" + Masked(k == "MaxHp" ? maxHpSkill : 0)));
            // Only the entered level is listed as unlocked, gold starts at 0 and the hero is at
            // level 1 with heroExp experience. The text in more is spliced in just before the
            // closing brace, so it must begin with a comma, as HeroSpells does.
            player = new TestPlayer("{\"Version\":14,\"CurrentCampaign\":\"HumanCampaign\",\"Race\":\"Human\",\"CurrentGold\":0,\"UnlockedCampaigns\":[\"HumanCampaign\"]," +
                "\"CompletedLevels\":{" + won + "},\"UnlockedLevels\":{\"level" + level.ToString("00") + "\":true},\"HeroMonster\":\"SteamHero\"," +
                "\"HeroLevel\":{\"SteamHero\":" + Masked(1) + "},\"SkillPoints\":{\"SteamHero\":" + Masked(0) + "},\"HeroExp\":{\"SteamHero\":" + Masked(heroExp) + "}," +
                "\"CurrentHeroSkillLevel\":{" + skills + "},\"BuildingLevels\":{\"HumanMain\":1," + buildings + "},\"MonsterLevels\":{" + units + "}" + more + "}");
            player.Start();
            // Each wait gives the next screen time to appear before the following click; SkipComix
            // then passes any comic shown before the level, and its output is appended.
            string comix = player.Run("click Singleplayer", "wait 1", "click campaign1", "wait 5", "click levelsButton", "wait 1", "click LevelButton" + level, "wait 1",
                "click hardButton", "wait 1") + player.SkipComix();
            // The last 3-second wait lets the level finish loading, so the returned dump shows its
            // starting state.
            return comix + player.Run("wait 3", "show");
        }

        /// <summary>A pint of the save as it is stored.</summary>
        internal static string Masked(int value)
        {
            // XOR with a fixed constant, which is its own inverse: the game XORs again to read the
            // value back. Masked(1) stores 1 ^ 158320743, and Masked(0) stores the constant
            // itself.
            return "{\"value\":" + (value ^ 158320743) + "}";
        }

        /// <summary>What the level's enemies would do to a unit or building: takes all its HP, by the attacker if one is named.</summary>
        internal static void Kill(string name, string attacker = null)
        {
            // Matching is by name prefix, so "SteamHeroHuman" finds "SteamHeroHuman12". First
            // throws when nothing matches, failing the test at this line.
            var all = UnityEngine.Object.FindObjectsOfType(typeof(Attackable)).Cast<Attackable>().ToList();
            // 1e6 damage is far above the 5000 HP of the mains seen here. The attacker is passed
            // to OnHit so the kill is credited to it; the level-up test relies on this to give the
            // hero experience.
            all.First(a => a.name.StartsWith(name)).OnHit(1e6f, attacker == null ? null : all.First(a => a.name.StartsWith(attacker)));
        }

        /// <summary>
        /// Always forwards to the current player, so after "quit" and player.Start the same helper
        /// keeps working.
        /// </summary>
        string Run(params string[] commands)
        {
            return player.Run(commands);
        }

        static string Label(string screen, string objectName)
        {
            // Finds objectName at the end of a line, lazily skips the indented lines under it and
            // captures the text of the first indented Label line. For "ResourceListenerWood\n
            // Label \"200\"" it returns "200". With no match it returns an empty string, on which
            // int.Parse throws.
            return Regex.Match(screen, objectName + @"\n(?:\s+\S.*\n)*?\s+Label ""([^""]*)""").Groups[1].Value;
        }

        /// <summary>The HP of the first unit or building shown by that name.</summary>
        static int Hp(string screen, string name)
        {
            // Captures the current HP after the name, its number, the x and an optional y:
            // "NatureMainComputer12 (x 93.0, hp 3700/5000)" gives 3700. With no match the empty
            // capture makes int.Parse throw.
            return int.Parse(Regex.Match(screen, name + @"\d+ \(x [-0-9.]+(?:, y [-0-9.]+)?, hp (\d+)/").Groups[1].Value);
        }

        /// <summary>The hero's spells, as bought in the upgrade screen.</summary>
        static readonly string HeroSpells = ",\"HeroSpellLevel\":{\"SteamShot\":" + Masked(1) + ",\"JetPack\":" + Masked(1) + "}";

        [Fact]
        public void LevelStartsWithMainsHeroHudAndALifeSpent()
        {
            // Checks the state right after entry: both mains at their x, 200 wood on Hard, the
            // unlocked Lumbermill offered, and RevoGirl shown disabled until researched.
            string level = Enter().Replace("\r", "");
            Assert.Contains("scene level04", level);
            Assert.Matches(@"HumanMainHuman\d+ \(x -3\.0, hp 5000/5000\)", level);
            Assert.Matches(@"NatureMainComputer\d+ \(x 93\.0", level);
            Assert.Contains("SteamHeroHuman", level);
            Assert.Equal("200", Label(level, "ResourceListenerWood"));
            Assert.Contains("Image [lumbermill-building-icon16]", level);
            Assert.Contains("Texture [revogirl-disabled-monster-icon90]", level);
            // Entering the level has spent one life.
            Assert.Equal(RubySetup.MaxLives - 1, Session.IntegrationService.Get(WealthType.LIVES));
        }

        [Fact]
        public void BuildingInASlotTakesItsPriceAndIsRefusedWhenShort()
        {
            Enter();
            string building = Run("click " + FirstBuildButton, "wait 1", "show").Replace("\r", "");
            Assert.Contains("LumbermillHuman", building);
            // 200 less 150 puts the Lumbermill's price at 50 wood.
            Assert.Equal("150", Label(building, "ResourceListenerWood"));

            // A crystal mine leaves 50 wood, short of a second one: its button queues it instead.
            string shortOf = Run("click HumanSlot2/SmallBuildPanel(Clone)/SmallBuildButton(Clone)#2", "wait 1",
                "click HumanSlot3/SmallBuildPanel(Clone)/SmallBuildButton(Clone)#2", "wait 1", "show").Replace("\r", "");
            // The "\n" anchor counts only entries that start a line, so one mine exists. It cost
            // 100 (150 to 50), and the second click found only 50 wood.
            Assert.Single(Regex.Matches(shortOf, @"\nCrystalMineHuman\d+ "));
            Assert.Equal("50", Label(shortOf, "ResourceListenerWood"));
            Assert.Contains("Enqued", shortOf);
        }

        [Fact]
        public void GeneratedResourcesRaiseTheCountersAndPayForTheMainsTier()
        {
            // Level 3 Lumbermill and CrystalMine, with SawMachine also unlocked.
            Enter("\"RevoGirl\":1,\"Hammer\":1,\"SawMachine\":1", "\"Lumbermill\":3,\"CrystalMine\":3");
            Assert.Contains("UpgradeLabel \"1/2\"", Run("show"));
            // PageUp queues the main's next tier before there is enough to pay for it.
            Run("click " + FirstBuildButton, "wait 1", "click HumanSlot2/SmallBuildPanel(Clone)/SmallBuildButton(Clone)#2", "wait 1", "key PageUp");
            string early = Run("wait 20", "show").Replace("\r", "");
            // After 20 seconds the mine has produced crystal.
            Assert.True(int.Parse(Label(early, "ResourceListenerCrystal")) > 0);

            // The tier queued with PageUp starts once it is paid for, and ends after its time.
            Assert.Contains("InfoLabel \"2\"", Run("wait 55", "show"));
        }

        [Fact]
        public void UnitsHitTheEnemyMainWhichShootsBack()
        {
            Enter();
            // Clicking the unit researches it and F1 spawns one on the lane.
            Run("click RevoGirl", "wait 1", "key F1");
            string fought = Run("wait 44", "show");
            // After 44 seconds the unit has hurt the enemy main below 3750 HP.
            Assert.True(Hp(fought, "NatureMainComputer") < 3750);
            // Meanwhile the main has shot back: no RevoGirl is left with an HP starting with a
            // nonzero digit.
            Assert.DoesNotMatch(@"RevoGirlHuman\d+ \([^)]*hp [1-9]", fought);
        }

        [Fact]
        public void HeroWalksWhileTheKeyIsHeldWithItsSkillsAndHpBar()
        {
            // maxHpSkill 2 gives the hero the 1200 HP checked below.
            Enter(more: HeroSpells, maxHpSkill: 2);
            string walked = Run("hold RightArrow 2", "show");
            Assert.Matches(@"SteamHeroHuman\d+ \(x 7\.0, hp 1200/1200\)", walked);
            // Two seconds after the key is released the hero is still at x 7.0, so it moves only
            // while the key is held.
            Assert.Matches(@"SteamHeroHuman\d+ \(x 7\.0,", Run("wait 2", "show"));
            // After 80 seconds enemies have hit the hero, and the HUD bar shows less than full.
            Run("wait 80");
            var bar = (HPListener)UnityEngine.Object.FindObjectOfType(typeof(HPListener));
            Assert.True(bar.GetComponent<UISprite>().fillAmount < 1);
        }

        [Fact]
        public void HeroSpellHitsAnEnemyAndSpendsEnergyThatComesBack()
        {
            Enter(more: HeroSpells);
            // Waits until an archer has come near (the waves test sees the first between 40 and 50
            // seconds), then holds the spell key.
            string cast = Run("wait 75", "hold Alpha1 3", "show");
            Assert.Equal(0, Hp(cast, "ElfArcherComputer"));
            // The energy label ends in "%", which is trimmed before parsing.
            int energy = int.Parse(Label(cast.Replace("\r", ""), "ResourceListenerEnergy").TrimEnd('%'));
            Assert.True(energy < 50);
            // Twenty seconds later the energy has fully refilled.
            Assert.Equal("100%", Label(Run("wait 20", "show").Replace("\r", ""), "ResourceListenerEnergy"));
        }

        [Fact]
        public void AKilledEnemyDropsWhatTheHeroPicksUp()
        {
            // With seed 5, the kills below drop wood, as the next assertion checks.
            Enter(more: HeroSpells, seed: 5);
            string dropped = Run("wait 85", "hold Alpha1 10", "wait 60", "hold Alpha1 10", "wait 5", "show").Replace("\r", "");
            Assert.Contains("WoodPrefab(Clone)", dropped);
            int wood = int.Parse(Label(dropped, "ResourceListenerWood"));
            // Walking right for 3 seconds reaches the drop and collects it, adding at least 50
            // wood.
            string picked = Run("hold RightArrow 3", "wait 1", "show").Replace("\r", "");
            Assert.DoesNotContain("WoodPrefab(Clone)", picked);
            Assert.True(int.Parse(Label(picked, "ResourceListenerWood")) >= wood + 50);
        }

        [Fact]
        public void ASwitchSendsUnitsTheOtherWay()
        {
            Enter();
            Run("click RevoGirl", "wait 1", "key F1");
            // After 17 seconds the unit is at x 40 to 49 with a y of 4.0 printed.
            Assert.Matches(@"RevoGirlHuman\d+ \(x 4\d\.\d, y 4\.0,", Run("wait 17", "show"));
            // Clicking the switch makes the next unit spawned by F1 take the other way; its line
            // has no y part, so the pattern runs straight from x to hp.
            Run("mouse SignSwitch(Clone)#1", "wait 3", "key F1");
            Assert.Matches(@"RevoGirlHuman\d+ \(x 4\d\.\d, hp", Run("wait 17", "show"));
        }

        [Fact]
        public void TheComputersWavesCome()
        {
            Enter();
            // No archer by 40 seconds, one by 50, and two scorpions by 85.
            Assert.DoesNotContain("ElfArcherComputer", Run("wait 40", "show"));
            Assert.Contains("ElfArcherComputer", Run("wait 10", "show"));
            Assert.Equal(2, Regex.Matches(Run("wait 35", "show"), @"ScorpionComputer\d+ ").Count);
        }

        [Fact]
        public void ABuildingIsDemolishedInBuildModeAndItsSlotOffersBuildingAgain()
        {
            Enter();
            // Seven seconds lets the Lumbermill finish before build mode is opened.
            Run("click " + FirstBuildButton, "wait 7", "click buildModeButton", "wait 1");
            // The destroy button asks for confirmation first.
            Assert.Contains("DestroyConfirmPopup(Clone)", Run("press destroyButton", "wait 1", "show"));
            string demolished = Run("click confirmButton", "wait 2", "show");
            Assert.DoesNotContain("LumbermillHuman", demolished);
            Assert.DoesNotContain("destroyButton", demolished);
            // The demolished slot offers the Lumbermill icon again.
            Assert.Contains("Image [lumbermill-building-icon16]", demolished);
        }

        [Fact]
        public void AUnitIsResearchedThenSpawnedAndWalksTheLane()
        {
            Enter();
            // Research turns the disabled icon into the unit's normal one.
            Assert.Contains("Texture [RevoGirl-icon90]", Run("click RevoGirl", "wait 1", "show"));
            string spawned = Run("key F1", "wait 1", "show");
            // A newly spawned unit has full HP, 200/200.
            Assert.Matches(@"RevoGirlHuman\d+ \(x [0-9.]+, hp 200/200\)", spawned);
            // Twenty seconds later it has walked to x 30 or beyond.
            Assert.Matches(@"RevoGirlHuman\d+ \(x [3-9][0-9]\.", Run("wait 20", "show"));
        }

        [Fact]
        public void APopupPausesTheGameAndHidesTheHudUntilItIsClosed()
        {
            Enter();
            // The unit popup hides the bottom HUD panel and stops time, since timeScale is 0.
            Assert.DoesNotContain("bottomButtonPanel", Run("click SteamoCopter", "wait 1", "show"));
            Assert.Equal(0, UnityEngine.Time.timeScale);
            Assert.Contains("bottomButtonPanel", Run("click CloseButton", "wait 1", "show"));
            Assert.Equal(1, UnityEngine.Time.timeScale);

            // A shop opened over the popup: once both are closed the HUD takes clicks again.
            Run("click SteamoCopter", "wait 1", "click buttonUpgradeRuby", "wait 1", "click BuyScreenNew(Clone)/CloseButton", "wait 1", "click CloseButton", "wait 1");
            Assert.False(The.ui.GuiElementIsBlocked(null));

            // Queued popups show one at a time.
            GuiBase.AddPopupQueue(() => GuiBase.OpenPaymentWindow());
            GuiBase.AddPopupQueue(() => GuiBase.OpenPaymentWindow());
            Assert.Single(Regex.Matches(Run("wait 1", "show"), "BuyScreenNew"));
            Assert.Single(Regex.Matches(Run("click CloseButton", "wait 1", "show"), "BuyScreenNew"));
            Assert.DoesNotContain("BuyScreenNew", Run("click CloseButton", "wait 1", "show"));
        }

        [Fact]
        public void AWonLevelPaysItsGoldOnceIsSavedAndLeadsBackToTheUpgradeScreen()
        {
            Enter();
            // Kills the enemy main, then finishes the level directly as a win.
            Kill("NatureMainComputer");
            Run("wait 2");
            Session.FinishLevel(FinishState.Win);
            SessionPlayer save = Session.sessionPlayer;
            Assert.True(save.LevelGoldOnce["level04"] > 0);
            // Gold started at 0 in Enter, so the current gold is exactly the one-time reward plus
            // the per-win reward.
            Assert.Equal(save.LevelGoldOnce["level04"] + save.GetWinGoldEveryWin(DifficultyLevel.Hard, Session.CurrentLevel), save.CurrentGold);
            // Nothing of the one-time reward is left, so a later win on Hard does not pay it
            // again.
            Assert.Equal(0, save.GetLeftWinGoldOnce(DifficultyLevel.Hard, Session.CurrentLevel));
            Assert.Contains("WinScreenNewItemsAvailable(Clone)", Run("show"));
            Assert.Contains("scene UpgradeScreen", Run("click CloseButton", "wait 3", "show"));

            // Quits and restarts the same player, then goes to the campaign so the save is loaded
            // again.
            Run("quit");
            player.Start();
            Run("click Singleplayer", "wait 1", "click campaign1", "wait 5");
            Assert.True(Session.sessionPlayer.IsLevelCompletedAt("level04", DifficultyLevel.Hard));
            Assert.True(Session.sessionPlayer.IsLevelUnlocked("level05"));
            // The gold earned survives the restart.
            Assert.Equal(save.CurrentGold, Session.sessionPlayer.CurrentGold);
        }

        [Fact]
        public void ALostLevelShowsTheLoseScreenOnceWhoseRestartSpendsALife()
        {
            Enter();
            // Kills the player's own main, then finishes the level as lost.
            Kill("HumanMainHuman");
            Run("wait 2");
            Session.FinishLevel(FinishState.Lose);
            string lost = Run("wait 3", "show");
            Assert.Single(Regex.Matches(lost, "LoseScreen\\(Clone\\)"));
            Assert.Contains("PrepareButton", lost);
            Run("click RestartButton", "wait 1");
            // Restarting shows the level's comic again, which is skipped.
            player.SkipComix();
            Assert.Contains("scene level04", Run("wait 3", "show"));
            // Entering and restarting have spent two lives.
            Assert.Equal(RubySetup.MaxLives - 2, Session.IntegrationService.Get(WealthType.LIVES));
        }

        [Fact]
        public void AHeroLevelUpOpensTheSkillPickWhoseSkillAppliesAtOnce()
        {
            // Starting 95 experience short of the next hero level, the hero needs only the archer
            // kill credited below to level up.
            Enter(heroExp: 95);
            Run("wait 50");
            Kill("ElfArcherComputer", "SteamHeroHuman");
            Assert.Contains("SkillPickPanel(Clone)", Run("wait 2", "show"));
            // The skill pick pauses the game.
            Assert.Equal(0, UnityEngine.Time.timeScale);
            // Picks the first skill offered, which is MaxHp at level 1, as the following asserts
            // check.
            string picked = Run("click SkillUpgradeButton(Clone)#1", "wait 1", "click Close", "wait 1", "show");
            Assert.Equal(2, Session.sessionPlayer.CurrentHeroLevel);
            Assert.Equal(1, (int)Session.sessionPlayer.CurrentHeroSkillLevel[SkillKind.MaxHp]);
            // With MaxHp 1 the hero's maximum HP is 1100.
            Assert.Matches(@"SteamHeroHuman\d+ \([^)]*/1100\)", picked);
            Assert.Equal(1, UnityEngine.Time.timeScale);

            // Quitting mid-level soft-saves it.
            Run("quit");
            player.Start();
            // Loading the save after the restart shows the hero level gained mid-level.
            Assert.Equal(2, Session.LoadSave().CurrentHeroLevel);
        }

        [Fact]
        public void TheLastLevelWonShowsTheFinalScreenWithTheLevelTimeAndUnlocksNature()
        {
            // Level 24, with levels 1 to 23 marked as won.
            Enter(level: 24);
            Kill("NatureMainComputer");
            string final = Run("wait 2", "click CloseButton", "wait 3", "show");
            Assert.Contains("scene FinalScreen", final);
            // The final screen shows the endless-mode line with the level time on the line below.
            Assert.Contains("Endless mode unlocked!\nLevelTime", final.Replace("\r", ""));
            Assert.Contains(Campaign.NatureCampaign, Session.sessionPlayer.UnlockedCampaigns);
        }

        [Fact]
        public void TheFirstLevelsTutorialGoesStepByStepAsThePlayerDoesWhatItAsks()
        {
            // A player with no save JSON, so the first campaign starts at its tutorial level, not
            // at the level map.
            player = new TestPlayer();
            player.Start();
            player.Run("click Singleplayer", "wait 1", "click campaign1", "wait 3");
            player.SkipComix();
            const string Lumbermill = "click LumbermillPoint/SmallBuildPanel(Clone)/SmallBuildButton(Clone)#1";
            const string SecondLumbermill = "click SecondLumbermillPoint/SmallBuildPanel(Clone)/SmallBuildButton(Clone)#1";
            // A fixed script of build, research, spawn, walk and spell steps, with waits timed for
            // the tutorial to advance between them.
            string played = Run("wait 12", Lumbermill, "wait 40", "click RevoGirl", "wait 3", "key F1", "wait 5", "key F1", "wait 10", SecondLumbermill,
                "wait 30", "hold LeftArrow 4", "wait 1", "hold RightArrow 9", "wait 1", "hold Alpha1 6", "wait 2", "key F1", "wait 8", "key F1", "wait 8",
                "key F1", "wait 8");
            string[] goals = { "tut_step_01_goa_01", "tut_step_01_dia_02", "tut_step_04_goa_01", "tut_step_01_goa_01", "tut_step_05_goa_01",
                "tut_step_07_goa_01", "tut_step_07R_goa_01", "tut_step_07R_goa_02" };
            // Each search starts where the last goal was found, so the goals must appear in this
            // order; the second tut_step_01_goa_01 must come after tut_step_04_goa_01.
            int at = 0;
            foreach (string goal in goals)
            {
                at = played.IndexOf("[Tool] " + goal, at, StringComparison.Ordinal);
                Assert.True(at >= 0, goal);
            }
        }

        [Fact]
        public void AMissionsSkippedIntroEndsAtNormalSpeedAndItIsLostWithItsMain()
        {
            // Level 2 with only RevoGirl and Lumbermill unlocked.
            Enter("\"RevoGirl\":1", "\"Lumbermill\":1", level: 2);
            Run("wait 2", "click cinematicSkipButton", "wait 0.1");
            // Skipping the intro fast-forwards it at ten times normal speed.
            Assert.Equal(10, UnityEngine.Time.timeScale);
            Assert.Contains("[Tool] tut_step_01_goa_01", Run("wait 30"));
            // Once the intro has ended and the first goal has shown, speed is back to normal.
            Assert.Equal(1, UnityEngine.Time.timeScale);
            Kill("HumanMainHuman");
            Assert.Contains("LoseScreen(Clone)", Run("wait 5", "show"));
        }

        [Fact]
        public void TheThirdMissionIsWonWhenTheUfoStealsCharlie()
        {
            // Walks right and casts the spell in turns, then waits and walks on to the far end of
            // the lane.
            Enter(level: 3);
            string walked = Run("wait 8", "hold RightArrow 3", "hold Alpha1 3", "hold RightArrow 3", "hold Alpha1 3", "hold RightArrow 3", "hold Alpha1 3",
                "hold RightArrow 3", "hold Alpha1 3", "hold RightArrow 3", "wait 15", "hold RightArrow 10", "show");
            Assert.Contains("[Tool] hum_mis_03_ig_05_goa", walked);
            Assert.Matches(@"SteamHeroHuman\d+ \(x 90\.0", walked);
            Kill("NatureMainComputer");
            // With the enemy main down, the UfoAgainstAll object appears, and later the game
            // returns to the upgrade screen with the level completed.
            Assert.Contains("UfoAgainstAll", Run("wait 35", "show"));
            Assert.Contains("scene UpgradeScreen", Run("wait 30", "show"));
            Assert.True(Session.sessionPlayer.IsLevelCompleted("level03"));
        }
    }
}
