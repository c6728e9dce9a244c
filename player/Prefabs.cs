// The start's prefab configs: the shape that scripts expect of the placeholder assets they load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace GamePlayer
{
    public static class Prefabs
    {
        /// <summary>Gives the placeholder assets the components that the game's scripts look for on them.</summary>
        public static void Prepare()
        {
            EngineHost.FieldFiller = Fill;
            var uiRoot = (GameObject)Resources.Load("ui/UIRoot");
            uiRoot.transform.FindChild("UIRoot").gameObject.AddComponent<UIRoot>();
            PrepareComix("comix/InitialComix", 9);
            Popups();
            Spells();
            Buildings();
            Units();
            foreach (Type type in Hud.Values)
                HudPrefab(type);
            PrepareEquipment("prefabs/EquipScreen");
            PrepareMap("maps/HumanMap", Campaign.HumanCampaign);
            PrepareMap("maps/NatureMap", Campaign.NatureCampaign);
            var english = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Localization", "English.txt"))) { name = "English" };
            ((GameObject)Resources.Load("prefabs/Localization")).AddComponent<Localization>().languages = new[] { english };
        }

        /// <summary>Scene fields that the game's scenes set to a prefab or value of their own; a prefab config lists a placeholder popup and spell of every kind.</summary>
        static object Fill(Component component, FieldInfo field)
        {
            object layout = Level.Fill(component, field);
            if (layout != null) return layout;
            if (component is LoaderUI && field.Name == "comixPrefab") return Resources.Load("comix/InitialComix", typeof(InitialComix));
            if (component is CommonScript && field.Name == "Localization") return ((GameObject)Resources.Load("prefabs/Localization")).transform;
            if (component is LoaderUI && field.Name == "MusicConfig") return Track(MusicTrackKind.Initial);
            if ((component is MainMenu || component is UpgradeScreen) && field.Name == "prefabConfig")
                return new List<PrefabConfig> { (PrefabConfig)Resources.Load("prefabs/MenuPrefabConfig", typeof(PrefabConfig)) };
            if (component is GameLogic && field.Name == "prefabConfig")
                return new List<PrefabConfig> { (PrefabConfig)Resources.Load("prefabs/LevelPrefabConfig", typeof(PrefabConfig)) };
            if (component is PrefabConfig && field.Name == "Popups")
                return Popups();
            if (component is PrefabConfig && field.Name == "Spells")
                return Spells();
            if (component is PrefabConfig && field.Name == "Buildings")
                return Buildings();
            if (component is PrefabConfig && field.Name == "Monsters")
                return Units();
            if (component is SoundsSetup && field.Name == "Advisor")
                return Enum.GetValues(typeof(Race)).Cast<Race>().Select(Advisor).ToList();
            Type hud;
            if (Hud.TryGetValue(field.Name, out hud))
                return field.FieldType == typeof(GameObject) ? (object)HudPrefab(hud).gameObject : HudPrefab(hud);
            if (component is WorldMap && (field.Name == "HumanMap" || field.Name == "NatureMap"))
                return Resources.Load("maps/" + field.Name);
            if (component is WindowPanelUnlock && field.Name == "EquipScreenPrefab")
                return ((GameObject)Resources.Load("prefabs/EquipScreen")).transform;
            if (component is WindowPanelUnlock && field.Name == "MoneyPanel")
            {
                Transform panel = component.transform.FindChild("MoneyPanel");
                Counter(panel, "RubyCounter", ResourceType.Ruby);
                Counter(panel, "GoldCounter", ResourceType.Gold);
                Counter(panel, "LifeCounter", ResourceType.Life);
                return panel;
            }
            if (component is PrefabConfig && field.Name == "MusicTracks")
                return Enum.GetValues(typeof(MusicTrackKind)).Cast<MusicTrackKind>().Where(k => k != MusicTrackKind.None).Select(Track).ToList();
            int[][] comix;
            if (LevelComix.TryGetValue(component.GetType(), out comix))
                return LevelComixField(component.transform, field.Name, comix[0], comix[1]);
            return null;
        }

        /// <summary>A level comic scene's comic: the page each frame sits on, and the page each bubble sits on.</summary>
        static readonly Dictionary<Type, int[][]> LevelComix = new Dictionary<Type, int[][]>
        {
            { typeof(Level01Comixx), new[] { new[] { 0, 0, 0, 1, 1, 1, 1, 2 }, new[] { 0, 1, 1, 1, 1, 1, 1, 2, 2, 1 } } },
            { typeof(Level04Comix), new[] { new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0, 0, 0 } } },
        };

        /// <summary>The pages of a level comic on the scene's root, each frame (a texture) and bubble (a panel with a Label) on its page.</summary>
        static object LevelComixField(Transform root, string field, int[] frames, int[] bubbles)
        {
            switch (field)
            {
                case "comixPages": return Enumerable.Range(0, frames.Max() + 1).Select(i => root.FindChild("Page" + i).gameObject).ToArray();
                case "comixFrames": return frames.Select((page, i) => (UIWidget)root.Find("Page" + page + "/Frame" + i).GetComponent<CustomUITexture>()).ToArray();
                case "dialogBaloons": return bubbles.Select((page, i) => root.Find("Page" + page + "/Bubble" + i).GetComponent<UIPanel>().gameObject).ToArray();
            }
            return null;
        }

        /// <summary>
        /// A counter of the upgrade screen's money panel: a click on it opens that resource's shop. Its label is an object of its own,
        /// not a placeholder, since the counter asks it whether a count tween runs on it.
        /// </summary>
        static void Counter(Transform panel, string name, ResourceType type)
        {
            GameObject counter = panel.FindChild(name).gameObject;
            var listener = counter.AddComponent<ResourcesListenerSmall>();
            listener.ListenerResourceType = type;
            listener.Button = counter.AddComponent<BoxCollider>();
            UnityEngine.Object.DestroyImmediate(listener.labelSmall.gameObject);
            var label = new GameObject("labelSmall");
            label.transform.parent = counter.transform;
            listener.labelSmall = label.AddComponent<UILabel>();
        }

        /// <summary>
        /// The hero's equipment: a slot for each artifact kind, the button that switches equip mode, and the backpack, an object of its own (not a placeholder, which
        /// would answer its search for slots with one of its own) that lays out its slots from the template.
        /// </summary>
        static void PrepareEquipment(string path)
        {
            var screen = (GameObject)Resources.Load(path);
            screen.AddComponent<EquipmentScreen>();
            foreach (ArtifactKind kind in ArtifactsSetup.Artifacts.Keys)
                screen.transform.FindChild("Slot" + kind).gameObject.AddComponent<EquipmentSlot>().slot = kind;
            screen.transform.FindChild("EquipButton").gameObject.AddComponent<EquipButton>();
            var backpack = new GameObject("Backpack");
            backpack.transform.parent = screen.transform;
            var template = (GameObject)Resources.Load("prefabs/StorageSlot");
            template.AddComponent<StorageSlot>();
            backpack.AddComponent<Backpack>().template = template;
        }

        /// <summary>A campaign's map: a button for each of its levels, then the endless mode's marker.</summary>
        static void PrepareMap(string path, Campaign campaign)
        {
            Transform buttons = ((GameObject)Resources.Load(path)).transform.FindChild("LevelButtons");
            int count = CampaignSetup.Campaigns[campaign].Levels.Count;
            for (int i = 1; i <= count + 1; i++)
            {
                var button = buttons.FindChild(i <= count ? "LevelButton" + i : "LevelButtonEndless").gameObject.AddComponent<LevelButtonNew>();
                button.levelIndex = i;
                button.endlessLevel = i > count;
            }
        }

        /// <summary>A placeholder popup of every kind; loaded first by Prepare, so that each is filled as a prefab of its own.</summary>
        static List<IngamePopup> Popups()
        {
            return typeof(IngamePopup).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(IngamePopup)) && !t.IsAbstract)
                .Select(t => (IngamePopup)Resources.Load("popups/" + t.Name, t)).ToList();
        }

        /// <summary>A placeholder prefab of every spell, building and unit kind, each with its kind; loaded first by Prepare.</summary>
        static List<SpellPrefabConfig> Spells()
        {
            return Kinds<SpellKind, SpellPrefabConfig>("spells/", (config, kind) => config.SpellKind = kind);
        }

        static List<BuildingPrefabConfig> Buildings()
        {
            return Kinds<BuildingKind, BuildingPrefabConfig>("buildings/", (config, kind) =>
            {
                config.BuildingKind = kind;
                if (config.GetComponents<Building>().Length == 0) config.gameObject.AddComponent<Building>();
            });
        }

        static List<UnitPrefabConfig> Units()
        {
            return Kinds<MonsterKind, UnitPrefabConfig>("units/", (config, kind) =>
            {
                config.MonsterKind = kind;
                if (config.GetComponents<Monster>().Length == 0) config.gameObject.AddComponent<Monster>();
            });
        }

        static List<TConfig> Kinds<TKind, TConfig>(string folder, Action<TConfig, TKind> set) where TConfig : Component
        {
            var list = new List<TConfig>();
            foreach (TKind kind in Enum.GetValues(typeof(TKind)))
            {
                if (kind.ToString() == "None") continue;
                var config = (TConfig)Resources.Load(folder + kind, typeof(TConfig));
                set(config, kind);
                list.Add(config);
            }
            return list;
        }

        /// <summary>The advisor's sound pools of a race (no sounds: the game's audio is art).</summary>
        static RacePrefabConfig Advisor(Race race)
        {
            return new RacePrefabConfig
            {
                race = race, ConstructionComplete = new SoundPool(), UpgradeComplete = new SoundPool(), BuildingDestroyed = new SoundPool(),
                CrystalDepleted = new SoundPool(), WoodDepleted = new SoundPool(), UnderAttack = new SoundPool(), ResearchComplete = new SoundPool(),
            };
        }

        /// <summary>The HUD's prefabs, by the field that holds them.</summary>
        static readonly Dictionary<string, Type> Hud = new Dictionary<string, Type>
        {
            { "smallBuildPanelPrefab", typeof(SmallBuildPanel) },
            { "smallBuildButtonPrefab", typeof(SmallBuildButton) },
            { "smallUpgradeButtonPrefab", typeof(SmallUpgradeButton) },
            { "abilityButtonPrefab", typeof(AbilityButton) },
            { "resourcesListenerPrefab", typeof(ResourcesListener) },
            { "hpListenerPrefab", typeof(HPListener) },
            { "loseScreenPrefab", typeof(LoseScreen) },
            { "skillPickPanelPrefab", typeof(SkillPickPanel) },
            { "skillUpgradeButtonPrefab", typeof(SkillUpgradeButton) },
        };

        /// <summary>A HUD prefab named after its script; on a button (a script with Activate) a click calls Activate, as NGUI's UIButtonMessage did in them.</summary>
        static Component HudPrefab(Type type)
        {
            var prefab = (Component)Resources.Load("hud/" + type.Name, type);
            if (type.GetMethod("Activate", new[] { typeof(GameObject) }) != null && prefab.GetComponents<UIButtonMessage>().Length == 0)
            {
                var message = prefab.gameObject.AddComponent<UIButtonMessage>();
                UnityEngine.Object.DestroyImmediate(message.target);
                message.target = prefab.gameObject;
                message.functionName = "Activate";
            }
            return prefab;
        }

        static MusicConfig Track(MusicTrackKind kind)
        {
            return new MusicConfig { TrackKind = kind, Clip = (AudioClip)Resources.Load("music/" + kind, typeof(AudioClip)) };
        }

        /// <summary>A comic of that many pages, each with a frame and a bubble whose label types its text.</summary>
        static void PrepareComix(string path, int pages)
        {
            var asset = (GameObject)Resources.Load(path);
            Comix comix = asset.AddComponent<InitialComix>();
            comix.comixPages = new GameObject[pages];
            comix.comixFrames = new UIWidget[pages];
            comix.comixFramesPanels = new UIPanel[pages];
            comix.dialogBaloons = new GameObject[pages];
            for (int i = 0; i < pages; i++)
            {
                Transform page = asset.transform.FindChild("Page" + i);
                comix.comixPages[i] = page.gameObject;
                comix.comixFrames[i] = page.FindChild("Frame").gameObject.AddComponent<CustomUITexture>();
                GameObject bubble = page.FindChild("Bubble").gameObject;
                bubble.AddComponent<UIPanel>();
                bubble.transform.FindChild("Label").gameObject.AddComponent<TypewriterEffect>();
                comix.dialogBaloons[i] = bubble;
            }
        }
    }
}
