using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>The test scenes, reached in developer mode: main menu, the developer keys, Options, Tests and the scene's button.</summary>
    public class TestSceneTests : IDisposable
    {
        readonly TestPlayer player = new TestPlayer();

        public void Dispose()
        {
            player.Dispose();
        }

        /// <summary>The commands that open a test scene from the main menu.</summary>
        internal static string[] Open(string button)
        {
            return new[] { "key LeftControl+LeftAlt+LeftShift+F2", "click Options", "click Tests", "click " + button, "wait 1" };
        }

        [Fact]
        public void AllUnitsSpawnsOneUnitOfEveryKind()
        {
            player.Start();
            string shown = player.Run(Open("AllUnits").Concat(new[] { "wait 2", "show" }).ToArray());
            foreach (MonsterKind kind in Enum.GetValues(typeof(MonsterKind)))
                Assert.Equal(kind == MonsterKind.None ? 0 : 1, Regex.Matches(shown, "\n" + kind + @"Computer\d+ \(").Count);
        }

        [Fact]
        public void BotWarsSidesSpawnCastAndALostMainReturns()
        {
            player.Start();
            string shown = player.Run(Open("BotWars").Concat(new[] { "wait 20", "show" }).ToArray());
            Assert.Matches(@"\n(RevoGirl|Hammer|SawMachine|SteamoCopter|Cannon|SteamTank|Airship)Human\d+ \(", shown);
            Assert.Matches(@"\n(Mastadont|ElfArcher|Scorpion|Eagle|Ent|Druid|Dragon)Computer\d+ \(", shown);
            // The heroes hold the spells researched before they came; no unit reaches the human base in 20 s, so what hurt it
            // there was a spell of the computer's.
            Assert.Contains("  CallTheBomb(Clone)", shown);
            Assert.Contains("  GlobalLightning(Clone)", shown);
            Assert.Contains(Regex.Matches(shown, @"\n\w+Human\d+ \(x ([\d.-]+), hp (\d+)/(\d+)\)").Cast<Match>(),
                m => float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) < 15 && int.Parse(m.Groups[2].Value) < int.Parse(m.Groups[3].Value));
            // The sides' races are those the last game chose (by default, Human and Nature).
            string main = Regex.Match(shown, @"\n(\w+Main)Computer\d+ \(").Groups[1].Value + "Computer";
            LevelTests.Kill(main);
            Assert.DoesNotContain(main, player.Run("wait 0.5", "show"));
            Assert.Contains(main, player.Run("wait 10", "show"));
        }
    }

    public partial class ServerTests
    {
        [Fact]
        public void BenchmarkSendsItsMarksAndShowsItsDialog()
        {
            Start();
            // The first hidden-AI waves are gone before the pooled wave comes.
            Assert.DoesNotContain("RevoGirlHuman", Run(TestSceneTests.Open("Benchmark").Concat(new[] { "wait 37", "show" }).ToArray()));
            string shown = Run("wait 166", "show");
            Assert.Contains("Running skirmish3", shown);
            Assert.Contains("Dialog Benchmark result #1 saved", shown);
            var result = Data.Benchmarks.Single();
            Assert.Equal("517", result["mark"]);
            Assert.Equal("0//18", result["fails"]);
        }
    }
}
