/*
 * Drives the screens between campaign levels from a prepared save. Open builds a Human campaign
 * save as JSON, hands it to a new TestPlayer, starts it and walks from Singleplayer through the
 * campaign tile to the upgrade screen. Each test then clicks through tabs, popups and purchases,
 * checking the printed screen or Session state directly. Paid purchases are simulated through
 * DefaultPurchaseCallback. Open must run before Run or Dispose, since it creates the player.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>The screens between levels, reached as a player reaches them: Singleplayer, the campaign tile, the upgrade screen.</summary>
    public class UpgradeScreenTests : IDisposable
    {
        /// <summary>
        /// Save fragment with level01 completed on Normal and level01 and level02 unlocked. Tests
        /// pass their own fragment to change the map.
        /// </summary>
        const string Level01Won = "\"CompletedLevels\":{\"level01\":\"Normal\"},\"UnlockedLevels\":{\"level01\":true,\"level02\":true}";
        TestPlayer player;

        public void Dispose()
        {
            player.Dispose();
        }

        /// <summary>Opens the upgrade screen on a Human save with that gold, those levels and any more fields.</summary>
        string Open(int gold, string levels = Level01Won, string more = "")
        {
            // The more argument is appended right after MonsterLevels and must begin with a comma,
            // as the artifact test's does.
            player = new TestPlayer("{\"Version\":14,\"CurrentCampaign\":\"HumanCampaign\",\"Race\":\"Human\",\"CurrentGold\":" + gold +
                ",\"UnlockedCampaigns\":[\"HumanCampaign\",\"NatureCampaign\"]," + levels +
                ",\"HeroMonster\":\"SteamHero\",\"BuildingLevels\":{\"HumanMain\":1},\"MonsterLevels\":{\"RevoGirl\":1}" + more + "}");
            player.Start();
            return player.Run("click Singleplayer", "wait 1", "click campaign1", "wait 5", "show");
        }

        string Run(params string[] commands)
        {
            return player.Run(commands);
        }

        /// <summary>As billing would answer a paid purchase.</summary>
        static void BuyRubies(int rubies)
        {
            // The same count is passed twice, while the item type stays purchase_30_rubies
            // whatever count is given.
            new DefaultPurchaseCallback().PurchaseMade(ItemType.purchase_30_rubies, rubies, rubies);
        }

        [Fact]
        public void TabsListUnitsSpellsBuildingsEquipmentAndTheMap()
        {
            string units = Open(5000);
            Assert.Contains("scene UpgradeScreen", units);
            Assert.Contains("buttonName \"Hammer\"", units);
            Assert.Contains("labelGold \"[gold] 2500\"", units);
            // The equipment tab lists spells, with a locked-panel icon for those still locked.
            string spells = Run("click equipmentButton", "wait 1", "show");
            Assert.Contains("buttonName \"JetPack\"", spells);
            Assert.Contains("[unlock-small-panel-locked]", spells);
            Assert.Contains("buttonName \"Boiler\"", Run("click buildButton", "wait 1", "show"));
            Assert.Contains("EquipScreen(Clone)", Run("click heroButton", "wait 1", "show"));
            string map = Run("click levelsButton", "wait 1", "show");
            // Only level01 is completed, and the map counts 2 stars out of 96.
            Assert.Contains("starsCount \"2/96\"", map);
            Assert.Contains("Icon [level-map-current]", map);
            Assert.DoesNotContain("Exception", map);
        }

        [Fact]
        public void UnitSpellAndBuildingUnlockForGold()
        {
            Open(7500);
            string hammer = Run("click Hammer", "wait 1", "click buttonUpgrade", "wait 1", "show");
            Assert.Contains("popupName \"Hammer 1/20\"", hammer);
            // 7500 gold less the Hammer unlock leaves 5000 on the counter, so that unlock cost
            // 2500.
            Assert.Matches(@"GoldCounter(\s+\w+)+\s+labelSmall ""5000""", hammer);
            Run("click CloseButton", "wait 1", "click equipmentButton", "wait 1", "click JetPack", "wait 1", "click buttonUpgrade", "wait 1");
            Assert.True(Session.Save.IsUnlocked(SpellKind.JetPack));
            Assert.Contains("headerLabel \"BuildingUnlockDone\"", Run("click CloseButton", "wait 1", "click buildButton", "wait 1", "click Lumbermill", "wait 1", "click buttonUpgrade", "wait 1", "show"));
            Run("quit");
            // After JetPack and Lumbermill, the saved description shows 2500 gold, so those two
            // together cost the other 2500.
            Assert.Contains("\"saveDescription\": \"HumanCampaign;2;2500;1\"", System.IO.File.ReadAllText(player.Prefs));
        }

        [Fact]
        public void RubiesPayWhereGoldIsShort()
        {
            Open(0);
            // With no gold and no rubies, the ruby upgrade opens the shop first.
            Assert.Contains("BuyScreenNew(Clone)", Run("click Hammer", "wait 1", "click buttonUpgradeRuby", "wait 2", "show"));
            BuyRubies(100);
            Run("click BuyScreenNew(Clone)/CloseButton", "wait 1", "click buttonUpgradeRuby", "wait 1");
            // 100 rubies were bought and 75 are left, so the ruby upgrade cost 25 and took Hammer
            // to level 1.
            Assert.Equal(1, Session.Save.GetMonsterUpgradeLevel(MonsterKind.Hammer));
            Assert.Equal(75, Session.IntegrationService.Get(WealthType.RUBIES));

            // Short of gold, the exchange window turns rubies into the gold missing, and the upgrade goes through.
            Assert.Contains("rubyCount \"5 [ruby]\"", Run("click buttonUpgrade", "wait 1", "show"));
            Run("click exchangeButton", "wait 1");
            // The exchange costs the 5 rubies shown, leaving 70, and raises Hammer to level 2.
            Assert.Equal(2, Session.Save.GetMonsterUpgradeLevel(MonsterKind.Hammer));
            Assert.Equal(70, Session.IntegrationService.Get(WealthType.RUBIES));
        }

        [Fact]
        public void ATierNeedsTheTierBelow()
        {
            Open(50000);
            // SawMachine cannot be upgraded before Hammer, and its level stays 0.
            Assert.Contains("popupName \"CannotUpgrade\"", Run("click SawMachine", "wait 1", "click buttonUpgrade", "wait 1", "show"));
            Assert.Equal(0, Session.Save.GetMonsterUpgradeLevel(MonsterKind.SawMachine));
            Run("click CloseButton", "wait 1", "click CloseButton", "wait 1", "click Hammer", "wait 1", "click buttonUpgrade", "wait 1", "click CloseButton", "wait 1");
            Run("click SawMachine", "wait 1", "click buttonUpgrade", "wait 1");
            // Once Hammer is upgraded, the same SawMachine upgrade goes through.
            Assert.Equal(1, Session.Save.GetMonsterUpgradeLevel(MonsterKind.SawMachine));
        }

        [Fact]
        public void LevelButtonChoosesADifficultyAndLoadsTheLevel()
        {
            Open(0);
            string selector = Run("click levelsButton", "wait 1", "click LevelButton2", "wait 1", "show");
            Assert.Contains("starsCountLabel \"[00dd00]2[-] / 2 [star]\"", selector);
            Assert.Contains("scene level02", Run("click hardButton", "wait 3", "show"));
            // The chosen difficulty is stored on the session player.
            Assert.Equal(DifficultyLevel.Hard, Session.sessionPlayer.DifficultyLevel);
        }

        [Fact]
        public void WithoutLivesTheLifePopupRefillsThemForRubies()
        {
            Open(0);
            // With lives at 0, the level button opens the life popup instead of the difficulty
            // selector.
            Session.IntegrationService.Set(WealthType.LIVES, 0);
            Assert.Contains("LifePopup(Clone)", Run("click levelsButton", "wait 1", "click LevelButton2", "wait 1", "show"));
            Assert.Contains("BuyScreenNew(Clone)", Run("click refillButton", "wait 1", "show"));
            BuyRubies(50);
            Run("click BuyScreenNew(Clone)/CloseButton", "wait 1", "click refillButton", "wait 1");
            Assert.Contains("DifficultySelector(Clone)", Run("wait 1", "show"));
            Run("quit");
            player.Start();
            // A fresh start shows the refill was kept, with lives at RubySetup.MaxLives.
            Assert.Equal(RubySetup.MaxLives, Session.IntegrationService.Get(WealthType.LIVES));
        }

        [Fact]
        public void ALifeSpentAtTheCapShowsTheTimerAgain()
        {
            // The regex takes the LifeCounter line and the lines below it indented by 18 spaces.
            // At full lives no labelTimer is among them, and after one life is consumed it is.
            // Carriage returns are removed first so the pattern's newlines match.
            Assert.DoesNotContain("labelTimer\n", Regex.Match(Open(0).Replace("\r", ""), @"LifeCounter\n( {18}.*\n)*").Value);
            Session.IntegrationService.Consume(WealthType.LIVES, 1, TransactionType.SpendLife);
            Assert.Contains("labelTimer\n", Regex.Match(Run("wait 1", "show").Replace("\r", ""), @"LifeCounter\n( {18}.*\n)*").Value);
        }

        [Fact]
        public void MissingStarsAreBoughtForRubies()
        {
            Open(0, "\"CompletedLevels\":{\"level01\":\"Normal\",\"level02\":\"Easy\"},\"UnlockedLevels\":{\"level01\":true,\"level02\":true,\"level03\":true}");
            // With level01 on Normal and level02 on Easy, the level03 selector shows 3 of 4 stars
            // in red.
            Assert.Contains("starsCountLabel \"[FF0000]3[-] / 4 [star]\"", Run("click levelsButton", "wait 1", "click LevelButton3", "wait 1", "show"));
            BuyRubies(10);
            string bought = Run("click buyStarsButton", "wait 1", "show");
            // The 10 rubies pay for the missing star: the label turns green at 4 of 4 and the map
            // total becomes 4/96.
            Assert.Contains("starsCountLabel \"[00dd00]4[-] / 4 [star]\"", bought);
            Assert.Contains("starsCount \"4/96\"", bought);
        }

        [Fact]
        public void HeroEquipsAndUnequipsAnArtifact()
        {
            // The artifact comes from the save, already in storage at level 1.
            Open(0, more: ",\"Artifacts\":[{\"ArtifactKind\":\"SteamHelmet\",\"Level\":1}]");
            Assert.Contains("icon [SteamHelmet-icon90]", Run("click heroButton", "wait 1", "show"));
            Assert.Contains("nameLabel \"SteamHelmet\"", Run("click StorageSlot(Clone)", "wait 1", "show"));
            string equipped = Run("click equipButton", "wait 1", "show");
            Assert.True(Session.Save.IsEquipped(Session.Save.Artifacts[0]));
            // The slot's icon is matched on the line after SlotSteamHelmet, indented by 20 spaces.
            Assert.Contains("SlotSteamHelmet\n" + new string(' ', 20) + "icon [SteamHelmet-icon90]", equipped.Replace("\r", ""));
            // Selecting the equipped slot and pressing equip again takes the artifact off.
            Run("click SlotSteamHelmet", "wait 1", "click equipButton", "wait 1");
            Assert.False(Session.Save.IsEquipped(Session.Save.Artifacts[0]));

            // In equip mode a click on an artifact equips it at once.
            Run("click EquipButton", "wait 1", "click StorageSlot(Clone)", "wait 1", "click EquipButton", "wait 1");
            Assert.True(Session.Save.IsEquipped(Session.Save.Artifacts[0]));
        }

        [Fact]
        public void CloseAsksThenReturnsToTheMainMenu()
        {
            Open(0);
            // closeButton asks first, and the main menu appears only after the confirmation.
            Assert.Contains("ButtonLabel \"AreYouSureExitButton\"", Run("click closeButton", "wait 1", "show"));
            Assert.Contains("\"Singleplayer\"", Run("click AreYouSureExitButton", "wait 5", "show"));
        }

        [Fact]
        public void FinalScreenShowsStatsAndReturnsToTheMainMenu()
        {
            Open(0);
            Assert.Contains("MissionRewardGold", Run("scene FinalScreen", "wait 2", "show"));
            Assert.Contains("scene MainMenu", Run("click MainMenu", "wait 2", "show"));
        }

        [Fact]
        public void EveryLevelWonLeadsToEndlessModeAndTheNextCampaign()
        {
            // Builds level01 to level24, all on Normal. The 00 format pads each index to two
            // digits.
            string levels = string.Join(",", Enumerable.Range(1, 24).Select(i => "\"level" + i.ToString("00") + "\":\"Normal\""));
            Open(0, "\"CompletedLevels\":{" + levels + "}");
            Assert.Contains("Label \"EndlessLevelIndexSmall 1\"", Run("click levelsButton", "wait 1", "show"));
            Assert.Contains("levelNameLabel \"EndlessLevelIndex 1\"", Run("click NextButton", "wait 1", "show"));

            string tiles = Run("scene MainMenu", "wait 7", "click Singleplayer", "wait 1", "show").Replace("\r", "");
            // The 16-space indents tie the NatureCampaign label, its 0 / 96 stars and its button
            // to the campaign2 entry.
            Assert.Contains("campaign2\n" + new string(' ', 16) + "Label \"NatureCampaign\"\n" + new string(' ', 16) + "Stars \"0 / 96 [star]\"\n" + new string(' ', 16) + "Button", tiles);
        }
    }
}
