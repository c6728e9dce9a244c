using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The network jobs: this run of the player against the web and master server stand-in (on a free port), and the other player
    /// a second run of the start in a process of its own, fed commands as a player types them.
    /// </summary>
    public class MultiplayerTests : IDisposable
    {
        readonly string data = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N") + ".json");
        readonly string oldServer = Environment.GetEnvironmentVariable("GAME_SERVER");
        readonly string[] lobby = { Lobby("LobbyServerAddress"), Lobby("LobbyServerAddressPayments") };
        readonly StringWriter serverLog = new StringWriter();
        readonly TestPlayer player = new TestPlayer();
        readonly StringBuilder peerOutput = new StringBuilder();
        readonly Server server;
        Process peer;

        public MultiplayerTests()
        {
            server = new Server(data, TextWriter.Synchronized(serverLog));
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + server.Start(0));
        }

        public void Dispose()
        {
            if (peer != null && !peer.HasExited)
                peer.Kill();
            server.Stop();
            player.Dispose();
            Environment.SetEnvironmentVariable("GAME_SERVER", oldServer);
            Lobby("LobbyServerAddress", lobby[0]);
            Lobby("LobbyServerAddressPayments", lobby[1]);
            File.Delete(data);
            File.Delete(player.Prefs + ".peer");
        }

        static string Lobby(string name, string value = null)
        {
            FieldInfo field = typeof(GlobalSetup).GetField(name, BindingFlags.Static | BindingFlags.NonPublic);
            if (value != null)
                field.SetValue(null, value);
            return (string)field.GetValue(null);
        }

        /// <summary>Starts the other player at the main menu, then types those commands into it.</summary>
        void StartPeer(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" MainMenu")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.Environment["GAME_PREFS"] = player.Prefs + ".peer";
            start.Environment["GAME_SERVER"] = Environment.GetEnvironmentVariable("GAME_SERVER");
            peer = Process.Start(start);
            peer.OutputDataReceived += (sender, line) => { lock (peerOutput) peerOutput.AppendLine(line.Data); };
            peer.BeginOutputReadLine();
            Peer("wait 7", "click Multiplayer", "wait 1");
            Peer(commands);
        }

        void Peer(params string[] commands)
        {
            foreach (string command in commands)
                peer.StandardInput.WriteLine(command);
            peer.StandardInput.Flush();
        }

        string PeerOutput
        {
            get { lock (peerOutput) return peerOutput.ToString(); }
        }

        /// <summary>
        /// Runs both players (the other one only while fed) half a second of the wall clock at a time until the text shows in what
        /// this one (or the other) printed and showed, for at most a minute; returns what this one printed.
        /// </summary>
        string Until(string text, bool onPeer = false, bool feedPeer = true)
        {
            string printed = "";
            var clock = Stopwatch.StartNew();
            while (!(onPeer ? PeerOutput : printed).Contains(text) && clock.Elapsed.TotalSeconds < 60)
            {
                if (feedPeer)
                    Peer("wait 0.5", onPeer ? "show" : "");
                printed += player.Run("wait 0.5", onPeer ? "" : "show");
                Thread.Sleep(Math.Max(0, 500 * (int)Math.Ceiling(clock.Elapsed.TotalSeconds * 2) - (int)clock.ElapsedMilliseconds));
            }
            Assert.True((onPeer ? PeerOutput : printed).Contains(text), text + " not shown:\n" + (onPeer ? PeerOutput : printed));
            return printed;
        }

        /// <summary>The other player hosts a game (registered with the master server); this one waits at the multiplayer menu.</summary>
        void PeerHosts()
        {
            player.Start();
            player.Run("click Multiplayer", "wait 1");
            StartPeer("gui CreateGame", "wait 1", "type alice", "gui CreateGame");
            Until("ServerCreated", true);
        }

        [Fact]
        public void GameListJoinsACreatedGameUntilThePeerIsGone()
        {
            PeerHosts();
            player.Run("gui GameList", "type bob");
            string list = Until("ConnectToGame");
            Assert.Contains("gui Label \"[127.0.0.1:7100 ]\"", list);
            Assert.Contains("gui Label \"AllYouNeed Deathmatch", list);

            player.Run("gui ConnectToGame");
            Assert.Contains("Connected to server", Until("GameStarted"));
            Assert.Contains("Player connected from 127.0.0.1:", PeerOutput);
            Assert.Contains("/master/unregister", serverLog.ToString());

            peer.Kill();
            Until("PeerDisconnected", feedPeer: false);
            Until("LoseScreen(Clone)", feedPeer: false);
        }

        [Fact]
        public void ConnectByAddressChecksTheProtocolThenTheMatchEndsWhenAMainFalls()
        {
            PeerHosts();
            FieldInfo protocol = typeof(GlobalSetup).GetField("NetworkProtocolVersion", BindingFlags.Static | BindingFlags.NonPublic);
            protocol.SetValue(null, 7);
            try
            {
                player.Run("gui ConnectToIP", "wait 1", "type bob", "type 127.0.0.1", "gui Connect");
                Until("server use protocol version 8, but you - 7");
            }
            finally
            {
                protocol.SetValue(null, 8);
            }
            player.Run("gui Cancel", "wait 1", "gui Connect");
            Until("GameStarted");
            Until("GameStarted", true);

            // A building made on either side shows on the other.
            player.Run("click ComputerSlot1/SmallBuildPanel(Clone)/SmallBuildButton(Clone)#1");
            Peer("click HumanSlot1/SmallBuildPanel(Clone)/SmallBuildButton(Clone)#1");
            Until(" (x 87.0", true);
            Until(" (x 3.0");

            // This side's Main falls: both sides end the match.
            ((Attackable[])UnityEngine.Object.FindObjectsOfType(typeof(Attackable))).First(a => a.name.Contains("Mainbob")).OnHit(1e6f);
            Until("LoseScreen(Clone)");
            Until("LoseScreen(Clone)", true);

            // Quit on the lose screen lets go of the connection: the same runs play a second match, connected by address again.
            lock (peerOutput) peerOutput.Clear();
            Peer("click QuitButton", "wait 1", "click Multiplayer", "wait 1", "gui CreateGame", "wait 1", "gui CreateGame");
            Until("ServerCreated", true);
            player.Run("click QuitButton", "wait 1", "click Multiplayer", "wait 1", "gui ConnectToIP", "wait 1", "type bob", "type 127.0.0.1", "gui Connect");
            Assert.DoesNotContain("Exception", Until("GameStarted"));
        }

        [Fact]
        public void QuickPlayPairsTwoAskingPlayersAndReportsTheGame()
        {
            player.Start();
            StartPeer("gui QuickPlay", "wait 1", "type alice", "gui Play");
            Until("Checking status", true);
            player.Run("click Multiplayer", "wait 1", "gui QuickPlay", "wait 1", "type bob", "gui Play");
            string joined = Until("GameStarted");
            Assert.Contains("Lobby status:MATCHED_READY game game1 client", joined);
            Assert.Contains("Connected to server", joined);
            Assert.Contains("Registering host with gameId:game1", PeerOutput);
            Assert.Contains("/game/started -> game1 STARTED", serverLog.ToString());

            // Quitting the match loses it: the server hears the game finished before the run ends, and the other player wins.
            Peer("quit");
            Assert.DoesNotContain("PeerDisconnected", Until("LoseScreen(Clone)", feedPeer: false));
            peer.WaitForExit(9000);
            Assert.Contains("/game/finished -> game1 COMPLETE", serverLog.ToString());
        }

        [Fact]
        public void QuickPlayCancelsOrGivesUpWithoutTheLobby()
        {
            player.Start();
            player.Run("click Multiplayer", "wait 1", "gui QuickPlay", "wait 1", "gui Play", "wait 2", "gui Cancel", "wait 1");
            Assert.Contains("/game/cancel -> cancelled", serverLog.ToString());

            player.Run("gui QuickPlay", "wait 1", "gui Play", "wait 2");
            server.Stop();
            string failed = player.Run("wait 2", "show");
            Assert.Contains("Failed to match", failed);
            Assert.Contains("gui Label \"MultiplayerMenu\"", failed);
        }

        [Fact]
        public void BackFromTheGameListReturnsToTheMultiplayerMenu()
        {
            player.Start();
            Assert.Contains("gui Label \"MultiplayerMenu\"", player.Run("click Multiplayer", "wait 1", "gui GameList", "wait 1", "key Escape", "wait 1", "show"));
        }

        [Fact]
        public void SilentPeerTimesOut()
        {
            PeerHosts();
            player.Run("gui ConnectToIP", "wait 1", "type bob", "type 127.0.0.1", "gui Connect");
            Until("GameStarted");
            Until("PeerTimeout", feedPeer: false);
        }
    }
}
