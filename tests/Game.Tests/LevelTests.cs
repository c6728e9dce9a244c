using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>A campaign level (level04, no tutorial), entered as a player enters it: campaign tile, map button, difficulty.</summary>
    public class LevelTests : IDisposable
    {
        const string FirstBuildButton = "HumanSlot1/SmallBuildPanel(Clone)/SmallBuildButton(Clone)#1";
        TestPlayer player;

        public void Dispose()
        {
            player.Dispose();
        }

        /// <summary>Starts level04 on Hard (200 wood) with levels 1-3 won and those units unlocked.</summary>
        string Enter(string units = "\"RevoGirl\":1,\"Hammer\":1")
        {
            player = new TestPlayer("{\"Version\":14,\"CurrentCampaign\":\"HumanCampaign\",\"Race\":\"Human\",\"CurrentGold\":0,\"UnlockedCampaigns\":[\"HumanCampaign\"]," +
                "\"CompletedLevels\":{\"level01\":\"Normal\",\"level02\":\"Normal\",\"level03\":\"Normal\"},\"UnlockedLevels\":{\"level04\":true}," +
                "\"HeroMonster\":\"SteamHero\",\"BuildingLevels\":{\"HumanMain\":1,\"Lumbermill\":1,\"CrystalMine\":1},\"MonsterLevels\":{" + units + "}}");
            player.Start();
            return player.Run("click Singleplayer", "wait 1", "click campaign1", "wait 5", "click levelsButton", "wait 1", "click LevelButton4", "wait 1",
                "click hardButton", "wait 3", "show");
        }

        string Run(params string[] commands)
        {
            return player.Run(commands);
        }

        static string Label(string screen, string objectName)
        {
            return Regex.Match(screen, objectName + @"\n(?:\s+\S.*\n)*?\s+Label ""([^""]*)""").Groups[1].Value;
        }

        [Fact]
        public void LevelStartsWithMainsHeroHudAndALifeSpent()
        {
            string level = Enter().Replace("\r", "");
            Assert.Contains("scene level04", level);
            Assert.Matches(@"HumanMainHuman\d+ \(x -3\.0, hp 5000/5000\)", level);
            Assert.Matches(@"NatureMainComputer\d+ \(x 93\.0", level);
            Assert.Contains("SteamHeroHuman", level);
            Assert.Equal("200", Label(level, "ResourceListenerWood"));
            Assert.Contains("Image [lumbermill-building-icon16]", level);
            Assert.Contains("Texture [revogirl-disabled-monster-icon90]", level);
            Assert.Equal(RubySetup.MaxLives - 1, Session.IntegrationService.Get(WealthType.LIVES));
        }

        [Fact]
        public void BuildingInASlotTakesItsPriceAndIsRefusedWhenShort()
        {
            Enter();
            string building = Run("click " + FirstBuildButton, "wait 1", "show").Replace("\r", "");
            Assert.Contains("LumbermillHuman", building);
            Assert.Equal("150", Label(building, "ResourceListenerWood"));

            // A crystal mine leaves 50 wood, short of a second one: its button queues it instead.
            string shortOf = Run("click HumanSlot2/SmallBuildPanel(Clone)/SmallBuildButton(Clone)#2", "wait 1",
                "click HumanSlot3/SmallBuildPanel(Clone)/SmallBuildButton(Clone)#2", "wait 1", "show").Replace("\r", "");
            Assert.Single(Regex.Matches(shortOf, @"\nCrystalMineHuman\d+ "));
            Assert.Equal("50", Label(shortOf, "ResourceListenerWood"));
            Assert.Contains("Enqued", shortOf);
        }

        [Fact]
        public void GeneratedResourcesRaiseTheCountersAndPayForTheMainsTier()
        {
            Enter("\"RevoGirl\":1,\"Hammer\":1,\"SawMachine\":1");
            Assert.Contains("UpgradeLabel \"1/2\"", Run("show"));
            Run("click " + FirstBuildButton, "wait 1", "click HumanSlot2/SmallBuildPanel(Clone)/SmallBuildButton(Clone)#2", "wait 1", "key PageUp");
            string early = Run("wait 20", "show").Replace("\r", "");
            Assert.True(int.Parse(Label(early, "ResourceListenerCrystal")) > 0);

            // The tier queued with PageUp starts once it is paid for, and ends after its time.
            Assert.Contains("InfoLabel \"2\"", Run("wait 150", "show"));
        }

        [Fact]
        public void AUnitIsResearchedThenSpawnedAndWalksTheLane()
        {
            Enter();
            Assert.Contains("Texture [RevoGirl-icon90]", Run("click RevoGirl", "wait 1", "show"));
            string spawned = Run("key F1", "wait 1", "show");
            Assert.Matches(@"RevoGirlHuman\d+ \(x [0-9.]+, hp 200/200\)", spawned);
            Assert.Matches(@"RevoGirlHuman\d+ \(x [3-9][0-9]\.", Run("wait 20", "show"));
        }
    }
}
