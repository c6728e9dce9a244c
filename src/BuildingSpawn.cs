/*
 * Manages one building slot. It decides which building roles may go there and creates the
 * building, either directly or through a server request on network clients. It tracks how much
 * each generator building has extracted against per-slot resource caps and destroys a generator
 * when its resource runs out. OnCreate fills the lookup maps and places any initial building, so
 * it must run before ResourceLeft, AddResourceGenerated or the level-limit methods. The fields
 * building and player describe the current occupant, and building is null while the slot is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class BuildingSpawn : Spawn
{
    /// <summary>
    /// These defaults are copied into resourceLimitMap by OnCreate. Only that map is read
    /// afterwards.
    /// </summary>
    public ResourceConfig resourceLimit = new ResourceConfig()
    {
        Wood = 9000,
        Crystals = 3000
    };

    /// <summary>
    /// A resource type missing from this map counts as having nothing left, so its generator is
    /// refused here.
    /// </summary>
    internal Dictionary<ResourceType, int> resourceLimitMap = new Dictionary<ResourceType, int>();
    /// <summary>
    /// Running extracted amount per resource. OnCreate sets every ResourceType to 0.
    /// </summary>
    internal Dictionary<ResourceType, float> ResourceGenerated = new Dictionary<ResourceType, float>();

    public List<BuildingRole> AllowedBuildings;
    public Player InitialPlayer;

    public BuildingRole InitialBuilding;

    public BuildingKind InitialBuildingExact;

    public int InitialHP;
    public int MaxHP;
    public List<BuildingLevelLimit> BuildingLevelLimit;
    /// <summary>
    /// Built from BuildingLevelLimit in OnCreate. With duplicate entries the later one wins. A
    /// limit of zero or less means no cap.
    /// </summary>
    internal Dictionary<BuildingKind, int> buildingLevelLimit = new Dictionary<BuildingKind, int>();
    
    internal PlayerClass player;
    internal Building building;
    /// <summary>
    /// Time of the last OnBuildingDie call. It stays negative infinity until the first death.
    /// </summary>
    internal float lastDieTime = Single.NegativeInfinity;
    internal SmallBuildPanel listener;

    /// <summary>
    /// Static, so the counter is shared by all spawns and every building id it builds is distinct.
    /// </summary>
    private static int buildingCount;

    /// <summary>
    /// Adds the occupancy check on top of IsAllowedToBuidSometimes. An occupied slot refuses every
    /// role.
    /// </summary>
    public bool IsAllowedToBuidNow(BuildingRole buildingRole, PlayerClass player)
    {
        if (building != null)
        {
            return false;
        }

        return IsAllowedToBuidSometimes(buildingRole, player);
    }

    /// <summary>
    /// The checks run in order: the role must be a defined enum value, WhoCanBuild must admit the
    /// player, and a slot whose initial building is Main takes nothing new. A generator also needs
    /// its resource left above the threshold. Then either the explicit AllowedBuildings list
    /// decides, or, when it is empty, the player's level-1 kind for the role must not be Main and
    /// must match the player's race.
    /// </summary>
    public bool IsAllowedToBuidSometimes(BuildingRole buildingRole, PlayerClass player)
    {
        if (!Enum.IsDefined(typeof(BuildingRole), buildingRole))
        {
            return false;
        }

        if (!IsAllowedToBuid(player))
        {
            return false;
        }

        if (InitialBuilding == BuildingRole.Main)
        {
            return false;
        }

        switch (buildingRole)
        {
            case BuildingRole.WoodGenerator:
                if (!ResourceCanBeGenerated(ResourceType.Wood))
                {
                    return false;
                }

                break;
            case BuildingRole.CrystalGenerator:
                if (!ResourceCanBeGenerated(ResourceType.Crystal))
                {
                    return false;
                }

                break;
        }

        if (AllowedBuildings.Count == 0)
        {
            BuildingKind buildingKind = player.GetBuildingKind(buildingRole);
            BuildingLevelConfig levelConfig = BuildingsSetup.GetBuildingLevelConfig(buildingKind, 1);
            return levelConfig.BuildingRole != BuildingRole.Main && levelConfig.UnitLevelConfig.Race == player.Race;
        }
        else
        {
            return AllowedBuildings.Contains(buildingRole);
        }
    }

    /// <summary>
    /// Runs once per slot from Slot.ManualStart2. It resets the resource totals, copies the
    /// inspector limits into maps, then places any initial building and finally creates the GUI
    /// listener.
    /// </summary>
    public override void OnCreate()
    {
        foreach (ResourceType item in Enum.GetValues(typeof(ResourceType)))
        {
            ResourceGenerated[item] = 0;
        }

        foreach (var item in resourceLimit.Resources)
        {
            resourceLimitMap[item.Key] = item.Value;
        }

        foreach (var item in BuildingLevelLimit)
        {
            buildingLevelLimit[item.building] = item.limit;
        }


        // An exact kind takes precedence over a role. Both require InitialPlayer to be set, or an
        // exception names the slot.
        if (InitialBuildingExact != BuildingKind.None)
        {
            if (InitialPlayer == Player.None)
            {
                throw new Exception("Failed to construct initial building without a player at slot " + name);
            }

            // Placed at once and for free, with no permission or network-request step.
            AddBuildingRaw(InitialBuildingExact, GetInitialPlayer(), false, true);
        }
        else if (InitialBuilding != BuildingRole.None)
        {
            if (InitialPlayer == Player.None)
            {
                throw new Exception("Failed to construct initial building without a player at slot " + name);
            }
            var player = GetInitialPlayer();
            // Only the owning side builds the initial role building, raw even on a client, so it
            // stands before its HP is set; other peers get it through the buffered configure RPC.
            if (player.IsOwner)
            {
                AddBuildingRaw(player.GetBuildingKind(InitialBuilding), player, false, true);
                // A campaign computer Main building takes HP and armor from the campaign tables
                // indexed by level. Any other building uses MaxHP when it is nonzero.
                if (Session.GameType == GameType.Campaign && this.player.player == Player.Computer && building.buildingRole == BuildingRole.Main)
                {
                    building.attackable.SetMaxHpCinematic(Session.CurrentCampaign.ComputerMainHP.GetValue(Session.CurrentLevel.Index));
                    building.attackable.SetArmor(Session.CurrentCampaign.ComputerMainArmor.GetValue(Session.CurrentLevel.Index));
                }
                else if (MaxHP != 0)
                {
                    building.attackable.SetMaxHpCinematic(MaxHP);
                }
                // Applied after the max-HP step. Zero keeps whatever HP the building already has.
                if (InitialHP != 0)
                    building.attackable.HP = InitialHP;
            }
        }

        // Created for every slot, occupied or not, so later build and depletion events have
        // somewhere to go.
        listener = The.gameLogic.gui.CreateBuildingSpawnListener(this);
    }

    private PlayerClass GetInitialPlayer()
    {
        // In network games only Human and Computer are accepted, mapped to the two network
        // players. Any other value throws.
        if (NetworkLogic.IsNetworkGame())
        {
            switch (InitialPlayer)
            {
                case Player.Human:
                    return The.Players.Network1;
                case Player.Computer:
                    return The.Players.Network2;
                default:
                    throw new Exception("Unknown initial player in multiplayer " + InitialPlayer);
            }
        }
        else
        {
            return The.Players.GetPlayer(InitialPlayer);
        }
    }

    /// <summary>
    /// Request numbers come from this static counter, so each request sent from this process has
    /// its own key in ServerReply.
    /// </summary>
    static int globalRequestNumber = 0;
    Dictionary<int, bool> ServerReply = new Dictionary<int, bool>();

    /// <summary>
    /// Skips the permission check and the cost, and the building is finished at once.
    /// </summary>
    public void ImmediateBuild(BuildingRole buildingRole, PlayerClass player)
    {
        AddBuilding(buildingRole, player, false, true);
    }
    /// <summary>
    /// Checks permission, then charges the construction cost. A refused role throws instead of
    /// returning.
    /// </summary>
    public void Build(BuildingRole buildingRole, PlayerClass player)
    {
        if (IsAllowedToBuidNow(buildingRole, player))
        {
            AddBuilding(buildingRole, player, true, false);
        }
        else
        {
            throw new Exception("Building: " + buildingRole + " Is not Allowed To Buid. building = " + building);
        }
    }

    private void AddBuilding(BuildingRole buildingRole, PlayerClass newPlayer, bool consumeResources, bool immediate)
    {
        BuildingKind buildingKind = newPlayer.GetBuildingKind(buildingRole);
        // A client must ask the server for the slot first. The server or a single-player game
        // builds directly.
        if (NetworkLogic.IsClient())
        {
            StartCoroutine(AddBuildingClient(buildingKind, newPlayer, consumeResources, immediate));
        }
        else
        {
            AddBuildingRaw(buildingKind, newPlayer, consumeResources, immediate);
        }
    }

    /// <summary>
    /// Charges the cost up front and hides the slot locally. It then sends a numbered request and
    /// checks each frame for the reply. On acceptance it builds without charging again. On refusal
    /// it refunds the cost, but only when a cost was charged.
    /// </summary>
    IEnumerator AddBuildingClient(BuildingKind buildingKind, PlayerClass newPlayer, bool consumeResources, bool immediate)
    {
        BuildingConfig buildingConfig = BuildingsSetup.GetBuildingConfig(buildingKind);

        if (consumeResources && !newPlayer.Consume(buildingConfig.ConstructionCost))
        {
            yield break;
        }

        // Hiding the slot locally keeps it from being picked again while the reply is pending.
        slot.SetEnabledLocal(false);

        int requestNumber = globalRequestNumber++;
        networkView.RPC("TryConstructBuildingRPC", RPCMode.Server, (int)buildingKind, newPlayer.NetworkPlayer, requestNumber);

        while (!ServerReply.ContainsKey(requestNumber))
        {
            yield return null;
        }

        if (ServerReply[requestNumber])
        {
            AddBuildingRaw(buildingKind, newPlayer, false, immediate);
        }
        else if (consumeResources)
        {
            newPlayer.Increase(buildingConfig.ConstructionCost);
        }
        yield break;
    }

    /// <summary>
    /// Runs on the server. The first request to find the slot enabled claims it by disabling it,
    /// and any later request for the same slot gets false. Only the requesting player receives the
    /// reply.
    /// </summary>
    [RPC]
    void TryConstructBuildingRPC(int buildingKind, NetworkPlayer newPlayer, int requestNumber)
    {
        if (slot.Enabled)
        {
            networkView.RPC("AddBuildingReply", newPlayer, requestNumber, true);
            slot.SetEnabledLocal(false);
        }
        else
        {
            networkView.RPC("AddBuildingReply", newPlayer, requestNumber, false);
        }
    }

    [RPC]
    void AddBuildingReply(int requestNumber, bool result)
    {
        // Add would throw on a repeated number. The static counter keeps numbers from one process
        // distinct.
        ServerReply.Add(requestNumber, result);
    }

    /// <summary>
    /// Resolves the prefab and configs, and picks the construction level from GameLogic. It charges
    /// the cost if asked, then instantiates over the network and configures the building. For
    /// example, prefab "Tower", player name "P1" and counter 5 give the id "TowerP15". Finally it
    /// starts or finishes construction and disables the slot on all peers.
    /// </summary>
    void AddBuildingRaw(BuildingKind buildingKind, PlayerClass newPlayer, bool consumeResources, bool immediate)
    {
        player = newPlayer;
        BuildingPrefabConfig prefabConfig = PrefabLibrary.GetBuildingPrefabConfig(buildingKind);
        BuildingConfig buildingConfig = BuildingsSetup.GetBuildingConfig(buildingKind);

        int constructionLevel = GameLogic.GetBuildingConstructionLevel(buildingKind, newPlayer);

        BuildingLevelConfig levelConfig = BuildingsSetup.GetBuildingLevelConfig(buildingKind, constructionLevel);

        if (consumeResources && !newPlayer.Consume(buildingConfig.ConstructionCost))
        {
            return;
        }

        var newBuildingTr = NetworkLogic.NetworkInstantiate(prefabConfig.transform);
        building = newBuildingTr.GetComponent<Building>();
        Vector3 offset = new Vector3(0, 0, buildingConfig.Zoffset);
        buildingCount++;
        string id = prefabConfig.transform.name + player.Name + buildingCount;

        building.ConfigureBuilding(player, id, prefabConfig, buildingConfig, levelConfig, offset, slot.Node, immediate, constructionLevel);
        if (NetworkLogic.IsNetworkGame())
        {
            // Buffered, so peers that connect later also receive this configuration.
            building.networkView.RPC("ConfigureBuildingRPC", RPCMode.OthersBuffered, newPlayer.NetworkPlayer, id, (int)buildingKind, offset, slot.Node.Id, immediate, constructionLevel);
        }

        if (immediate)
        {
            building.ImmediateBuild();
        }
        else
        {
            building.StartBuilding();
        }

        slot.SetEnabled(false);
        ListenerAddBuilding(buildingKind);
    }

    public void OnBuildingDie()
    {
        // Frees the slot only locally. Peers learn of the death through whatever destroyed the
        // building.
        building = null;
        lastDieTime = Time.time;
        slot.SetEnabledLocal(true);
    }

    /// <summary>
    /// A limit of zero or less means no scene cap here, as in GetMaxLevel.
    /// </summary>
    public int GetBuildingMaxLevelForScene(BuildingKind buildingKind, PlayerClass player)
    {
        // For example, a mission maximum of 5 with a scene limit of 3 gives 3, and a limit of 0
        // gives 5.
        int res = GameLogic.GetBuildingMaxLevelForMission(buildingKind, player);
        if (buildingLevelLimit.ContainsKey(buildingKind) && buildingLevelLimit[buildingKind] > 0)
        {
            return Mathf.Min(buildingLevelLimit[buildingKind], res);
        }

        return res;
    }

    public GameResources GetBuildingConstructionCost(BuildingRole role, PlayerClass player)
    {
        BuildingKind buildingKind = player.GetBuildingKind(role);
        BuildingConfig buildingConfig = BuildingsSetup.GetBuildingConfig(buildingKind);
        return buildingConfig.ConstructionCost;
    }


    public float ResourceLeft(ResourceType resType)
    {
        if (!resourceLimitMap.ContainsKey(resType))
        {
            return 0;
        }

        // For example, a wood cap of 9000 with 8999.5 extracted leaves 0.5. The result can go
        // below zero when extraction overshoots the cap.
        return resourceLimitMap[resType] - ResourceGenerated[resType];
    }

    /// <summary>
    /// Needs a building on the slot, since it reads building.buildingRole. Once the generator's
    /// resource is exhausted it queues the depletion sound for the local player only, tells the
    /// listener, and kills the building.
    /// </summary>
    public void AddResourceGenerated(ResourceType resType, float value)
    {
        ResourceGenerated[resType] += value;
        switch (building.buildingRole)
        {
            case BuildingRole.WoodGenerator:

                if (!ResourceCanBeGenerated(ResourceType.Wood))
                {
                    if (building.attackable.player == The.Players.Local)
                    {
                        The.gameLogic.soundQueue.Add(The.gameLogic.raceSoundsMap[building.attackable.player.Race].WoodDepleted, null, 20);
                    }
                    DepletedResources(BuildingRole.WoodGenerator);
                    building.Die(true);
                }

                break;
            case BuildingRole.CrystalGenerator:

                if (!ResourceCanBeGenerated(ResourceType.Crystal))
                {
                    if (building.attackable.player == The.Players.Local)
                    {
                        The.gameLogic.soundQueue.Add(The.gameLogic.raceSoundsMap[building.attackable.player.Race].CrystalDepleted, null, 20);
                    }
                    DepletedResources(BuildingRole.CrystalGenerator);
                    building.Die(true);
                }

                break;
        }
    }

    private void DepletedResources(BuildingRole buildingRole)
    {

        if (listener != null)
        {
            listener.DepletedResources(buildingRole);
        }
    }
    
    private void ListenerAddBuilding(BuildingKind buildingKind)
    {
        if (listener != null)
        {
            listener.AddBuilding(buildingKind);
        }
    }

    private bool ResourceCanBeGenerated(ResourceType resType)
    {
        // Remaining amounts at or below 0.0001 count as exhausted.
        return ResourceLeft(resType) > 0.0001f;
    }

    public void SetResourceGenerated(ResourceType resourceType, float amount)
    {
        // Overwrites the running total without the depletion step that AddResourceGenerated
        // performs.
        ResourceGenerated[resourceType] = amount;
    }

    public int GetMaxLevel(BuildingKind buildingKind, PlayerClass player)
    {
        int res = GameLogic.GetBuildingMaxLevelForMission(buildingKind, player);

        if (buildingLevelLimit.ContainsKey(buildingKind) && buildingLevelLimit[buildingKind] > 0)
        {
            res = Mathf.Min(res, buildingLevelLimit[buildingKind]);
        }

        return res;
    }

    public GameResources GetMaxIncome(BuildingKind buildingKind, PlayerClass player)
    {
        // Reports the generation speed of the highest level GetMaxLevel allows here.
        return BuildingsSetup.GetBuildingLevelConfig(buildingKind, GetMaxLevel(buildingKind, player)).ResourceGenerationSpeed;
    }

    /// <summary>
    /// Returns an empty list when the local player may not build here. Otherwise it returns the
    /// AllowedBuildings instance itself, or, if that list is empty, the set gathered from all
    /// slots. Occupancy and resources are not checked.
    /// </summary>
    public List<BuildingRole> GetAllowedBuildings()
    {
        var res = new List<BuildingRole>();

        if (IsAllowedToBuid(The.Players.Local))
        {
            res = AllowedBuildings;
            if (!res.Any())
            {
                res = The.gameLogic.GetAllowedBuildingsFromSlots();
            }
        }

        return res;
    }
}
