/*
 * Keeps a shared, index-based list of networked prefabs so that a spawn on one peer can be
 * repeated on the others. It also runs the ready handshake that starts a networked match, relays
 * hero levels, skills and collected resources, and settles winning, losing and disconnection.
 * Start fills the list and map in a fixed order, so a prefab gets the same ID on every peer only
 * when each peer registers the same prefabs in the same order. Clients keep sending ready; the
 * server marks players ready and, once all are, assigns node IDs and broadcasts the game start.
 * Ending a match goes from SetLoser to SetLoserRPC on the server, which picks the winner and sends
 * SetWinnerRPC to every peer, itself included.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class NetworkLogic : Script
{
    internal GameLogic logic;
    /// <summary>
    /// Prefabs in registration order; a prefab's position here is the ID sent in
    /// NetworkInstantiateRPC.
    /// </summary>
    private List<Transform> networkPrefabs = new List<Transform>();
    /// <summary>
    /// Reverse lookup from prefab to its index in networkPrefabs, used on the spawning side.
    /// </summary>
    internal Dictionary<Transform, int> prefabMap = new Dictionary<Transform, int>();
    /// <summary>
    /// Lets ServerStarted run only once, though ready RPCs keep arriving until the game starts.
    /// </summary>
    private bool checkedAllReady = false;
    public NetworkPrefabs prefabLibrary = null;

    void Start()
    {
        // Library prefabs take the first IDs. With three library entries they get 0, 1 and 2, and
        // the first monster config gets 3. Dictionary.Add throws if the same prefab is registered
        // twice.
        if (prefabLibrary != null)
        {
            for (int i = 0; i < prefabLibrary.prefabLibrary.Count; i++)
            {
                Transform prefab = prefabLibrary.prefabLibrary[i];
                prefabMap.Add(prefab, networkPrefabs.Count);
                networkPrefabs.Add(prefab);
            }
        }
        // For each config, monsters come before buildings; changing this order shifts every later
        // ID.
        foreach (PrefabConfig pconfig in The.gameLogic.prefabConfig)
        {
            foreach (UnitPrefabConfig config in pconfig.Monsters)
            {
                prefabMap.Add(config.transform, networkPrefabs.Count);
                networkPrefabs.Add(config.transform);
            }
            foreach (BuildingPrefabConfig config in pconfig.Buildings)
            {
                prefabMap.Add(config.transform, networkPrefabs.Count);
                networkPrefabs.Add(config.transform);
            }
        }
        checkedAllReady = false;
    }

    void OnDisconnectedFromServer(NetworkDisconnection info)
    {
        // Only reacts during a live networked match; RemoveNetwork sets GameType to AfterNetwork,
        // so events after teardown are ignored.
        if (Session.GameType == GameType.Network && !The.gameLogic.GameEnded)
        {
            PeerDisconnected();
        }
    }

    void OnPlayerDisconnected(NetworkPlayer player)
    {
        if (Session.GameType == GameType.Network && !The.gameLogic.GameEnded)
        {
            PeerDisconnected();
        }
    }

    void PeerDisconnected()
    {
        The.ui.messages.Add(Localization.Localize("PeerDisconnected"), MessageKind.SubCentred, string.Empty, 5.0F);
        Disconnected();
    }

    /// <summary>
    /// Drops the network connection before the level is finished with the Disconnected state.
    /// </summary>
    void Disconnected()
    {
        RemoveNetwork();
        Session.FinishLevel(FinishState.Disconnected);
    }

    void LoadMultiplayerScene()
    {
        Session.LoadScene("Multiplayer");
    }

    /// <summary>
    /// The server marks itself ready and checks at once. A client instead keeps sending ready until
    /// the server starts the game.
    /// </summary>
    public void TryStartGame()
    {
        StartCoroutine(WaitingForPlayers());
        if (IsClient())
        {
            StartCoroutine(SendClientReady());
        }
        else
        {
            The.Players.Local.Ready = true;
            CheckReady();
        }
    }

    IEnumerator WaitingForPlayers()
    {
        while (!The.gameLogic.GameStarted)
        {
            // Shows the remote loading progress as a percentage each frame, so 0.42 is shown as
            // 42.
            The.ui.messages.Add(string.Format(Localization.Localize("WaitingSecondPlayerToConnect"),
                The.Players.RemotePlayer.LoadingProgress * 100), MessageKind.SubCentred, "WaitingForPlayers");
            yield return null;
        }
    }

    IEnumerator SendClientReady()
    {
        // Sends again every 0.1 seconds until GameStarted, so the server may get many duplicates;
        // checkedAllReady makes them harmless.
        while (!The.gameLogic.GameStarted)
        {
            networkView.RPC("OnClientReady", RPCMode.Server);
            yield return new WaitForSeconds(0.1F);
        }
    }

    [RPC]
    void OnClientReady(NetworkMessageInfo info)
    {
        The.Players.GetPlayer(info.sender).Ready = true;
        CheckReady();
    }

    void CheckReady()
    {
        if (IsServer() && !this.checkedAllReady)
        {
            // Every registered player must be ready, including the server's own player set in
            // TryStartGame.
            if (The.Players.players.All(x => x.Value.Ready))
            {
                this.checkedAllReady = true;
                ServerStarted();
            }
        }
    }

    void ServerStarted()
    {
        foreach (Node node in The.Graph.nodes) // pre determine ID for synchronous sharing
        {
            node.SyncronizeId();
        }
        // RPCMode.Others leaves out the sender, so the server starts its own game with a direct
        // call.
        networkView.RPC("OnGameStart", RPCMode.Others);
        OnGameStart();
    }

    [RPC]
    void OnGameStart()
    {
       logic.StartGame();
       // Each peer sends only its own hero data, and only when campaign progress is in use.
       if (GameLogic.UseCampaignProgress)
       {
           SendHeroLevel();
       }
    }

    void SendHeroLevel()
    {
        networkView.RPC("ReceiveHeroLevelRPC", RPCMode.Others, The.Players.Local.NetworkPlayer, The.Players.Local.session.CurrentHeroLevel);
        foreach (KeyValuePair<SkillKind, pint> skill in The.Players.Local.session.CurrentHeroSkillLevel)
        {
            // One RPC per skill; the key is sent as an int and cast back in ReceiveHeroSkillRPC.
            networkView.RPC("ReceiveHeroSkillRPC", RPCMode.Others, The.Players.Local.NetworkPlayer, (int)skill.Key, skill.Value.GetValue());
        }
    }

    [RPC]
    void ReceiveHeroLevelRPC(NetworkPlayer player, int heroLevel)
    {
        Debug.Log("set remote hero level = " + heroLevel);
        The.Players.GetPlayer(player).session.SetCurrentHeroLevel(heroLevel);
    }

    [RPC]
    void ReceiveHeroSkillRPC(NetworkPlayer player, int skillKind, int skillLevel)
    {
        SkillKind kind = (SkillKind)skillKind;
        Debug.Log("set remote hero skill = " + kind + " " + skillLevel);
        The.Players.GetPlayer(player).session.SetCurrentHeroSkillLevel(kind, skillLevel);
    }


    public static bool IsNetworkGame()
    {
        return Session.GameType == GameType.Network;
    }

    public static bool IsClient()
    {
        return IsNetworkGame() && Network.peerType == NetworkPeerType.Client;
    }

    public static bool IsServer()
    {
        return IsNetworkGame() && Network.peerType == NetworkPeerType.Server;
    }

    public static Transform NetworkInstantiate(Transform transform)
    {
        return NetworkInstantiate(transform, Vector3.zero, Quaternion.identity);
    }

    public static Transform NetworkInstantiate(Transform transform, Vector3 position, Quaternion rotation)
    {
        // The view ID is allocated once and used both locally and on the remote peers, which links
        // the copies. An unregistered prefab is logged, nothing is spawned and null is returned,
        // so callers must handle null.
        if (IsNetworkGame())
        {
            NetworkViewID id = Network.AllocateViewID();
            int prefabId;
            if (!The.networkLogic.prefabMap.TryGetValue(transform, out prefabId))
            {
                Debug.LogError("Prefab not registered:" + transform.name);
                return null;
            }
            The.networkLogic.networkView.RPC("NetworkInstantiateRPC", RPCMode.Others, prefabId, id, position, rotation);
            Transform instance = Instantiate(transform, position, rotation) as Transform;
            instance.networkView.viewID = id;
            instance.networkView.group = The.networkLogic.networkView.group;
            return instance;
        }
        else
        {
            return Instantiate(transform, position, rotation) as Transform;
        }
    }

    [RPC]
    void NetworkInstantiateRPC(int prefabId, NetworkViewID id, Vector3 position, Quaternion rotation)
    {
        // Rejects IDs outside the list, for example from peers whose registration differs.
        if (prefabId < 0 || prefabId >= networkPrefabs.Count)
        {
            Debug.LogError("Unknown prefab id:" + prefabId);
            return;
        }
        Transform instance = Instantiate(networkPrefabs[prefabId], position, rotation) as Transform;
        instance.networkView.viewID = id;
    }

    public static void NetworkDestroy(GameObject o)
    {
        // Networked objects are removed with Network.Destroy; otherwise the object is destroyed
        // locally.
        if (IsNetworkGame())
        {
            Network.Destroy(o);
        }
        else
        {
            Destroy(o);
        }    
    }

    public static void NetworkDestroy(GameObject o, float delay)
    {
        if (IsNetworkGame())
        {
            // The method is static, so the delayed destroy runs as a coroutine on the networkLogic
            // instance.
            The.networkLogic.StartCoroutine(The.networkLogic.NetworkDestroyCoroutine(o, delay));
        }
        else
        {
            Destroy(o, delay);
        }
    }

    IEnumerator NetworkDestroyCoroutine(GameObject o, float delay)
    {
        yield return new WaitForSeconds(delay);
        Network.Destroy(o);
    }

    public void SetLoser(PlayerClass loser)
    {
        // Ends the game locally, sends the local resource totals, then asks the server to decide
        // the result.
        The.gameLogic.EndGame();
        The.networkLogic.SendPlayerCollectedResources(The.Players.Local);
        networkView.RPC("SetLoserRPC", RPCMode.Server, loser.NetworkPlayer);
    }

    [RPC]
    public void SetLoserRPC(NetworkPlayer loser)
    {
        The.gameLogic.EndGame();
        // The winner is whichever networked player is not the loser; if Network2 lost, Network1
        // wins.
        PlayerClass winner = loser == The.Players.Network1.NetworkPlayer ? The.Players.Network2 : The.Players.Network1;
        The.networkLogic.SendPlayerCollectedResources(The.Players.Local);
        The.networkLogic.SendPlayerCollectedResources(The.Players.RemotePlayer);
        networkView.RPC("SetWinnerRPC", RPCMode.Others, winner.NetworkPlayer);
        // The server applies the result to itself directly, because Others leaves it out.
        SetWinnerRPC(winner.NetworkPlayer);
    }
       
    [RPC]
    public void SetWinnerRPC(NetworkPlayer winnerPlayer)
    {
        The.gameLogic.EndGame();
        PlayerClass winner = The.Players.GetPlayer(winnerPlayer);
        // Each peer turns the shared winner into Win if it is its own player, otherwise into Lose.
        Session.FinishLevel(winner == The.Players.Local ? FinishState.Win : FinishState.Lose);
    }

    static void RemoveNetwork()
    {
        // Changed first, so the disconnect callbacks that follow Network.Disconnect do not finish
        // the level a second time.
        Session.GameType = GameType.AfterNetwork;
        foreach (PlayerClass player in The.Players.players.Values)
        {
            Network.RemoveRPCs(player.NetworkPlayer);
        }
        Network.Disconnect();
        Ping.PingSingleton.StopSendRequiests();
    }

    public void OnQuit()
    {
        // Quitting counts as conceding: the loss is sent before the connection is dropped.
        SetLoser(The.Players.Local);
        Session.IntegrationService.FinishMultiplayerGame(false);
        RemoveNetwork();
    }

    public void SendPlayerCollectedResources(PlayerClass player)
    {
        networkView.RPC("ReceiveCollectedResourcesRPC", RPCMode.Others, player.NetworkPlayer,
                        player.gameInfo.TotalResourcesGenerated[ResourceType.Wood],
                        player.gameInfo.TotalResourcesGenerated[ResourceType.Crystal]);
    }

    [RPC]
    void ReceiveCollectedResourcesRPC(NetworkPlayer player, int wood, int crystals)
    {
        // Replaces the whole resource table with a new one holding only wood and crystal.
        The.Players.GetPlayer(player).gameInfo.TotalResourcesGenerated = new GameResources
        {
            { ResourceType.Wood, wood },
            { ResourceType.Crystal, crystals }
        };
    }

    public void OnPlayerTimeout(PlayerClass player)
    {
        // A timeout takes the same teardown path as a disconnection, with its own message.
        The.ui.messages.Add(Localization.Localize("PeerTimeout"), MessageKind.SubCentred, string.Empty, 5.0F);
        Disconnected();
    }
}
