/*
 * Holds game-wide constants, feature switches and server addresses as static fields, and installs
 * one ProjectConfig, which is either passed to SetProjectConfig or loaded from Resources by
 * CheckProjectSettings. Only the first install reads the device identifier, hashes it and builds
 * iv from that hash. Every install attempt also recomputes Platform. BuildVersion, GameVersion,
 * AssetBundleVersion and IsLanguageAllowed read ProjectConfig, so they throw
 * NullReferenceException until a config is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GlobalSetup
{
    internal const string GameType = "Steam Defense: Beta";
    internal const int CurrentSaveFormatVersion = 14;
    public static int LevelOfStatistic = 2;
    internal static int NetworkProtocolVersion = 8;
    internal static string DeviceID;
    internal static bool AllowAutoBuildUnits = true;
    internal static bool AllowAutoResearchUnits = true;
    internal static bool CheckMemoryHacking = true;
    internal static byte[] DeviceIdHash;
    internal static string LobbyVersion = "1";
    internal static bool ForceComix = false;
    internal static bool MultiplayerProgressFromCampaign = false;
    public static bool CheckSpeedHack = false;
    internal static string StatisticsPath = "http://game.example/stats/stats.php";
    public static string BenchmartPath = "http://game.example/benchmark/benchmark.php";
    internal static bool ShowLog = false;
    internal static bool Developer = false;
    /// <summary>
    /// Static initializers run in textual order, so LobbyVersion is already set here. Changing
    /// LobbyVersion later does not rebuild this string or LobbyServerAddress.
    /// </summary>
    public static readonly string LobbyServersUrl = "http://dir.game.example/lobby" + LobbyVersion + ".json";
    public static bool StatisticEnabled = true;

    internal static string LobbyServerAddress = "http://l.game.example/adlobby" + LobbyVersion + "/rest/";
    internal static string MasterServerAddress = "master.game.example";
    /// <summary>
    /// Takes the string LobbyServerAddress holds at type initialization. Reassigning
    /// LobbyServerAddress afterwards leaves this value unchanged.
    /// </summary>
    internal static string LobbyServerAddressPayments = LobbyServerAddress;


    /// <summary>
    /// Delegate defaulting to SimpleMobAI.GetAiRandom. It can be reassigned to change the byte
    /// source without touching callers.
    /// </summary>
    internal static Func<byte[]> AiRandom = SimpleMobAI.GetAiRandom;

    /// <summary>
    /// Stays null until SetProjectConfigRaw installs the first config.
    /// </summary>
    internal static byte[] iv;

    public static int pintRandom1 = 3373;
    public static int pintRandom2 = 1244667;
    public static int pintRandom3 = 193939;
    public static int pintRandom4 = 158320743;
    public static int WealthKey = 2074121925;

    public static Race[] RandomRaces = new[] { Race.Human, Race.Nature };
    public static MultiplayerKind[] MultiplayerTypes = { MultiplayerKind.Deathmatch };
    /// <summary>
    /// IsLanguageAllowed also needs the language in ProjectConfig.Languages. Adding it here alone
    /// is not enough.
    /// </summary>
    public static HashSet<Language> AllowedLaunguages = new HashSet<Language>
        {
            Language.English,
            Language.Russian,
        };

    internal static bool ArtifactsEnabled = true;
    public static bool Cheats = false;
    internal static bool NetworkCheats = false;
    internal static bool EncryptSave = true;
    internal static bool EncryptWealth = true;
    internal static bool CheckHash = true;

    internal static HashSet<Campaign> AllowedCampaigns = new HashSet<Campaign>
        {
            Campaign.HumanCampaign,
            Campaign.NatureCampaign,
            Campaign.AliensCampaign,
        };

    internal static HashSet<Race> AllowedRaces = new HashSet<Race>
        {
            Race.Human,
            Race.Nature
        };

    public static ProjectConfig ProjectConfig { get; private set; }

    public static int BuildVersion
    {
        get { return ProjectConfig.LastBuildVersion; }
    }

    internal static string GameVersion
    {
        // Example: Version "1.2" and LastBuildVersion 345 give "1.2.345".
        get { return string.Format("{0}.{1}", ProjectConfig.Version, ProjectConfig.LastBuildVersion); }
    }

    internal static int AssetBundleVersion
    {
        get { return BuildVersion; }
    }

    public static bool MoveWithTouch = false;

    internal static void CheckProjectSettings()
    {
        // Loads only while no config is installed and Utils.AllowResourceLoad() permits it. Once a
        // config exists, later calls do nothing.
        if (ProjectConfig == null && Utils.AllowResourceLoad())
        {
            // If the "ProjectConfig" resource is missing or is not a Transform, the cast yields
            // null and the GetComponent call throws.
            SetProjectConfigRaw((Resources.Load("ProjectConfig", typeof(Transform)) as Transform).GetComponent<ProjectConfig>());
        }
    }

    public static void EnableDeveloper()
    {
        ShowLog = true;
        Developer = true;
        PartnerSetup.CurrentPartnerConfig.ProfilesEnabled = true;
        PartnerSetup.CurrentPartnerConfig.KeyOptionsEnabled = true;
        PartnerSetup.CurrentPartnerConfig.FullMultiplayer = true;
        PartnerSetup.CurrentPartnerConfig.MultiplayerDisabled = false;
    }

    public static bool IsLanguageAllowed(Language parsed)
    {
        return AllowedLaunguages.Contains(parsed) && ProjectConfig.Languages.Contains(parsed);
    }

    public static void SetProjectConfig(ProjectConfig config)
    {
        // The first config wins and later configs are ignored. If null is passed, ProjectConfig
        // stays null and CheckProjectSettings falls back to loading the config from Resources.
        if (ProjectConfig == null)
        {
            SetProjectConfigRaw(config);
        }

        CheckProjectSettings();
    }


    public static BuildTargetGroupDaldeRio Platform;
    
    private static void SetProjectConfigRaw(ProjectConfig config)
    {
        // Guards the one-time setup, so DeviceID, DeviceIdHash and iv are computed only once.
        // Platform below is recomputed on every call.
        if (ProjectConfig == null)
        {
            ProjectConfig = config;
            DeviceID = SystemInfo.deviceUniqueIdentifier;
            DeviceIdHash = Encryption.Hash(DeviceID);
            // Builds a 16-byte array whose tenth byte comes from DeviceIdHash[8], so the hash must
            // be at least 9 bytes long.
            iv = new byte[] { 100, 221, 56, 37, 249, 255, 60, 199, 57, DeviceIdHash[8], 233, 122, 123, 95, 95, 5 };
        }

        Platform = GetPlatform();
    }


    /// <summary>
    /// Maps the runtime platform to BuildTargetGroupDaldeRio. Desktop players, both editors and the
    /// Metro players become Standalone, and both web players become WebPlayer. The other listed
    /// platforms map one to one.
    /// </summary>
    private static BuildTargetGroupDaldeRio GetPlatform()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.LinuxPlayer:
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXDashboardPlayer:
            case RuntimePlatform.MetroPlayerX86:
            case RuntimePlatform.MetroPlayerX64:
            case RuntimePlatform.MetroPlayerARM:
                return BuildTargetGroupDaldeRio.Standalone;
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
                return BuildTargetGroupDaldeRio.WebPlayer;
            case RuntimePlatform.WiiPlayer:
                return BuildTargetGroupDaldeRio.Wii;
            case RuntimePlatform.IPhonePlayer:
                return BuildTargetGroupDaldeRio.iPhone;
            case RuntimePlatform.XBOX360:
                return BuildTargetGroupDaldeRio.XBOX360;
            case RuntimePlatform.PS3:
                return BuildTargetGroupDaldeRio.PS3;
            case RuntimePlatform.Android:
                return BuildTargetGroupDaldeRio.Android;
            case RuntimePlatform.NaCl:
                return BuildTargetGroupDaldeRio.NaCl;
            case RuntimePlatform.FlashPlayer:
                return BuildTargetGroupDaldeRio.FlashPlayer;
            case RuntimePlatform.WP8Player:
                return BuildTargetGroupDaldeRio.WP8;
            case RuntimePlatform.BB10Player:
                return BuildTargetGroupDaldeRio.BB10;
            default:
                // Any unlisted platform throws here. Because SetProjectConfigRaw sets
                // ProjectConfig before calling GetPlatform, the config stays installed even when
                // this throws.
                throw new ArgumentOutOfRangeException();
        }
    }
}
