/*
 * Starts the Loader, LogoScene and loading scenes on a Host that prints into a StringWriter, sends
 * it text commands, and checks the printed scene names and labels and the playing music clip. A
 * new Host and output are made for each test instance. Run returns only the text written during
 * its own commands, so each assertion sees just its own output.
 */
using System.IO;
using GamePlayer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LoaderTests
    {
        readonly StringWriter output = new StringWriter();
        readonly Host host;

        public LoaderTests()
        {
            host = new Host(output);
        }

        /// <summary>What the start prints for these commands.</summary>
        string Run(params string[] lines)
        {
            // Remembers how much was already written: if output holds 500 characters, only what
            // follows index 500 is returned.
            int from = output.GetStringBuilder().Length;
            foreach (var line in lines) host.Execute(line);
            return output.ToString().Substring(from);
        }

        [Fact]
        public void LoaderPlaysTheComixAndSkipLeadsToMainMenu()
        {
            host.Start("Loader");
            string comix = Run("wait 1.9", "show");
            Assert.Contains("scene Loader", comix);
            Assert.Contains("Page0", comix);
            // At 1.9 seconds the first page's label has begun its text ("Ini") but does not yet
            // show all of it; clicking the page shows the whole text.
            Assert.Contains("Label \"Ini", comix);
            Assert.DoesNotContain("Label \"InitialComix0\"", comix);
            // The loader plays the "Initial" clip, and after the skip the main menu plays
            // "HumanSmallest".
            Assert.Equal("Initial", ((AudioSource)Object.FindObjectOfType(typeof(AudioSource))).clip.name);
            Assert.Contains("Label \"InitialComix0\"", Run("click Page0", "show"));
            Assert.Contains("Page1", Run("click Page0", "wait 1", "show"));
            Assert.Contains("scene MainMenu", Run("click SkipButton", "show"));
            Run("wait 0.1");
            Assert.Equal("HumanSmallest", ((AudioSource)Object.FindObjectOfType(typeof(AudioSource))).clip.name);
        }

        [Fact]
        public void LoaderReachesMainMenuWhenTheComixEnds()
        {
            host.Start("Loader");
            // After 185 seconds the last page (InitialComix8) is showing while still in the
            // Loader, and 15 seconds later the main menu follows.
            string last = Run("wait 185", "show");
            Assert.Contains("Label \"InitialComix8\"", last);
            Assert.Contains("scene Loader", last);
            Assert.Contains("scene MainMenu", Run("wait 15", "show"));
        }

        [Fact]
        public void SkipLeadsToMainMenuWithoutASkipStepButton()
        {
            host.Start("Loader");
            ((LoaderUI)Object.FindObjectOfType(typeof(LoaderUI))).SkipStepButton = null;
            Assert.Contains("scene MainMenu", Run("wait 1", "click SkipButton", "wait 1", "show"));
        }

        [Fact]
        public void LogoSceneWithoutLogoStartsTheLoader()
        {
            host.Start("LogoScene");
            Assert.Contains("scene Loader", Run("wait 1", "show"));
        }

        [Fact]
        public void LoadingSceneLoadsItsTarget()
        {
            host.Start("ResourceLoadStub");
            Session.SceneToLoad = "Loader";
            Session.ShowHints = true;
            // The loading scene loads the scene named in Session.SceneToLoad.
            Assert.Contains("scene Loader", Run("scene Loading", "wait 0.5", "show"));
            // Once loaded, SceneToLoad is reset to an empty string.
            Assert.Equal("", Session.SceneToLoad);
        }
    }
}
