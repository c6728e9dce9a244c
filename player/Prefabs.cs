// The start's prefab configs: the shape that scripts expect of the placeholder assets they load.
using System;
using System.Collections.Generic;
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
            var uiRoot = (GameObject)Resources.Load("ui/UIRoot");
            uiRoot.transform.FindChild("UIRoot").gameObject.AddComponent<UIRoot>();
            PrepareComix("comix/InitialComix", 9);
            EngineHost.FieldFiller = Fill;
        }

        /// <summary>Scene fields that the game's scenes set to a prefab or value of their own; a prefab config lists a placeholder popup of every kind.</summary>
        static object Fill(Component component, FieldInfo field)
        {
            if (component is LoaderUI && field.Name == "comixPrefab") return Resources.Load("comix/InitialComix", typeof(InitialComix));
            if (component is LoaderUI && field.Name == "MusicConfig") return Track(MusicTrackKind.Initial);
            if ((component is MainMenu || component is UpgradeScreen) && field.Name == "prefabConfig")
                return new List<PrefabConfig> { (PrefabConfig)Resources.Load("prefabs/MenuPrefabConfig", typeof(PrefabConfig)) };
            if (component is PrefabConfig && field.Name == "Popups")
                return typeof(IngamePopup).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(IngamePopup)) && !t.IsAbstract)
                    .Select(t => (IngamePopup)Resources.Load("popups/" + t.Name, t)).ToList();
            if (component is WindowPanelUnlock && field.Name == "MoneyPanel")
            {
                Transform panel = component.transform.FindChild("MoneyPanel");
                Counter(panel, "RubyCounter", ResourceType.Ruby);
                Counter(panel, "GoldCounter", ResourceType.Gold);
                return panel;
            }
            if (component is PrefabConfig && field.Name == "MusicTracks")
                return Enum.GetValues(typeof(MusicTrackKind)).Cast<MusicTrackKind>().Where(k => k != MusicTrackKind.None).Select(Track).ToList();
            return null;
        }

        /// <summary>A counter of the upgrade screen's money panel: a click on it opens that resource's shop.</summary>
        static void Counter(Transform panel, string name, ResourceType type)
        {
            GameObject counter = panel.FindChild(name).gameObject;
            var listener = counter.AddComponent<ResourcesListenerSmall>();
            listener.ListenerResourceType = type;
            listener.Button = counter.AddComponent<BoxCollider>();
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
