/*
 * Plays scripted campaign missions of both races through TestPlayer, taking Masked and Kill from
 * LevelTests. Enter writes a save with both campaigns unlocked, the earlier missions won and the
 * hero at level 30 with no skills, then clicks into the mission on Hard; Dispose disposes the
 * player Enter created. The tests then wait, hold keys and Kill named objects, and check the tool
 * goals, dialogs and win state in the printed output.
 */
using System;
using System.Linq;
using Xunit;
using static Game.Tests.LevelTests;

namespace Game.Tests
{
    /// <summary>A campaign's mission, entered as a player enters it: campaign tile, map button, difficulty.</summary>
    public class MissionTests : IDisposable
    {
        TestPlayer player;

        public void Dispose()
        {
            player.Dispose();
        }

        /// <summary>Starts the campaign's level on Hard with the levels before it won and a hero of the highest level (no skill pick).</summary>
        string Enter(bool nature, int level)
        {
            // The same seed each time, so the scripted timings repeat.
            UnityEngine.Random.seed = 1;
            // Nature missions use "nature" keys, the Elf hero and campaign tile 2; human missions
            // use "level" keys, SteamHero and tile 1.
            string prefix = nature ? "nature" : "level", hero = nature ? "Elf" : "SteamHero", campaign = nature ? "NatureCampaign" : "HumanCampaign";
            // For nature mission 8 this marks nature01 to nature07 as won.
            string won = string.Join(",", Enumerable.Range(1, level - 1).Select(i => "\"" + prefix + i.ToString("00") + "\":\"Normal\""));
            string skills = string.Join(",", Enum.GetNames(typeof(SkillKind)).Select(k => "\"" + k + "\":" + Masked(0)));
            player = new TestPlayer("{\"Version\":14,\"CurrentCampaign\":\"" + campaign + "\",\"Race\":\"" + (nature ? "Nature" : "Human") +
                "\",\"UnlockedCampaigns\":[\"HumanCampaign\",\"NatureCampaign\"],\"CompletedLevels\":{" + won + "},\"UnlockedLevels\":{\"" + prefix +
                level.ToString("00") + "\":true},\"HeroMonster\":\"" + hero + "\",\"HeroLevel\":{\"" + hero + "\":" + Masked(30) + "},\"CurrentHeroSkillLevel\":{" +
                skills + "}}");
            player.Start();
            // Unlike LevelTests.Enter, this neither skips the comic nor waits after choosing the
            // difficulty; a test that meets a comic calls SkipComix itself.
            return player.Run("click Singleplayer", "wait 1", "click campaign" + (nature ? 2 : 1), "wait 5", "click levelsButton", "wait 1",
                "click LevelButton" + level, "wait 1", "click hardButton", "wait 1");
        }

        [Fact]
        public void TheEighthNatureMissionsEntIsLedPastItsCheckpointsAndTheMissionIsWonWhenTheLastEntFalls()
        {
            Enter(true, 8);
            string intro = player.Run("wait 25", "show");
            Assert.Contains("[Tool] nature_mis_8_goa_1", intro);
            Assert.Matches(@"WallPlantAgainstAll\d+ \(x 30\.0,", intro);

            // Breaks the wall with the kill credited to the Elf hero, which starts the escort.
            Kill("WallPlant", "Elf");
            string led = player.Run("wait 6");
            // Thirty rounds of walking right and casting, each followed by a dump appended to the
            // log, take the hero past every checkpoint.
            for (int i = 0; i < 30; i++)
                led += player.Run("hold RightArrow 0.7", "hold Alpha1 1", "show");
            led += player.Run("wait 5");
            // Each search starts where the last step was found, so the steps must appear in this
            // order.
            int at = 0;
            foreach (string step in new[] { "[Tool] nature_mis_8_goa_2", "Dialog nature_mis_8_ig_2_ent", "Dialog nature_mis_8_ig_3_ent",
                "Dialog nature_mis_8_ig_4_ent", "[Tool] tut_step_07R_goa_02" })
            {
                at = led.IndexOf(step, at, StringComparison.Ordinal);
                Assert.True(at >= 0, step);
            }

            // With the human main down the third goal appears, and killing the EntBoss wins the
            // mission.
            Kill("HumanMainComputer");
            Assert.Contains("[Tool] nature_mis_8_goa_3", player.Run("wait 2"));
            Kill("EntBoss");
            Assert.Contains("WinScreenNewItemsAvailable(Clone)", player.Run("wait 5", "show"));
            Assert.True(Session.sessionPlayer.IsLevelCompleted("nature08"));
        }

        [Fact]
        public void TheThirdMissionsGirlCannotBeKilledWhileSheRetreatsBesideTheHero()
        {
            Enter(false, 3);
            player.SkipComix();
            player.Run("wait 25");
            // Looks the unit up directly, because OnHit is called here with partial damage rather
            // than through Kill.
            var girl = UnityEngine.Object.FindObjectsOfType(typeof(Attackable)).Cast<Attackable>().First(a => a.name.StartsWith("RevoGirlHuman"));
            // After her two warnings (4 s) she retreats; the follow check comes within 5 s, the hero beside her.
            girl.OnHit(2400);
            // The hero stays beside her through the follow check, so the Kill that comes next
            // leaves her alive.
            player.Run("wait 9.5");
            Kill("RevoGirlHuman");
            string shown = player.Run("wait 1", "show");
            Assert.Contains("RevoGirlHuman", shown);
            // She is still present, and no los_dia_01 dialog was shown.
            Assert.DoesNotContain("los_dia_01", shown);
        }

        [Fact]
        public void TheTenthMissionsSquadComesInReachAndItsLastPushEndsInAWin()
        {
            Enter(false, 10);
            // Forty seconds in, the squad's goal has appeared; the killed ally is then gone from
            // the scene.
            Assert.Contains("[Tool] tut_step_07R_goa_02", player.Run("wait 40"));
            Kill("DruidComputerAlly");
            Assert.DoesNotContain("DruidComputerAlly", player.Run("wait 3", "show"));

            Kill("NatureMainComputer");
            // Thirty seconds after the enemy main falls a SteamTankSmall unit is on the field, the
            // win screen shows, and level10 is completed.
            string end = player.Run("wait 30", "show");
            Assert.Contains("SteamTankSmallHuman", end);
            Assert.Contains("WinScreenNewItemsAvailable(Clone)", end);
            Assert.True(Session.sessionPlayer.IsLevelCompleted("level10"));
        }
    }
}
