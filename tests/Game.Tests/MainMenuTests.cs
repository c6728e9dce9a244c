/*
 * Drives the main menu scene on a Host through text commands and checks what show prints. The
 * GAME_PREFS environment variable is pointed at a fresh temporary file before the Host is created,
 * and Dispose restores the previous value and deletes the file. xUnit creates a new instance for
 * each test, so every test gets its own prefs file and a new Host.
 */
using System;
using System.IO;
using GamePlayer;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 2: the main menu, through the player's commands, with its prefs in a file of the test's own.</summary>
    public class MainMenuTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, making the file name unique per
        /// instance.
        /// </summary>
        readonly string prefs = Path.Combine(Path.GetTempPath(), "mainmenu-" + Guid.NewGuid().ToString("N") + ".json");
        /// <summary>
        /// Read before the constructor overwrites it; if it was unset this is null, and restoring
        /// null removes the variable.
        /// </summary>
        readonly string oldPrefs = Environment.GetEnvironmentVariable("GAME_PREFS");
        readonly StringWriter output = new StringWriter();
        readonly Host host;

        public MainMenuTests()
        {
            // Set before the Host exists, so whatever the game reads or writes as prefs uses this
            // file.
            Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
            host = new Host(output);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_PREFS", oldPrefs);
            // File.Delete does not throw when the file was never written.
            File.Delete(prefs);
        }

        /// <summary>Runs the commands and returns what they printed.</summary>
        string Run(params string[] commands)
        {
            // Clearing first means each call returns only the text printed by its own commands.
            output.GetStringBuilder().Clear();
            foreach (string command in commands) host.Execute(command);
            return output.ToString();
        }

        void StartAtMain()
        {
            host.Start("MainMenu");
            // Seven seconds is enough for the menu to get past its loading state and show the main
            // buttons.
            Assert.Contains("\"Singleplayer\"", Run("wait 7", "show"));
        }

        [Fact]
        public void StartReachesMainOnceTheLobbyFails()
        {
            host.Start("MainMenu");
            string initialization = Run("show");
            Assert.Contains("loading", initialization);
            Assert.DoesNotContain("\"Singleplayer\"", initialization);

            // The lobby failure is written to the console, so Console.Out is captured while the
            // menu loads.
            var log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            string main;
            try
            {
                main = Run("wait 7", "show");
            }
            finally
            {
                // Restored in finally so that a failing Run does not leave the console pointing at
                // this log.
                Console.SetOut(console);
            }
            Assert.Contains("Authorization failed: Connection refused (127.0.0.1", log.ToString());
            foreach (string button in new[] { "Singleplayer", "Skirmish", "Profile", "Multiplayer", "Options", "Quit" })
                Assert.Contains("buttonPrefab(Clone) \"" + button + "\"", main);
            Assert.DoesNotContain("Exception", main);
        }

        [Fact]
        public void OptionsQualityAcceptBackAndEscape()
        {
            StartAtMain();
            Assert.Contains("\"Reset profile\"", Run("click Options", "wait 1", "show"));
            string quality = Run("click Quality", "wait 1", "show");
            Assert.Contains("gui Button \"AcceptQuality\"", quality);
            Assert.Contains("gui Toggle \"[x] AutodetectQuality\"", quality);

            // Picks Good, unticks autodetection and accepts, which returns to the options screen
            // showing Key bindings.
            Run("gui Good", "gui AutodetectQuality", "gui AcceptQuality", "wait 1");
            Assert.Contains("\"Key bindings\"", Run("show"));
            string again = Run("click Quality", "wait 1", "show");
            // Reopening the quality dialog shows the chosen level and the unticked box, so both
            // were kept.
            Assert.Contains("[Good]", again);
            Assert.Contains("gui Toggle \"[ ] AutodetectQuality\"", again);

            // Cancel leaves the dialog and Back returns to the main buttons; Escape from Options
            // does the same.
            Run("gui Cancel", "wait 1", "click Back", "wait 1");
            Assert.Contains("\"Singleplayer\"", Run("show"));
            Run("click Options", "wait 1", "key Escape", "wait 1");
            string main = Run("show");
            Assert.Contains("\"Singleplayer\"", main);
            Assert.DoesNotContain("\"Reset profile\"", main);
        }

        [Fact]
        public void ResetProfileSavesADefaultAndOffersTheCampaigns()
        {
            StartAtMain();
            string shown = Run("click Options", "wait 1", "click Reset profile", "wait 1", "show");
            Assert.Contains("campaignSelectionScreenPrefab(Clone)", shown);
            Assert.Contains("\"HumanCampaign\"", shown);
            // Resetting writes a save into the prefs file.
            Assert.Contains("\"save\"", File.ReadAllText(prefs));
        }

        [Fact]
        public void LanguageSelectorListsEveryLanguage()
        {
            StartAtMain();
            // Replaces the language list with its first entry plus an empty asset named "Russian",
            // then reloads the scene so the selector is rebuilt from it.
            Localization.instance.languages = new[] { Localization.instance.languages[0], new UnityEngine.TextAsset("") { name = "Russian" } };
            Run("scene MainMenu", "wait 1");
            Assert.Equal(new[] { "English", "Russian" }, ((UIPopupList)UnityEngine.Object.FindObjectOfType(typeof(UIPopupList))).items);
        }

        [Fact]
        public void QuitEndsThePlayer()
        {
            StartAtMain();
            Run("click Quit");
            // Clicking Quit ends the player.
            Assert.True(host.Ended);
        }
    }
}
