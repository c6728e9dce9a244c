/*
 * Creates and keeps the players of a match, keyed by Player slot, and marks which one is played on
 * this machine. Create reads the game setup from Session and must run before any lookup. In a
 * network game it builds two network players and turns the local one into a human. Otherwise it
 * builds the human, the computer, their allies and two neutral sides. Lookups return null for
 * slots that the current game type did not create.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Players
{
    public Dictionary<Player, PlayerClass> players = new Dictionary<Player, PlayerClass>();
    public PlayerClass Local;

    public PlayerClass Human { get { return GetPlayer(Player.Human); } }
    public PlayerClass Computer { get { return GetPlayer(Player.Computer); } }
    public PlayerClass Network1 { get { return GetPlayer(Player.Network1); } }
    public PlayerClass Network2 { get { return GetPlayer(Player.Network2); } }

    /// <summary>
    /// Create switches the local player to Human control, so in a network game this finds the other
    /// side. In other games it is null.
    /// </summary>
    public PlayerClass RemotePlayer
    {
        get { return players.Values.FirstOrDefault(p => p != Local && p.Control == PlayerControl.Network); }
    }

    public void Create()
    {
        if (Session.GameType == GameType.Network)
        {
            var server = Add(Player.Network1, PlayerControl.Network, Session.serverRace, Session.serverPlayerName);
            server.NetworkPlayer = Session.serverNetworkPlayer;
            var client = Add(Player.Network2, PlayerControl.Network, Session.clientRace, Session.clientPlayerName);
            client.NetworkPlayer = Session.clientNetworkPlayer;
            // Network1 is always the server's player and Network2 the client's.
            Local = Network.isServer ? server : client;
            Local.NetworkPlayer = Network.player;
            Local.Control = PlayerControl.Human;
            if (Session.sessionPlayer != null)
                Local.session = Session.sessionPlayer;
        }
        else
        {
            bool skirmish = Session.GameType == GameType.Skirmish;
            // A skirmish, or a game with no campaign save, uses the race picked for the server
            // slot, while a campaign uses the save's race. An unset race falls back to Human.
            Race humanRace = skirmish || Session.sessionPlayer == null ? Session.serverRace : Session.sessionPlayer.Race;
            if (humanRace == Race.None)
                humanRace = Race.Human;
            // The computer takes the skirmish's chosen client race when one is set. Otherwise it
            // takes the opposite race: a Human player faces Nature, and any other race faces
            // Human.
            Race computerRace = skirmish && Session.clientRace != Race.None ? Session.clientRace : humanRace == Race.Human ? Race.Nature : Race.Human;
            Local = Add(Player.Human, PlayerControl.Human, humanRace, "Human");
            if (Session.sessionPlayer != null)
                Local.session = Session.sessionPlayer;
            Add(Player.Computer, PlayerControl.Computer, computerRace, "Computer");
            Add(Player.HumanAlly, PlayerControl.Computer, humanRace, "HumanAlly");
            Add(Player.ComputerAlly, PlayerControl.Computer, computerRace, "ComputerAlly");
            Add(Player.Neutral, PlayerControl.Computer, Race.Neutral, "Neutral");
            Add(Player.AgainstAll, PlayerControl.Computer, Race.Neutral, "AgainstAll");
        }
        // Read after the players exist, through Session's difficulty, which depends on the game
        // type and the save.
        int initialWood = DifficultyLevelsSetup.GetSetting(DifficultySetting.InitialResources, Session.DifficultyLevel);
        foreach (var player in players.Values)
        {
            // Every player, network or not, gets a fresh GameInfo and the same starting wood.
            player.Local = player == Local;
            player.gameInfo = new GameInfo();
            player.Increase(ResourceType.Wood, initialWood);
        }
    }

    PlayerClass Add(Player player, PlayerControl control, Race race, string name)
    {
        var playerClass = new PlayerClass(player, control, race, name);
        // Assigning by key means a repeated slot replaces the earlier player.
        players[player] = playerClass;
        return playerClass;
    }

    public PlayerClass GetPlayer(Player player)
    {
        PlayerClass result;
        players.TryGetValue(player, out result);
        return result;
    }

    public PlayerClass GetPlayer(NetworkPlayer networkPlayer)
    {
        // Returns the first player with that network identity, or null.
        return players.Values.FirstOrDefault(p => p.NetworkPlayer == networkPlayer);
    }
}
