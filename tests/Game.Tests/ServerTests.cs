/*
 * Runs the game player against a local game server that reads a per-test JSON data file, then
 * checks both the player's printed screens and what the server stored. Each test gets a fresh data
 * file, a fresh player and a server started in the constructor. GAME_SERVER tells the player where
 * to connect, and Dispose stops both and restores that variable and GlobalSetup's two lobby
 * fields. Tests that need accounts or saves in place seed them through StartServer, which rewrites
 * the data file between a stop and a restart. Assertions read the server's state back through Data
 * and its request log through serverLog.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The jobs that go through the game's web server: the stand-in runs on a free port with data of the test's own, and the player is pointed at it.</summary>
    public partial class ServerTests : IDisposable
    {
        /// <summary>
        /// A unique file in the temp folder for each test instance, so tests never see each other's
        /// accounts. Dispose deletes it.
        /// </summary>
        readonly string data = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N") + ".json");
        /// <summary>
        /// Kept so Dispose can restore this process-wide variable after tests point it elsewhere.
        /// </summary>
        readonly string oldServer = Environment.GetEnvironmentVariable("GAME_SERVER");
        /// <summary>
        /// GlobalSetup's non-public static lobby addresses are read by reflection before anything
        /// runs, so Dispose can write them back.
        /// </summary>
        readonly string[] lobby = { GlobalSetupField("LobbyServerAddress"), GlobalSetupField("LobbyServerAddressPayments") };
        /// <summary>
        /// Collects the server's log. Tests search it for request lines such as /save/store -&gt;
        /// stored.
        /// </summary>
        readonly StringWriter serverLog = new StringWriter();
        readonly TestPlayer player = new TestPlayer();
        readonly string prefs;
        Server server;
        int port;

        public ServerTests()
        {
            // Read once here. Tests delete, read and rewrite this file to control the local save.
            prefs = player.Prefs;
            // The first start passes port 0. server.Start returns the port actually used, and
            // later restarts reuse it.
            StartServer();
        }

        public void Dispose()
        {
            server.Stop();
            player.Dispose();
            Environment.SetEnvironmentVariable("GAME_SERVER", oldServer);
            // Both lobby fields are static and would carry into the next test, so they are written
            // back by reflection.
            typeof(GlobalSetup).GetField("LobbyServerAddress", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, lobby[0]);
            typeof(GlobalSetup).GetField("LobbyServerAddressPayments", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, lobby[1]);
            File.Delete(data);
        }

        static string GlobalSetupField(string name)
        {
            // Reads a non-public static string field of GlobalSetup by name. GetField returns null
            // for an unknown name, and this line would then throw.
            return (string)typeof(GlobalSetup).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }

        /// <summary>(Re)starts the stand-in on the test's port, its data first changed by seed.</summary>
        void StartServer(Action<ServerData> seed = null)
        {
            // With a seed, the running server is stopped first so the file is not rewritten under
            // it. The seed changes the loaded data, which is saved before the new server reads it.
            // The constructor passes no seed, because server is still null at that point.
            if (seed != null)
            {
                server.Stop();
                ServerData changed = ServerData.Load(data);
                seed(changed);
                changed.Save(data);
            }
            // TextWriter.Synchronized puts the server's writes and the test's reads of the log
            // behind one lock.
            server = new Server(data, TextWriter.Synchronized(serverLog));
            // Passing the previous port keeps the address a running player already uses valid
            // across a restart.
            port = server.Start(port);
            // Setting the variable here also undoes any unreachable address a test set earlier.
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + port);
        }

        ServerData Data
        {
            // Loaded anew on every read, so each assertion sees what the server has saved by then.
            get { return ServerData.Load(data); }
        }

        /// <summary>The account of this machine's device, made for it by the test.</summary>
        static Account Device(ServerData serverData)
        {
            // The Uid is this machine's device identifier, so the player matches this seeded
            // account, which the nick, rating and gift tests rely on.
            var account = new Account { Token = "device", Uid = SystemInfo.deviceUniqueIdentifier, Source = "STANDALONE" };
            serverData.Accounts.Add(account);
            return account;
        }

        string Run(params string[] commands)
        {
            return player.Run(commands);
        }

        string Start()
        {
            return player.Start();
        }

        [Fact]
        public void StartAuthorisesTheDevice()
        {
            string start = Start();
            Assert.Contains("Choosed lobby:http://127.0.0.1:" + port + "/adlobby1/rest/", start);
            // The failure message carries the start output and the server log for diagnosis.
            Assert.True(!start.Contains("Failed to authorize"), start + serverLog);
            Assert.Contains("\"Singleplayer\"", start);
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, Data.Accounts.Single().Uid);
        }

        [Fact]
        public void RegisterThenLogOutAndLogInAgain()
        {
            Start();
            // Commands run in order. The waits give each screen time to open before the next
            // click, and the password is typed twice after the email.
            string registered = Run("click Profile", "wait 1", "click Register", "wait 1", "type e@x.y", "type pw", "type pw", "gui Register", "wait 2", "show");
            Assert.Contains("gui Label \"e@x.y\"", registered);
            Assert.Contains("\"SwitchAccount\"", registered);
            Assert.Equal("e@x.y", Data.Accounts.Single().Email);

            // The device gets an account of its own again, and logging out stores a new save in it.
            Assert.Contains("\"Login\"", Run("click Logout", "wait 3", "show"));
            // The device account is the one with an empty email, which tells it apart from the
            // registered one.
            Account device = Data.Accounts.Single(a => a.Email == "");
            Assert.NotNull(device.Save);

            // The registered account has no save: the login still ends, with a notice.
            string loggedIn = Run("click Login", "wait 1", "type e@x.y", "type pw", "gui Login", "wait 2", "show");
            Assert.Contains("Text \"NoSavesFound (404)\"", loggedIn);
            Assert.Contains("\"SwitchAccount\"", loggedIn);
            Assert.DoesNotContain("Please wait", loggedIn);

            // An entry refused here, after that success, still shows its message.
            Assert.Contains("gui Label \"Password is empty\"", Run("click SwitchAccount", "wait 1", "type a@x.y", "type ", "gui Login", "wait 1", "show"));
        }

        [Fact]
        public void RegisteredAccountLogsInOnTheNextStart()
        {
            Start();
            Run("click Profile", "wait 1", "click Register", "wait 1", "type e@x.y", "type pw", "type pw", "gui Register", "wait 2", "quit");
            Start();
            // Splitting on /lobby1.json and keeping the last piece limits the search to requests
            // made after the second start fetched its lobby.
            Assert.Contains("/auth -> token of e@x.y", serverLog.ToString().Split("/lobby1.json").Last());
        }

        [Fact]
        public void RefusedLoginsLeaveNoAccount()
        {
            Start();
            // Pressing Login with nothing typed is refused on the form itself.
            Assert.Contains("gui Label \"Login is empty\"", Run("click Profile", "wait 1", "click Login", "wait 1", "gui Login", "wait 1", "show"));
            Run("gui Back", "wait 1", "click Profile", "wait 1", "click Login", "wait 1");
            string refused = Run("type someone@x.y", "type pw", "gui Login", "wait 2", "show");
            Assert.Contains("Text \"UnknownEmail\"", refused);
            Assert.Contains("gui Label \"LoginMenu\"", refused);
            Assert.False(Session.IntegrationService.IsAuthorized());
        }

        [Fact]
        public void NewerServerSaveIsDownloadedAtStart()
        {
            Start();
            // Resetting the profile stores a save on the server, which is checked next.
            Run("click Options", "wait 1", "click Reset profile", "wait 2", "quit");
            Assert.NotNull(Data.Accounts.Single().Save);

            // With the prefs file gone the local save is missing, so the next start takes the
            // server's save.
            File.Delete(prefs);
            Assert.Contains("Server -> Local", Start());
            Assert.Contains("campaignSelectionScreenPrefab(Clone)", Run("click Singleplayer", "wait 1", "show"));
        }

        [Fact]
        public void ASaveThatFailsLetsTheNextOneThrough()
        {
            Start();
            // The server is down while the profile is reset, so that first save cannot reach it.
            // The server comes back before the second reset.
            server.Stop();
            Run("click Options", "wait 1", "click Reset profile", "wait 2", "scene MainMenu", "wait 7", "click Options", "wait 1");
            StartServer();
            Run("click Reset profile", "wait 2");
            Assert.Contains("/save/store -> stored", serverLog.ToString());
        }

        [Fact]
        public void LoginKeepsAServerSaveOfAnotherFormat()
        {
            Start();
            Run("click Options", "wait 1", "click Reset profile", "wait 2", "scene MainMenu", "wait 7", "click Profile", "wait 1", "click Register", "wait 1",
                "type e@x.y", "type pw", "type pw", "gui Register", "wait 2");
            // Format 99 is seeded into the stored save. The server still holds 99 after the login,
            // so the login did not replace it.
            StartServer(d => { d.Accounts.Single().Save.Format = 99; });
            Run("click SwitchAccount", "wait 1", "type e@x.y", "type pw", "gui Login", "wait 3");
            Assert.Equal(99, Data.Accounts.Single().Save.Format);
        }

        /// <summary>The local save changed while the server was out of reach, and the server's changed meanwhile.</summary>
        string StartWithBothSavesChanged(string serverHash)
        {
            // The new hash is what makes the server's save count as changed. StartServer also
            // points GAME_SERVER back at the live port.
            StartServer(d => { d.Accounts.Single().Save.Hash = serverHash; });
            string start = Start();
            Assert.Contains("Label \"HumanCampaign: 0 [star] 0 [gold] Level 1\"", start);
            return start;
        }

        [Fact]
        public void MergeDialogKeepsTheLocalOrTheServerSave()
        {
            Start();
            Run("click Options", "wait 1", "click Reset profile", "wait 2", "quit");
            // Points the player at an address out of reach, so the campaign started next changes
            // only the local save.
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:9");
            Start();
            Run("click Options", "wait 1", "click Reset profile", "wait 1", "click campaign1", "wait 2", "quit");
            // The prefs holding both changes are kept so the second case can start from the same
            // state.
            string bothChanged = File.ReadAllText(prefs);

            StartWithBothSavesChanged("server1");
            // Button1 keeps the local save: it is stored and its hash replaces server1.
            Run("click Button1", "wait 2");
            Assert.Contains("/save/store -> stored", serverLog.ToString());
            Assert.NotEqual("server1", Data.Accounts.Single().Save.Hash);

            File.WriteAllText(prefs, bothChanged);
            StartWithBothSavesChanged("server2");
            // Button2 takes the server's save, whose hash stays server2.
            Assert.Contains("Server -> Local", Run("click Button2", "wait 2"));
            Assert.Equal("server2", Data.Accounts.Single().Save.Hash);
        }

        [Fact]
        public void SpendingALifeReportsTheBalance()
        {
            Start();
            Run("click Singleplayer", "wait 1", "click campaign1", "wait 1");
            player.SkipComix();
            Run("wait 1");
            Account account = Data.Accounts.Single();
            // Starting campaign1 spends one life. The server's balance drops by one from
            // RubySetup.MaxLives, and exactly one SpendLife transaction is recorded.
            Assert.Equal(RubySetup.MaxLives - 1, account.Wealth["LIVES"]);
            Assert.Equal("SpendLife", account.Transactions.Single()["reason"].GetString());
        }

        [Fact]
        public void PingBringsGiftsAndTheStatisticsLevel()
        {
            // The seeded device account carries a gift, statistics level 1 and a gold bonus for
            // the player to receive.
            StartServer(d =>
            {
                Account device = Device(d);
                device.Gifts.Add(new Gift { Amount = 1 });
                device.StatisticLevel = 1;
                device.Bonuses.Add(new Bonus { Id = "b1", RewardType = "GOLD", Amount = 300 });
            });
            try
            {
                Start();
                Assert.Contains("ReceivedGiftPopup(Clone)", Run("wait 4", "show"));
                Assert.Equal(1, GlobalSetup.LevelOfStatistic);
                Assert.DoesNotContain("ReceivedGiftPopup(Clone)", Run("click CloseButton", "wait 1", "show"));

                // A bonus comes when the web page reports it.
                Session.IntegrationService.SendMessage("ReportBonus", "b1");
                Assert.Contains("BonusPopupGold(Clone)", Run("wait 1", "show"));
                // Once reported, the bonus is removed from the server's account.
                Assert.Empty(Data.Accounts.Single().Bonuses);
            }
            finally
            {
                // LevelOfStatistic is static and outlives this test, so it is set back even when
                // an assertion fails.
                GlobalSetup.LevelOfStatistic = 2;
            }
        }

        [Fact]
        public void MultiplayerMenuShowsTheNickAndRatingFromTheServer()
        {
            StartServer(d => { Account device = Device(d); device.Nick = "Ace"; device.Rating = 1234; });
            Start();
            string menu = Run("click Multiplayer", "wait 2", "show");
            Assert.Contains("Chat joined as Ace", menu);
            Assert.Contains("gui Label \"PlayerRating 1234\"", menu);
        }

        [Fact]
        public void MultiplayerMenuOpensWithoutAuthorisation()
        {
            // No server answers at this address, yet the menu must still open without an
            // exception.
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:9");
            Start();
            string menu = Run("click Multiplayer", "wait 2", "show");
            Assert.DoesNotContain("Exception", menu);
            Assert.Contains("gui Button \"CreateGame\"", menu);
        }

        [Fact]
        public void StatisticsReachTheServer()
        {
            Start();
            Run("quit");
            // Statistics reach the server after the player quits, so this polls up to 100 times at
            // 50 ms, about 5 seconds, until any batch is stored.
            for (int i = 0; i < 100 && Data.Statistics.Count == 0; i++)
                Thread.Sleep(50);
            // Passes if any event in any stored batch is named authorized.
            Assert.Contains(Data.Statistics.SelectMany(p => p.Events.EnumerateArray()), e => e.GetProperty("event").GetString() == "authorized");
        }

        [Fact]
        public void BankAnswersUnpaidAndRubiesBuyGold()
        {
            Start();
            Run("click Singleplayer", "wait 1", "click campaign1", "wait 1", "scene UpgradeScreen", "wait 2");
            // Billing answers unpaid, so no rubies are credited.
            Assert.Contains("billing answered unpaid", Run("click Bank", "wait 1", "click buyRuby1", "wait 1"));
            Assert.Equal(0, Session.IntegrationService.Get(WealthType.RUBIES));

            // Paid, as billing would answer a purchase.
            new DefaultPurchaseCallback().PurchaseMade(ItemType.purchase_30_rubies, 30, 30);
            int gold = Session.Save.CurrentGold;
            Assert.Contains("buyGold1", Run("click GoldCounter", "wait 1", "show"));
            Run("click buyGold1", "wait 1");
            Assert.Equal(gold + 1000, Session.Save.CurrentGold);
            // The purchase took the balance from 0 to 30. With 20 left on the server, the 1000
            // gold cost 10 rubies.
            Assert.Equal(20, Data.Accounts.Single().Wealth["RUBIES"]);
        }
    }
}
