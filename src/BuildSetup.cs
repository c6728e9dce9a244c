/*
 * Builds the scene lists for a build from static tables, using scene names as keys and Unity asset
 * paths as values. Static field initializers run first and fix the bundle mode from UseCache. The
 * static constructor then copies the instant scenes for that mode into InstantScenes and the packs
 * from GetCachedLevels into OtherPacks. GetAssetBundlePath sends each pack to the fast or slow
 * server list of the current publisher config.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named group of scenes, filled through collection initializers; useFast decides which server
/// list GetAssetBundlePath uses for it.
/// </summary>
public class ScenesPack : Map<string, string>
{
	public string name;
	public bool useFast;
	public ScenesPack(string name, bool isFast)
	{
		this.name = name;
		useFast = isFast;
	}
}

public static class BuildSetup
{
	public static bool UseCache = false;
	/// <summary>
	/// Initializers run in text order, so this reads UseCache once, while it is still false, and
	/// yields BundlesDisabled; setting UseCache later does not change this value or the lists built
	/// from it.
	/// </summary>
	private static BundlesKind useBundles = UseCache ? BundlesKind.BundlesEnabled : BundlesKind.BundlesDisabled;
	public static Dictionary<BundlesKind, int> FirstStreamedLevel = new Dictionary<BundlesKind, int>()
	{
		{ BundlesKind.BundlesEnabled, 1 },
		{ BundlesKind.BundlesDisabled, 2 }
	};
	public static List<ScenesPack> OtherPacks = new List<ScenesPack>();

	private static bool demo = false;
	public static List<KeyValuePair<string, string>> InstantScenes = new List<KeyValuePair<string, string>>();
	/// <summary>
	/// Keyed by the two scene names of the BundlesDisabled instant set; LogoScene from the
	/// BundlesEnabled set has no entry here.
	/// </summary>
	public static Dictionary<string, long> InstantScenesSize = new Dictionary<string, long> {{"Loader", 8808038L}, {"ResourceLoadStub", 3774873L}};
	/// <summary>
	/// Both modes use a pack named "Instant" with useFast true; only its contents differ, and
	/// Loader appears in both.
	/// </summary>
	public static Dictionary<BundlesKind, ScenesPack> InstantScenesSet = new Dictionary<BundlesKind, ScenesPack>
	{
		{ 
			BundlesKind.BundlesDisabled,
			new ScenesPack("Instant", true)
		{
			{"Loader", "Assets/Scenes/System/Loader/Loader.unity" }, 
			{"ResourceLoadStub", "Assets/Scenes/System/MainMenu/ResourceLoadStub.unity"},
		}
		},
		{ 
			BundlesKind.BundlesEnabled,
			new ScenesPack("Instant", true)
		{
			{ "LogoScene", "Assets/Scenes/System/LogoScene/LogoScene.unity"},
			{ "Loader", "Assets/Scenes/System/Loader/Loader.unity" }
		}
		}
	};

	/// <summary>
	/// Runs once, before the first use of BuildSetup, after all field initializers above, so
	/// InstantScenesSet and useBundles are already set.
	/// </summary>
	static BuildSetup()
	{
		#region hide demo campaign
		// Because this sets demo to false just before the call below, GetCachedLevels never yields
		// the DemoCampaign pack from here.
		demo = false;
		#endregion
		
		// Enumerating a pack gives key/value pairs in insertion order, so InstantScenes follows
		// the order of the table above.
		foreach (var pair in InstantScenesSet[useBundles])
		{
			InstantScenes.Add(pair);
		}
		
		// OtherPacks keeps the order in which GetCachedLevels yields its packs; with bundles
		// disabled and demo off, that is 13 packs, starting with MainMenu and ending with
		// NatureCampaign.
		foreach (var pack in GetCachedLevels(useBundles, demo))
		{
			OtherPacks.Add(pack);
		}

	}

	/// <summary>
	/// A null pack is sent to the fast servers, the same as a pack with useFast set; only a
	/// non-null pack with useFast false uses the slow list.
	/// </summary>
	internal static string GetAssetBundlePath(ScenesPack pack)
	{
		if (pack == null)
		{
			return PartnerSetup.CurrentPublisherConfig.FastAssetBundleServers.GetPath();
		}
		 
		if(pack.useFast)
		{
			return PartnerSetup.CurrentPublisherConfig.FastAssetBundleServers.GetPath();
		}
		else
		{
			return PartnerSetup.CurrentPublisherConfig.SlowAssetBundleServers.GetPath();
		}
	}

	/// <summary>
	/// Iterator method: packs are built lazily, and each enumeration creates new ScenesPack
	/// instances. Bundle mode and the demo flag only decide whether the ResourceLoadStub and
	/// DemoCampaign packs are included. For example, BundlesEnabled with demo false gives 12 packs,
	/// and BundlesDisabled with demo true gives 14.
	/// </summary>
	public static IEnumerable<ScenesPack> GetCachedLevels(BundlesKind cache, bool demo)
	{
		ScenesPack pack = new ScenesPack("MainMenu", true) {{"MainMenu", "Assets/Scenes/System/MainMenu/MainMenu.unity"}, 
			{"Loading", "Assets/Scenes/System/MainMenu/Loading.unity"}};
		yield return pack;
		
		// In BundlesDisabled mode, ResourceLoadStub is also in that mode's instant set, so the
		// scene ends up in both InstantScenes and OtherPacks.
		if (cache == BundlesKind.BundlesDisabled)
		{
			pack = new ScenesPack("ResourceLoadStub", true) 
				{  {"ResourceLoadStub", "Assets/Scenes/System/MainMenu/ResourceLoadStub.unity"}};
			yield return pack;
		}

		pack = new ScenesPack("MainMenuAdditive", true) {{"MainMenuAdditive", "Assets/Scenes/System/MainMenu/MainMenuAdditive.unity"}};
		yield return pack;

		pack = new ScenesPack("level01comix", true) {{"level01comix", "Assets/Scenes/Human Campaign/level01/Comix/level01comix.unity"}};
		yield return pack;

		pack = new ScenesPack("level01", true) {{"level01", "Assets/Scenes/Human Campaign/level01/level01.unity"}};
		yield return pack;
		
		// From here on, packs use the slow servers except level04comix and level04, which go back
		// to the fast list.
		pack = new ScenesPack("level02", false) {{"level02", "Assets/Scenes/Human Campaign/level02/level02.unity"}};
		yield return pack;
		
		pack = new ScenesPack("UpgradeScreen", false) {{"UpgradeScreen", "Assets/Scenes/System/UpgradeScreen/UpgradeScreen.unity"}};
		yield return pack;

		pack = new ScenesPack("level03", false) {{"level03", "Assets/Scenes/Human Campaign/level03/level03.unity"}};
		yield return pack;

		pack = new ScenesPack("level04comix", true) {{"level04comix", "Assets/Scenes/Human Campaign/level04/Comix/level04comix.unity"}};
		yield return pack;
		
		pack = new ScenesPack("level04", true) {{"level04", "Assets/Scenes/Human Campaign/level04/level04.unity"}};
		yield return pack;
	
		// Unlike the single-scene packs above, the pack name is not one of its keys; this pack
		// holds 22 scenes, level05comix through level24 and then FinalScreen.
		pack = new ScenesPack("HumanCampaign", false) 
		{
			{"level05comix", "Assets/Scenes/Human Campaign/level05/Comix/level05comix.unity"},
			{"level05_temp", "Assets/Scenes/Human Campaign/level05/level05_temp.unity"},
			{"level06", "Assets/Scenes/Human Campaign/level06/level06.unity"},
			{"level07", "Assets/Scenes/Human Campaign/level07/level07.unity"},
			{"level08", "Assets/Scenes/Human Campaign/level08/level08.unity"},
			{"level09", "Assets/Scenes/Human Campaign/level09/level09.unity"},
			{"level10", "Assets/Scenes/Human Campaign/level10/level10.unity"},
			{"level11", "Assets/Scenes/Human Campaign/level11/level11.unity"},
			{"level12", "Assets/Scenes/Human Campaign/level12/level12.unity"},
			{"level13", "Assets/Scenes/Human Campaign/level13/level13.unity"},
			{"level14", "Assets/Scenes/Human Campaign/level14/level14.unity"},
			{"level15", "Assets/Scenes/Human Campaign/level15/level15.unity"},
			{"level16", "Assets/Scenes/Human Campaign/level16/level16.unity"},
			{"level17", "Assets/Scenes/Human Campaign/level17/level17.unity"},
			{"level18", "Assets/Scenes/Human Campaign/level18/level18.unity"},
			{"level19", "Assets/Scenes/Human Campaign/level19/level19.unity"},
			{"level20", "Assets/Scenes/Human Campaign/level20/level20.unity"},
			{"level21", "Assets/Scenes/Human Campaign/level21/level21.unity"},
			{"level22", "Assets/Scenes/Human Campaign/level22/level22.unity"},
			{"level23", "Assets/Scenes/Human Campaign/level23/level23.unity"},
			{"level24", "Assets/Scenes/Human Campaign/level24/level24.unity"},
			{"FinalScreen", "Assets/Scenes/System/FinalScreen/FinalScreen.unity"}
		};
		yield return pack;

		// Ten scenes in one slow pack, including the ones stored under Assets/Scenes/Test.
		pack = new ScenesPack("Network", false) {{"AllYouNeed", "Assets/Scenes/Network/AllYouNeed.unity"},
			{"AllYouNeedGreen", "Assets/Scenes/Network/AllYouNeedGreen.unity"},
			{"AlternativeWays", "Assets/Scenes/Network/AlternativeWays.unity"},
			{"AppleOfDiscord", "Assets/Scenes/Network/AppleOfDiscord.unity"},
			{"Small", "Assets/Scenes/Network/Small.unity"},
			{"Large", "Assets/Scenes/Network/Large.unity"},
			{"Benchmark", "Assets/Scenes/Test/Benchmark/Benchmark.unity"},
			{"AllUnits", "Assets/Scenes/Test/AllUnits/AllUnits.unity"},
			{"BotWars2", "Assets/Scenes/Test/BotWars2/BotWars2.unity"},
			{"StabilityTest", "Assets/Scenes/Test/StabilityTest/StabilityTest.unity"},
		};
		yield return pack;

		// Yielded only when the caller passes demo as true; the static constructor passes false.
		if (demo)
		{
			pack = new ScenesPack("DemoCampaign", false) {
				{"demo01", "Assets/Scenes/DemoCampaign/demo01/demo01.unity"},
				{"demo02", "Assets/Scenes/DemoCampaign/demo02/demo02.unity"},
				{"demo03", "Assets/Scenes/DemoCampaign/demo03/demo03.unity"}
			};
			yield return pack;
		}

		// The last pack yielded, holding 24 scenes, nature01 through nature24.
		pack = new ScenesPack("NatureCampaign", false)
		{
			{"nature01", "Assets/Scenes/NatureCampaign/nature01/nature01.unity"},
			{"nature02", "Assets/Scenes/NatureCampaign/nature02/nature02.unity"},
			{"nature03", "Assets/Scenes/NatureCampaign/nature03/nature03.unity"},
			{"nature04", "Assets/Scenes/NatureCampaign/nature04/nature04.unity"},
			{"nature05", "Assets/Scenes/NatureCampaign/nature05/nature05.unity"},
			{"nature06", "Assets/Scenes/NatureCampaign/nature06/nature06.unity"},
			{"nature07", "Assets/Scenes/NatureCampaign/nature07/nature07.unity"},
			{"nature08", "Assets/Scenes/NatureCampaign/nature08/nature08.unity"},
			{"nature09", "Assets/Scenes/NatureCampaign/nature09/nature09.unity"},
			{"nature10", "Assets/Scenes/NatureCampaign/nature10/nature10.unity"},
			{"nature11", "Assets/Scenes/NatureCampaign/nature11/nature11.unity"},
			{"nature12", "Assets/Scenes/NatureCampaign/nature12/nature12.unity"},
			{"nature13", "Assets/Scenes/NatureCampaign/nature13/nature13.unity"},
			{"nature14", "Assets/Scenes/NatureCampaign/nature14/nature14.unity"},
			{"nature15", "Assets/Scenes/NatureCampaign/nature15/nature15.unity"},
			{"nature16", "Assets/Scenes/NatureCampaign/nature16/nature16.unity"},
			{"nature17", "Assets/Scenes/NatureCampaign/nature17/nature17.unity"},
			{"nature18", "Assets/Scenes/NatureCampaign/nature18/nature18.unity"},
			{"nature19", "Assets/Scenes/NatureCampaign/nature19/nature19.unity"},
			{"nature20", "Assets/Scenes/NatureCampaign/nature20/nature20.unity"},
			{"nature21", "Assets/Scenes/NatureCampaign/nature21/nature21.unity"},
			{"nature22", "Assets/Scenes/NatureCampaign/nature22/nature22.unity"},
			{"nature23", "Assets/Scenes/NatureCampaign/nature23/nature23.unity"},
			{"nature24", "Assets/Scenes/NatureCampaign/nature24/nature24.unity"}
		};
		yield return pack;
	}
}
