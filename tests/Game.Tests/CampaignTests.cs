/*
 * Drives the game through a Host that takes text commands (click, wait, key, show) and writes the
 * screen as text into a shared StringWriter; the tests assert on that text, on the prefs file, and
 * on the static Session state. Each test gets its own prefs file through the GAME_PREFS variable
 * and puts the shared path back when it ends. The module initializer first points GAME_PREFS at a
 * temp file for the whole process, so no test touches the user's own prefs. Before every simulated
 * start, Session.Save and Session.sessionPlayer are cleared, so each StartMenu behaves like a
 * fresh launch that must read the save back from prefs. Two tests click through the menus; the
 * other two call the save API directly after EngineHost.Reset.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using GamePlayer;
using JsonFx.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// IDisposable so that xUnit calls Dispose after each test, which restores the shared prefs
    /// path and deletes this test's file.
    /// </summary>
    public class CampaignTests : IDisposable
    {
        /// <summary>No test keeps its PlayerPrefs in the user's own file.</summary>
        [ModuleInitializer]
        internal static void KeepPrefsAway()
        {
            // A GAME_PREFS value that is already set is kept as it is, and in that case no delete
            // on exit is registered either.
            if (Environment.GetEnvironmentVariable("GAME_PREFS") != null) return;
            // The process id in the name keeps test processes that run at the same time from
            // sharing one file.
            string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".json");
            Environment.SetEnvironmentVariable("GAME_PREFS", path);
            // File.Delete does nothing when the file was never written, so a run that never saved
            // prefs ends without error.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(path);
        }

        /// <summary>
        /// Read when the instance is built, which is after the module initializer has run, so this
        /// holds the process-wide file that Dispose restores.
        /// </summary>
        readonly string sharedPrefs = Environment.GetEnvironmentVariable("GAME_PREFS");
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh file under its own
        /// Guid.
        /// </summary>
        readonly string prefs = Path.Combine(Path.GetTempPath(), "game-campaign-" + Guid.NewGuid() + ".json");
        readonly StringWriter output = new StringWriter();

        public CampaignTests()
        {
            // The variable is process-wide; xUnit runs the tests of one class one after another by
            // default, so each test sees only its own file.
            Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
            ForgetSave();
        }

        public void Dispose()
        {
            // The path is restored before this test's file is deleted, so later code never reads a
            // path whose file is gone.
            Environment.SetEnvironmentVariable("GAME_PREFS", sharedPrefs);
            ForgetSave();
            File.Delete(prefs);
        }

        /// <summary>A new run of the player holds no save in memory.</summary>
        static void ForgetSave()
        {
            // The chained assignment clears both statics, so nothing saved by an earlier run or
            // test stays in memory.
            Session.Save = Session.sessionPlayer = null;
        }

        /// <summary>Starts the player at the main menu and waits for Main.</summary>
        Host StartMenu()
        {
            // Dropping the in-memory save makes each call act as a new launch that has to load
            // progress from the prefs file.
            ForgetSave();
            // Clearing the output here keeps earlier runs' text out of the Assert below.
            output.GetStringBuilder().Clear();
            var host = new Host(output);
            host.Start("MainMenu");
            host.Execute("wait 7");
            // Fails the test if the main menu has not shown Singleplayer after the wait.
            Assert.Contains("\"Singleplayer\"", Show(host));
            return host;
        }

        string Show(Host host)
        {
            // Only the text printed by this show command is returned.
            output.GetStringBuilder().Clear();
            host.Execute("show");
            return output.ToString();
        }

        [Fact]
        public void CreatedProfileLoadsBackOnTheNextStart()
        {
            Host host = StartMenu();
            host.Execute("click Singleplayer");
            host.Execute("wait 1");
            string screen = Show(host);
            Assert.Contains("campaignSelectionScreenPrefab", screen);
            // Before any profile exists, the campaign screen draws no star counter.
            Assert.DoesNotContain("[star]", screen);
            host.Execute("click campaign1");
            host.Execute("wait 2");
            Assert.Contains("scene level01", Show(host));
            // The save has already reached the prefs file once the campaign is entered, before any
            // second start reads it.
            Assert.Contains("\"saveDescription\": \"HumanCampaign;0;0;1\"", File.ReadAllText(prefs));

            // A second start clears memory, so both the star counter and Session.Save below come
            // from the file alone.
            host = StartMenu();
            host.Execute("click Singleplayer");
            host.Execute("wait 1");
            Assert.Contains("Stars \"0 / 96 [star]\"", Show(host));
            host.Execute("click campaign1");
            host.Execute("wait 2");
            Assert.Contains("scene level01", Show(host));
            Assert.Equal(Campaign.HumanCampaign, Session.Save.CurrentCampaign);
        }

        [Fact]
        public void ResetCampaignStartsItAgain()
        {
            Host host = StartMenu();
            host.Execute("click Singleplayer");
            host.Execute("wait 1");
            host.Execute("click campaign1");
            host.Execute("wait 2");
            // The first level won, which is the level area's part.
            Session.Save.CompleteLevel(CampaignSetup.Campaigns[Campaign.HumanCampaign].Levels[0]);
            // Writes the completed level to prefs, so the next StartMenu counts one star.
            Session.SoftSave();

            host = StartMenu();
            host.Execute("key LeftControl+LeftAlt+LeftShift+F2");
            host.Execute("click Profile");
            host.Execute("click Reset campaign");
            host.Execute("wait 1");
            // Right after the reset the counter still shows the earlier star; it reads 0 only
            // after the campaign is entered again and the player restarts, as the last check
            // shows.
            Assert.Contains("Stars \"1 / 96 [star]\"", Show(host));
            host.Execute("click campaign1");
            host.Execute("wait 2");
            Assert.Contains("scene level01", Show(host));

            host = StartMenu();
            host.Execute("click Singleplayer");
            host.Execute("wait 1");
            Assert.Contains("Stars \"0 / 96 [star]\"", Show(host));
        }

        [Fact]
        public void SaveRoundTripsThroughTheEncryption()
        {
            EngineHost.Reset();
            EngineHost.PrefsPath = prefs;
            SessionPlayer player = SessionPlayer.CreateDefaultSave(Campaign.HumanCampaign);
            player.AddGold(123);
            player.SetCurrentHeroLevel(3);
            player.CompleteLevel(CampaignSetup.Campaigns[Campaign.HumanCampaign].Levels[0]);
            player.SaveProgress(false, false, true, false, false);

            string stored = PlayerPrefs.GetString("save");
            // The string in prefs is stored encrypted, not as plain JSON.
            Assert.False(Encryption.IsDecrypted(stored));
            // Removing spaces makes the version check independent of how the JSON is spaced.
            Assert.Contains("\"Version\":14", Encryption.Decrypt(stored).Replace(" ", ""));

            EngineHost.PrefsPath = prefs;
            SessionPlayer loaded = Session.LoadSave();
            // Loading builds a new object from prefs instead of handing back the one in memory.
            Assert.NotSame(player, loaded);
            Assert.Equal(123, loaded.CurrentGold);
            Assert.Equal(Race.Human, loaded.Race);
            Assert.Equal(3, loaded.CurrentHeroLevel);
            Assert.True(loaded.IsLevelCompleted("level01"));
            Assert.True(loaded.IsCampaignUnlocked(Campaign.HumanCampaign));
            // Matching packed descriptions show that the rest of the progress also survived the
            // round trip.
            Assert.Equal(player.GetPackedNiceDescription(), loaded.GetPackedNiceDescription());

            // A save that overwrites the profile keeps the old one as a backup.
            SessionPlayer.CreateDefaultSave(Campaign.HumanCampaign).SaveProgress(false, true, true, false, false);
            // Single also checks that exactly one backup was made.
            string backup = SessionPlayer.GetSaveBackups().Single();
            Assert.Equal(player.GetPackedNiceDescription(), SessionPlayer.LoadDescription(backup));
            SessionPlayer.RestoreBackup(backup);
            // RestoreBackup makes the backup the current Session.Save.
            Assert.Equal(123, Session.Save.CurrentGold);

            // A save kept as plain JSON loads as well.
            ForgetSave();
            // The serialized player is stored without encryption; LoadSave must still read it.
            PlayerPrefs.SetString("save", JsonWriter.Serialize(player));
            Assert.Equal(123, Session.LoadSave().CurrentGold);
        }

        [Fact]
        public void SaveOfAnotherFormatVersionIsRefused()
        {
            EngineHost.Reset();
            EngineHost.PrefsPath = prefs;
            // Only 14 is accepted; 13 and 15 below test one version on each side of it.
            Assert.True(SessionPlayer.IsValidSaveVersion(14, out _));
            foreach (int version in new[] { 13, 15 })
            {
                string newFormat;
                Assert.False(SessionPlayer.IsValidSaveVersion(version, out newFormat));
                SessionPlayer player = SessionPlayer.CreateDefaultSave(Campaign.HumanCampaign);
                player.Version = version;
                string text = Encryption.Encrypt(JsonWriter.Serialize(player));
                // LoadProgressFromBytes turns down the wrong version by returning null.
                Assert.Null(SessionPlayer.LoadProgressFromBytes(null, Encoding.ASCII.GetBytes(text)));

                ForgetSave();
                PlayerPrefs.SetString("save", text);
                // LoadSave turns down the same text by throwing instead.
                Assert.Throws<InvalidSaveException>(() => Session.LoadSave());
            }
        }
    }
}
