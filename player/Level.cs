// The start's level layout: Unity's level scenes (their art and placement) can't be had, so every level is one plain lane of
// waypoints from the human's start to the computer's with a fork in its middle, the two Mains at its ends, building slots on
// both sides, the main camera, the scene's light and its scenario object. It adds no game logic: the scene's scripts do what the level does.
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

        /// <summary>The scene's objects beside its root; built before the root's scripts, whose fields point into them.</summary>
        public static void Build()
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
            for (int i = 0; i < Waypoints; i++)
            {
                Node node = Node("Waypoint" + (i + 1), new Vector3(i * Spacing, 0, 0), NodeKind.Waypoint);
                if (i > 0)
                    node.Links.Add(lane[i - 1]);
                lane.Add(node);
            }
            // A fork: a second way from Waypoint4 to Waypoint7, above the lane, so the graph puts a switch at each end.
            Node branch1 = Node("BranchWaypoint1", new Vector3(4 * Spacing, 4, 0), NodeKind.Waypoint);
            Node branch2 = Node("BranchWaypoint2", new Vector3(5 * Spacing, 4, 0), NodeKind.Waypoint);
            branch1.Links.Add(lane[3]);
            branch2.Links.Add(branch1);
            branch2.Links.Add(lane[6]);
            float end = (Waypoints - 1) * Spacing;
            Slot("HumanMain", -3, Player.Human, BuildingRole.Main, WhoCanBuildEnum.None);
            Slot("ComputerMain", end + 3, Player.Computer, BuildingRole.Main, WhoCanBuildEnum.None);
            for (int i = 1; i <= 3; i++)
            {
                Slot("HumanSlot" + i, 4 * i - 1, Player.None, BuildingRole.None, WhoCanBuildEnum.Human);
                Slot("ComputerSlot" + i, end - 4 * i + 1, Player.None, BuildingRole.None, WhoCanBuildEnum.Computer);
            }
            EngineHost.CreateSceneRoot("Scenario").AddComponent(Script("NetworkScenario"));
        }

        /// <summary>A script of the game's that it keeps to itself (internal).</summary>
        static System.Type Script(string name)
        {
            return typeof(GameLogic).Assembly.GetType(name, true);
        }

        static Node Node(string name, Vector3 position, NodeKind kind)
        {
            var go = new GameObject(name);
            go.transform.position = position;
            Node node = go.AddComponent<Node>();
            node.NodeKind = kind;
            return node;
        }

        /// <summary>A building slot beside the lane: a node of its own, the Slot and its BuildingSpawn.</summary>
        static void Slot(string name, float x, Player initialPlayer, BuildingRole initialBuilding, WhoCanBuildEnum whoCanBuild)
        {
            GameObject go = Node(name, new Vector3(x, 0, 0), NodeKind.Other).gameObject;
            go.AddComponent<Slot>();
            var spawn = go.AddComponent<BuildingSpawn>();
            spawn.InitialPlayer = initialPlayer;
            spawn.InitialBuilding = initialBuilding;
            spawn.WhoCanBuild = whoCanBuild;
            spawn.AllowedBuildings = new List<BuildingRole>();
            spawn.BuildingLevelLimit = new List<BuildingLevelLimit>();
        }

        /// <summary>Scene fields that point into the layout: GameLogic's ends of the lane.</summary>
        public static object Fill(Component component, FieldInfo field)
        {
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
