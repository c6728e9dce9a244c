// The scene table of the start: each scene name with the project's components on its root.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GamePlayer
{
    public static class Scenes
    {
        static readonly Type[] Common = { typeof(CommonScript), typeof(ScreenManager) };

        public static readonly Dictionary<string, Type[]> Table = new Dictionary<string, Type[]>
        {
            { "LogoScene", new[] { typeof(LogoScene) } },
            { "Loader", new[] { typeof(LoaderUI), typeof(AssetBundleLoader) } },
            { "ResourceLoadStub", new[] { typeof(PrefabConfig) } },
            { "MainMenu", new[] { typeof(MainMenu), typeof(AdditiveLoader) } },
            { "MainMenuAdditive", new Type[0] },
            { "Loading", new[] { typeof(Loading) } },
            { "UpgradeScreen", new[] { typeof(UpgradeScreen) } },
            { "FinalScreen", new[] { typeof(FinalScreen) } },
            { "Multiplayer", new[] { typeof(Multiplayer) } },
            { "level01comix", new[] { typeof(Level01Comixx) } },
            { "level04comix", new[] { typeof(Level04Comix) } },
            { "level05comix", new Type[0] },
        };

        /// <summary>Every scene BuildSetup names: the table's, and each level with its GameLogic.</summary>
        public static IEnumerable<string> All()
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
            GameObject root = EngineHost.CreateSceneRoot(scene);
            Type[] own;
            if (!Table.TryGetValue(scene, out own)) own = new[] { typeof(GameLogic) };
            foreach (var type in Common.Concat(own))
            {
                root.AddComponent(type);
            }
        }
    }
}
