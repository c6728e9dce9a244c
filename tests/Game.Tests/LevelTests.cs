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

        /// <summary>
        /// Starts level04 on Hard (200 wood) with levels 1-3 won, those units and buildings unlocked and any more fields of the save;
        /// the random source starts from the seed.
        /// </summary>
        string Enter(string units = "\"RevoGirl\":1,\"Hammer\":1", string buildings = "\"Lumbermill\":1,\"CrystalMine\":1", string more = "", int seed = 1)
        {
            UnityEngine.Random.seed = seed;
            player = new TestPlayer("{\"Version\":14,\"CurrentCampaign\":\"HumanCampaign\",\"Race\":\"Human\",\"CurrentGold\":0,\"UnlockedCampaigns\":[\"HumanCampaign\"]," +
                "\"CompletedLevels\":{\"level01\":\"Normal\",\"level02\":\"Normal\",\"level03\":\"Normal\"},\"UnlockedLevels\":{\"level04\":true}," +
                "\"HeroMonster\":\"SteamHero\",\"BuildingLevels\":{\"HumanMain\":1," + buildings + "},\"MonsterLevels\":{" + units + "}" + more + "}");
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

        /// <summary>The HP of the first unit or building shown by that name.</summary>
        static int Hp(string screen, string name)
        {
            return int.Parse(Regex.Match(screen, name + @"\d+ \(x [-0-9.]+(?:, y [-0-9.]+)?, hp (\d+)/").Groups[1].Value);
        }

        /// <summary>The hero's spells, as bought in the upgrade screen (pint values are stored masked).</summary>
        const string HeroSpells = ",\"HeroSpellLevel\":{\"SteamShot\":{\"value\":158320742},\"JetPack\":{\"value\":158320742}}";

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
            Enter("\"RevoGirl\":1,\"Hammer\":1,\"SawMachine\":1", "\"Lumbermill\":3,\"CrystalMine\":3");
            Assert.Contains("UpgradeLabel \"1/2\"", Run("show"));
            Run("click " + FirstBuildButton, "wait 1", "click HumanSlot2/SmallBuildPanel(Clone)/SmallBuildButton(Clone)#2", "wait 1", "key PageUp");
            string early = Run("wait 20", "show").Replace("\r", "");
            Assert.True(int.Parse(Label(early, "ResourceListenerCrystal")) > 0);

            // The tier queued with PageUp starts once it is paid for, and ends after its time.
            Assert.Contains("InfoLabel \"2\"", Run("wait 55", "show"));
        }

        [Fact]
        public void UnitsHitTheEnemyMainWhichShootsBack()
        {
            Enter();
            Run("click RevoGirl", "wait 1", "key F1");
            string fought = Run("wait 44", "show");
            Assert.True(Hp(fought, "NatureMainComputer") < 3750);
            Assert.DoesNotMatch(@"RevoGirlHuman\d+ \([^)]*hp [1-9]", fought);
        }

        [Fact]
        public void HeroWalksWhileTheKeyIsHeldWithItsSkillsAndHpBar()
        {
            Enter(more: HeroSpells + ",\"CurrentHeroSkillLevel\":{\"MaxHp\":{\"value\":158320741}}");
            string walked = Run("hold RightArrow 2", "show");
            Assert.Matches(@"SteamHeroHuman\d+ \(x 7\.0, hp 1200/1200\)", walked);
            Assert.Matches(@"SteamHeroHuman\d+ \(x 7\.0,", Run("wait 2", "show"));
            Run("wait 80");
            var bar = (HPListener)UnityEngine.Object.FindObjectOfType(typeof(HPListener));
            Assert.True(bar.GetComponent<UISprite>().fillAmount < 1);
        }

        [Fact]
        public void HeroSpellHitsAnEnemyAndSpendsEnergyThatComesBack()
        {
            Enter(more: HeroSpells);
            string cast = Run("wait 75", "hold Alpha1 3", "show");
            Assert.Equal(0, Hp(cast, "ElfArcherComputer"));
            int energy = int.Parse(Label(cast.Replace("\r", ""), "ResourceListenerEnergy").TrimEnd('%'));
            Assert.True(energy < 50);
            Assert.Equal("100%", Label(Run("wait 20", "show").Replace("\r", ""), "ResourceListenerEnergy"));
        }

        [Fact]
        public void AKilledEnemyDropsWhatTheHeroPicksUp()
        {
            Enter(more: HeroSpells, seed: 5);
            string dropped = Run("wait 85", "hold Alpha1 10", "wait 60", "hold Alpha1 10", "wait 5", "show").Replace("\r", "");
            Assert.Contains("WoodPrefab(Clone)", dropped);
            int wood = int.Parse(Label(dropped, "ResourceListenerWood"));
            string picked = Run("hold RightArrow 3", "wait 1", "show").Replace("\r", "");
            Assert.DoesNotContain("WoodPrefab(Clone)", picked);
            Assert.True(int.Parse(Label(picked, "ResourceListenerWood")) >= wood + 50);
        }

        [Fact]
        public void ASwitchSendsUnitsTheOtherWay()
        {
            Enter();
            Run("click RevoGirl", "wait 1", "key F1");
            Assert.Matches(@"RevoGirlHuman\d+ \(x 4\d\.\d, y 4\.0,", Run("wait 17", "show"));
            Run("mouse SignSwitch(Clone)#1", "wait 3", "key F1");
            Assert.Matches(@"RevoGirlHuman\d+ \(x 4\d\.\d, hp", Run("wait 17", "show"));
        }

        [Fact]
        public void TheComputersWavesCome()
        {
            Enter();
            Assert.DoesNotContain("ElfArcherComputer", Run("wait 40", "show"));
            Assert.Contains("ElfArcherComputer", Run("wait 10", "show"));
            Assert.Equal(2, Regex.Matches(Run("wait 35", "show"), @"ScorpionComputer\d+ ").Count);
        }

        [Fact]
        public void ABuildingIsDemolishedInBuildModeAndItsSlotOffersBuildingAgain()
        {
            Enter();
            Run("click " + FirstBuildButton, "wait 7", "click buildModeButton", "wait 1");
            Assert.Contains("DestroyConfirmPopup(Clone)", Run("press destroyButton", "wait 1", "show"));
            string demolished = Run("click confirmButton", "wait 2", "show");
            Assert.DoesNotContain("LumbermillHuman", demolished);
            Assert.DoesNotContain("destroyButton", demolished);
            Assert.Contains("Image [lumbermill-building-icon16]", demolished);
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
