// The start's level layout: Unity's level scenes (their art and placement) can't be had, so every level is one plain lane of
// waypoints from the human's start to the computer's with a fork in its middle, the two Mains at its ends, building slots on
// both sides, the main camera, the scene's light and its scenario object; the points and slots that a campaign level's
// scenario, or a test scene's own, names stand on that lane too. It adds no game logic: the scene's scripts do what the level
// does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace GamePlayer
{
    public static class Level
    {
        const int Waypoints = 10;
        const float Spacing = 10f;

        /// <summary>The lane of the level built last, from the human's start to the computer's.</summary>
        static readonly List<Node> lane = new List<Node>();

        /// <summary>The points and slots of the level's scenario, by the name of its field.</summary>
        static readonly Dictionary<string, object> named = new Dictionary<string, object>();

        /// <summary>
        /// Where a scenario's points stand on the lane (x, from the human's start at 0 to the computer's at 90), by field name, or
        /// by scenario and field name for one scenario; a list of points takes two, the second 3 further on. A point not listed
        /// stands in the lane's middle.
        /// </summary>
        static readonly Dictionary<string, float> Points = new Dictionary<string, float>
        {
            { "HeroSpawn", 0 },
            { "Level01Scenario.ShootTraningPoint", 30 }, { "Level01Scenario.ShootTraningSpawnPoint", 50 },
            { "Level01Scenario.girlsStopPoint", 22 }, { "Level01Scenario.IdleAnts", 70 }, { "Level01Scenario.IdleArchers", 80 },
            { "Level02scenario.MonsterSpawn", 60 }, { "Level02scenario.MonsterSpawn1", 65 }, { "Level02scenario.MonsterSpawn2", 70 },
            { "Level03scenario.MonsterSpawn", 55 }, { "Level03scenario.MeetingPoint1", 40 }, { "Level03scenario.WallSpawn", 45 },
            { "Level03scenario.MonsterSpawn5", 75 }, { "Level03scenario.MonsterSpawn6", 80 },
            // The outro beyond the enemy base, where the hero walks right to meet Charlie.
            { "Level03scenario.MeetingPoint", 90 }, { "Level03scenario.DisenergizerSpawn", 86 }, { "Level03scenario.UFOSpawn", 70 },
            { "Level03scenario.AdditionalCameraNode", 88 },
            { "BenchmarkScenario.HumanSpawn", 10 }, { "BenchmarkScenario.ComputerSpawn", 80 },
            // Level10: the first squad comes from MonsterSpawn past MeetingPoint1 to MeetingPoint, far enough that its waits for
            // MeetingPoint1, started with its last flyer 11 s after its leader, see it pass; the hero's arrival at MeetingPoint2 sends the
            // second from MonsterSpawn1 past MeetingPoint3 to MeetingPoint4; at the end the hero is walked left to the reinforcements
            // at LastPoint2 and the enemy's last wave comes at LastPoint.
            { "Level10scenario.MeetingPoint", 25 }, { "Level10scenario.MeetingPoint1", 35 }, { "Level10scenario.MonsterSpawn", 80 },
            { "Level10scenario.MeetingPoint2", 50 }, { "Level10scenario.MonsterSpawn1", 85 }, { "Level10scenario.MeetingPoint3", 75 },
            { "Level10scenario.MeetingPoint4", 65 }, { "Level10scenario.LastPoint", 85 }, { "Level10scenario.LastPoint2", 10 },
            // The Nature missions: their units stand along the middle of the lane, patrols go between MeetingPoint and MeetingPoint1.
            { "SpawnPoint", 30 }, { "SpawnPoint1", 35 }, { "SpawnPoint2", 40 }, { "SpawnPoint3", 45 }, { "SpawnPoint4", 50 }, { "SpawnPoint5", 55 },
            { "SpawnPoint6", 60 }, { "SpawnPoint7", 65 }, { "SpawnPoint8", 70 }, { "SpawnPoint9", 75 }, { "SpawnPoint10", 80 },
            { "SpawnPoint11", 83 }, { "SpawnPoint12", 86 }, { "MeetingPoint", 55 }, { "MeetingPoint1", 70 }, { "MeetingPoint2", 30 },
            // Nature06: the saw starts out of reach of the cage (MeetingPoint2), where the Ape waits.
            { "Nature06Scenario.SpawnPoint1", 45 },
            // Nature08: the freed Ent walks right past three checkpoints to where it dies.
            { "PointOne", 45 }, { "PointTwo", 60 }, { "PointThree", 72 }, { "Nature08Scenario.LastPoint", 82 },
            // Nature22: each dragon gives up its chase on nearing the point to its left.
            { "Nature22Scenario.SpawnPoint", 40 }, { "Nature22Scenario.SpawnPoint1", 55 },
            { "Nature22Scenario.MeetingPoint", 20 }, { "Nature22Scenario.MeetingPoint1", 36 },
        };

        /// <summary>A scenario's building slots: x beside the lane, and a building it starts with, by field name.</summary>
        static readonly Dictionary<string, (float x, Player player, BuildingRole building)> Slots = new Dictionary<string, (float, Player, BuildingRole)>
        {
            { "LumbermillPoint", (15, Player.None, BuildingRole.None) },
            { "Level01Scenario.SecondLumbermillPoint", (23, Player.None, BuildingRole.None) },
            { "Level03scenario.BuildingSpawnFirst", (15, Player.Human, BuildingRole.WoodGenerator) },
            { "Level03scenario.BuildingSpawn", (25, Player.None, BuildingRole.None) },
            { "Nature06Scenario.Cage1", (30, Player.Neutral, BuildingRole.None) },
        };

        /// <summary>A scenario's slot that starts with a building of an exact kind (one no role names), by field name.</summary>
        static readonly Dictionary<string, BuildingKind> Exact = new Dictionary<string, BuildingKind>
        {
            { "Nature06Scenario.Cage1", BuildingKind.Cage },
        };

        /// <summary>
        /// The scene's objects beside its root; built before the root's scripts, whose fields point into them. A scene that holds
        /// a scenario of its own (held) gets its points and slots, and the scene adds it after its root's scripts.
        /// </summary>
        public static void Build(string held = null)
        {
            GameObject camera = EngineHost.CreateSceneRoot("Main Camera");
            Camera view = camera.AddComponent<Camera>();
            view.orthographic = true;
            view.orthographicSize = 8;
            camera.transform.position = new Vector3(Spacing, 4, -20);
            camera.AddComponent<BackgroundCamera>();
            camera.AddComponent<Light>();
            GameObject light = EngineHost.CreateSceneRoot("NightLight");
            light.AddComponent<Light>();
            light.AddComponent(Script("NightLight"));

            lane.Clear();
            named.Clear();
            Type scenario = held != null ? Script(held)
                : Session.GameType == GameType.Campaign && Session.CurrentLevel != null && !string.IsNullOrEmpty(Session.CurrentLevel.Scenario)
                ? Script(Session.CurrentLevel.Scenario) : null;
            // The all-units scene is a bare lane: its two ends joined by one edge, with no slots.
            bool bare = held == "AllUnitsScenario";
            var stops = Enumerable.Range(0, Waypoints).Where(i => !bare || i % (Waypoints - 1) == 0)
                .Select(i => ("Waypoint" + (i + 1), i * Spacing)).ToList();
            var fields = scenario == null ? new FieldInfo[0] : scenario.GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo field in fields)
            {
                if (field.FieldType == typeof(Node))
                    stops.Add((field.Name, Place(scenario, field.Name)));
                else if (field.FieldType == typeof(List<Node>))
                    for (int i = 0; i < 2; i++)
                        stops.Add((field.Name + "#" + i, Place(scenario, field.Name) + 3 * i));
            }
            foreach (var (name, x) in stops.OrderBy(stop => stop.Item2))
            {
                Node node = lane.FirstOrDefault(n => n.transform.position.x == x);
                if (node == null)
                {
                    node = Node(name, new Vector3(x, 0, 0), NodeKind.Waypoint);
                    if (lane.Count > 0)
                        node.Links.Add(lane[lane.Count - 1]);
                    lane.Add(node);
                }
                string field = name.Split('#')[0];
                if (name.Contains("#"))
                    ((List<Node>)(named.TryGetValue(field, out object list) ? list : named[field] = new List<Node>())).Add(node);
                else
                    named[field] = node;
            }
            // A fork: a second way from Waypoint4 to Waypoint7, above the lane, so the graph puts a switch at each end; a level
            // with a scenario keeps to one way, where its points are.
            if (scenario == null)
            {
                Node branch1 = Node("BranchWaypoint1", new Vector3(4 * Spacing, 4, 0), NodeKind.Waypoint);
                Node branch2 = Node("BranchWaypoint2", new Vector3(5 * Spacing, 4, 0), NodeKind.Waypoint);
                branch1.Links.Add(lane[3]);
                branch2.Links.Add(branch1);
                branch2.Links.Add(lane[6]);
            }
            if (bare)
                return;
            float end = (Waypoints - 1) * Spacing;
            Slot("HumanMain", -3, Player.Human, BuildingRole.Main, WhoCanBuildEnum.None);
            Slot("ComputerMain", end + 3, Player.Computer, BuildingRole.Main, WhoCanBuildEnum.None);
            // The bot wars scene starts both sides with a building in each slot (a generator of each resource and a tower), which
            // its scenario rebuilds when they fall.
            bool built = held == "BotWarsScenario";
            BuildingRole[] roles = { BuildingRole.WoodGenerator, BuildingRole.CrystalGenerator, BuildingRole.Tower };
            for (int i = 1; i <= 3; i++)
            {
                Slot("HumanSlot" + i, 4 * i - 1, built ? Player.Human : Player.None, built ? roles[i - 1] : BuildingRole.None, WhoCanBuildEnum.Human);
                Slot("ComputerSlot" + i, end - 4 * i + 1, built ? Player.Computer : Player.None, built ? roles[i - 1] : BuildingRole.None,
                    WhoCanBuildEnum.Computer);
            }
            foreach (FieldInfo field in fields.Where(f => f.FieldType == typeof(BuildingSpawn)))
            {
                var (x, player, building) = Find(Slots, scenario, field.Name, out var slot) ? slot : (end / 2, Player.None, BuildingRole.None);
                BuildingSpawn spawn = Slot(field.Name, x, player, building, WhoCanBuildEnum.Human);
                if (Find(Exact, scenario, field.Name, out BuildingKind exact))
                    spawn.InitialBuildingExact = exact;
                named[field.Name] = spawn;
            }
            if (held == null)
                EngineHost.CreateSceneRoot("Scenario").AddComponent(Script("NetworkScenario"));
        }

        /// <summary>A script of the game's that it keeps to itself (internal).</summary>
        internal static System.Type Script(string name)
        {
            return typeof(GameLogic).Assembly.GetType(name, true);
        }

        static float Place(Type scenario, string field)
        {
            return Find(Points, scenario, field, out float x) ? x : (Waypoints - 1) * Spacing / 2;
        }

        /// <summary>A table's entry for the scenario's field: the scenario's own, else the field name's.</summary>
        static bool Find<T>(Dictionary<string, T> table, Type scenario, string field, out T value)
        {
            return table.TryGetValue(scenario.Name + "." + field, out value) || table.TryGetValue(field, out value);
        }

        static Node Node(string name, Vector3 position, NodeKind kind)
        {
            var go = new GameObject(name);
            go.transform.position = position;
            Node node = go.AddComponent<Node>();
            node.NodeKind = kind;
            return node;
        }

        /// <summary>A building slot beside the lane: a node of its own, the Slot, its NetworkView and its BuildingSpawn.</summary>
        static BuildingSpawn Slot(string name, float x, Player initialPlayer, BuildingRole initialBuilding, WhoCanBuildEnum whoCanBuild)
        {
            GameObject go = Node(name, new Vector3(x, 0, 0), NodeKind.Other).gameObject;
            go.AddComponent<Slot>();
            go.AddComponent<NetworkView>();
            var spawn = go.AddComponent<BuildingSpawn>();
            spawn.InitialPlayer = initialPlayer;
            spawn.InitialBuilding = initialBuilding;
            spawn.WhoCanBuild = whoCanBuild;
            spawn.AllowedBuildings = new List<BuildingRole>();
            spawn.BuildingLevelLimit = new List<BuildingLevelLimit>();
            return spawn;
        }

        /// <summary>Scene fields that point into the layout: GameLogic's ends of the lane, the scenario's points and slots.</summary>
        public static object Fill(Component component, FieldInfo field)
        {
            if (component is NativeScenario && named.TryGetValue(field.Name, out object point))
                return point;
            if (!(component is GameLogic) || lane.Count == 0)
                return null;
            switch (field.Name)
            {
                case "HumanStart": return lane[0];
                case "HumanDirection": return lane[1];
                case "ComputerStart": return lane[lane.Count - 1];
                case "ComputerDirection": return lane[lane.Count - 2];
            }
            return null;
        }
    }
}
