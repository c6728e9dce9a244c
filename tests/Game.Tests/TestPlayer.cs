using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using GamePlayer;

namespace Game.Tests
{
    /// <summary>Runs of the player, as a player starts it, with PlayerPrefs in a file of the test's own; what the commands print includes the game's log.</summary>
    public sealed class TestPlayer : IDisposable
    {
        public readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-player-" + Guid.NewGuid().ToString("N") + ".json");
        readonly string oldPrefs = Environment.GetEnvironmentVariable("GAME_PREFS");
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();
        Host host;

        /// <summary>save: the local save as plain JSON (the "save" pref accepts it), or none.</summary>
        public TestPlayer(string save = null)
        {
            Environment.SetEnvironmentVariable("GAME_PREFS", Prefs);
            if (save != null)
                File.WriteAllText(Prefs, JsonSerializer.Serialize(new Dictionary<string, string> { { "save", save } }));
            Console.SetOut(output);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("GAME_PREFS", oldPrefs);
            Session.Save = Session.sessionPlayer = null;
            File.Delete(Prefs);
        }

        /// <summary>A new run, at the main menu once the start-up is over; returns what it printed and showed.</summary>
        public string Start()
        {
            Session.Save = Session.sessionPlayer = null;
            output.GetStringBuilder().Clear();
            host = new Host(output);
            host.Start("MainMenu");
            return output + Run("wait 7", "show");
        }

        public string Run(params string[] commands)
        {
            output.GetStringBuilder().Clear();
            foreach (string command in commands) host.Execute(command);
            return output.ToString();
        }

        /// <summary>Taps through a level's comic, as a player skips it, until it hands over to its level; returns what the taps printed.</summary>
        public string SkipComix()
        {
            string printed = "";
            for (int i = 0; i < 300 && UnityEngine.Application.loadedLevelName.EndsWith("comix"); i++)
                printed += Run("click Page0", "wait 0.1");
            return printed;
        }
    }
}
