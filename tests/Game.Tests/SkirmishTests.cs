/*
 * Plays a skirmish through the main menu's form. It picks Nature for the player, Human for the
 * computer and the Small map, then lets the match run. It checks that the computer built and sent
 * units and its hero, and that killing its main building ends the match with exactly one lose
 * screen. Output is read as printed text, with carriage returns removed so the newline patterns
 * match.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>A skirmish against the computer, started from the main menu's form as a player starts it.</summary>
    public class SkirmishTests : IDisposable
    {
        readonly TestPlayer player = new TestPlayer();

        public void Dispose()
        {
            player.Dispose();
        }

        [Fact]
        public void TheComputerBuildsAndSendsItsUnitsAndHeroAndAFallenMainEndsTheMatchOnce()
        {
            player.Start();
            string form = player.Run("click Skirmish", "wait 1", "gui Nature", "gui Human#2", "gui Small", "wait 1", "show").Replace("\r", "");
            Assert.Contains("gui SelectionGrid \"Random | Human | [Nature]\"\ngui Label \"ComputerRace\"\ngui SelectionGrid \"Random | [Human] | Nature\"", form);

            string played = player.Run("gui StartPlay", "wait 90", "show");
            Assert.Contains("scene Small", played);
            Assert.Matches(@"\n(Lumbermill|CrystalMine)Computer\d+ ", played);
            // A computer unit counts as sent only when its printed x is below 60. The x is parsed
            // with the invariant culture to match the dot in the output.
            var sent = Regex.Matches(played, @"\n(RevoGirl|Hammer|SteamHero)Computer\d+ \(x ([0-9.]+)").Cast<Match>().Where(m => float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture) < 60).ToList();
            Assert.Contains(sent, m => m.Groups[1].Value == "SteamHero");
            Assert.Contains(sent, m => m.Groups[1].Value != "SteamHero");

            LevelTests.Kill("HumanMainComputer");
            // Exactly one LoseScreen must appear, so the match ends only once.
            Assert.Single(Regex.Matches(player.Run("wait 5", "show"), @"LoseScreen\(Clone\)"));
        }
    }
}
