/*
 * Static access points for the running game's logic, graphs, UI, players and units. Set fills them
 * at game start, CreatePlayers follows it, and OnGameEnd clears them.
 */
using System.Collections.Generic;

public static class The
{
    public static GameLogic gameLogic;
    public static NetworkLogic networkLogic;
    public static Graph AllGraph;
    public static PlayerGraph Graph;
    public static UI ui;
    public static Players Players;
    /// <summary>
    /// This field always holds a Cells; Set and OnGameEnd replace it with an empty one so that no
    /// units carry over between games.
    /// </summary>
    public static Cells Cells = new Cells();

    public static void Set(GameLogic logic, NetworkLogic network, List<PrefabConfig> prefabs, Graph allGraph, PlayerGraph graph, UI gameUi)
    {
        gameLogic = logic;
        networkLogic = network;
        AllGraph = allGraph;
        Graph = graph;
        ui = gameUi;
        Cells = new Cells();
        PrefabLibrary.Add(prefabs);
    }

    public static void CreatePlayers()
    {
        Players = new Players();
        Players.Create();
    }

    public static void OnGameEnd()
    {
        Players = null;
        Cells = new Cells();
        gameLogic = null;
    }
}
