// The scene table of the start: each scene name with the components on its root (the project's, and the NetworkView of a root whose scripts send RPCs).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GamePlayer
{
    public static class Scenes
    {
        static readonly Type[] Common = { typeof(CommonScript), typeof(ScreenManager) };

        /// <summary>Scenes loaded only additively into another: they hold no common components of their own.</summary>
        static readonly HashSet<string> Additive = new HashSet<string> { "MainMenuAdditive" };

        static readonly Dictionary<string, Type[]> Table = new Dictionary<string, Type[]>
        {
            { "LogoScene", new[] { typeof(LogoScene) } },
            { "Loader", new[] { typeof(LoaderUI), typeof(AssetBundleLoader) } },
            { "ResourceLoadStub", new[] { typeof(PrefabConfig) } },
            { "MainMenu", new[] { typeof(MainMenu), typeof(Multiplayer), typeof(AdditiveLoader), typeof(NetworkView) } },
            { "MainMenuAdditive", new Type[0] },
            { "Loading", new[] { typeof(Loading) } },
            { "UpgradeScreen", new[] { typeof(UpgradeScreen), typeof(Multiplayer), typeof(NetworkView) } },
            { "FinalScreen", new[] { typeof(FinalScreen) } },
            { "Multiplayer", new[] { typeof(Multiplayer), typeof(NetworkView) } },
            { "level01comix", new[] { typeof(Level01Comixx) } },
            { "level04comix", new[] { typeof(Level04Comix) } },
            { "level05comix", new Type[0] },
        };

        /// <summary>Components a scene holds switched off, as saved in it: a script switches them on.</summary>
        static readonly Dictionary<string, Type[]> Disabled = new Dictionary<string, Type[]>
        {
            { "MainMenu", new[] { typeof(Multiplayer) } },
            { "UpgradeScreen", new[] { typeof(Multiplayer) } },
        };

        /// <summary>Objects on a scene's root that the scene holds hidden, as saved in it: a script shows them.</summary>
        static readonly Dictionary<string, string[]> Hidden = new Dictionary<string, string[]>
        {
            { "Loader", new[] { "Loading", "SkipButton", "SkipStepButton" } },
        };

        /// <summary>Objects of their own in a scene beside its root, each with its components.</summary>
        static readonly Dictionary<string, Type[][]> Objects = new Dictionary<string, Type[][]>
        {
            { "MainMenu", new[] { new[] { typeof(IntegrationService) }, new[] { typeof(Ping), typeof(NetworkView) } } },
        };

        /// <summary>The components on a level's root (every scene the table does not name), beside the level's layout.</summary>
        static readonly Type[] LevelScripts = { typeof(GameLogic), typeof(GameGUI), typeof(NetworkLogic), typeof(Waves), typeof(UI), typeof(NetworkView) };

        /// <summary>The scenario script a test scene holds on an object of its own beside its root.</summary>
        static readonly Dictionary<string, string> Scenarios = new Dictionary<string, string>
        {
            { "Benchmark", "BenchmarkScenario" }, { "AllUnits", "AllUnitsScenario" }, { "BotWars2", "BotWarsScenario" },
        };

        /// <summary>Every scene BuildSetup names: the table's, and each level.</summary>
        static IEnumerable<string> All()
        {
            var names = BuildSetup.InstantScenes.Select(p => p.Key)
                .Concat(BuildSetup.OtherPacks.SelectMany(p => p.Keys));
            return Table.Keys.Union(names);
        }

        public static void Register()
        {
            foreach (var name in All())
            {
                string scene = name;
                EngineHost.RegisterScene(scene, () => Build(scene));
            }
        }

        static void Build(string scene)
        {
            Type[] own;
            string scenario = null;
            if (!Table.TryGetValue(scene, out own))
            {
                own = LevelScripts;
                Scenarios.TryGetValue(scene, out scenario);
                Level.Build(scenario);
            }
            GameObject root = EngineHost.CreateSceneRoot(scene);
            Type[] disabled;
            Disabled.TryGetValue(scene, out disabled);
            foreach (var type in (Additive.Contains(scene) ? own : Common.Concat(own)))
            {
                Component component = root.AddComponent(type);
                if (disabled != null && disabled.Contains(type)) ((Behaviour)component).enabled = false;
            }
            string[] hidden;
            if (Hidden.TryGetValue(scene, out hidden))
                foreach (var name in hidden) root.transform.FindChild(name).gameObject.SetActive(false);
            if (scenario != null)
                EngineHost.CreateSceneRoot(scenario).AddComponent(Level.Script(scenario));
            Type[][] objects;
            if (!Objects.TryGetValue(scene, out objects)) return;
            foreach (var types in objects)
            {
                GameObject go = EngineHost.CreateSceneRoot(types[0].Name);
                foreach (var type in types)
                {
                    go.AddComponent(type);
                }
            }
        }
    }
}
