using System.Collections.Generic;

/// <summary>
/// The partner and publisher this build is made for, and their configs. This build is the standalone one (PartnerKind.None,
/// PartnerKind.Cheats with GlobalSetup.Cheats); the admin menu may switch the partner at run time. Each partner's config is made
/// once and kept, so changes to it (GlobalSetup.EnableDeveloper) last.
/// </summary>
public static class PartnerSetup
{
	public static PartnerKind Parther = GlobalSetup.Cheats ? PartnerKind.Cheats : PartnerKind.None;
	public static PublisherKind Publisher = PublisherKind.Default;

	static readonly Dictionary<PartnerKind, PartnerConfig> partnerConfigs = new Dictionary<PartnerKind, PartnerConfig> ();
	static PublisherConfig publisherConfig;

	public static PartnerConfig CurrentPartnerConfig
	{
		get
		{
			PartnerConfig config;
			if (!partnerConfigs.TryGetValue (Parther, out config))
			{
				config = CreatePartnerConfig (Parther);
				partnerConfigs [Parther] = config;
			}
			return config;
		}
	}

	public static PublisherConfig CurrentPublisherConfig
	{
		get
		{
			if (publisherConfig == null)
			{
				publisherConfig = CreatePublisherConfig (Publisher);
			}
			return publisherConfig;
		}
	}

	static PartnerConfig CreatePartnerConfig (PartnerKind partner)
	{
		switch (partner)
		{
		case PartnerKind.Vk:
		case PartnerKind.Ok:
		case PartnerKind.Inbox:
			return new PartnerConfig ();
		default:
			return new PartnerConfig { ProfilesEnabled = true, KeyOptionsEnabled = true, FullMultiplayer = true, RealMoneyPurchaseDisabled = true };
		}
	}

	static PublisherConfig CreatePublisherConfig (PublisherKind publisher)
	{
		string host = publisher == PublisherKind.Default ? "game.example" : publisher.ToString ().ToLowerInvariant () + ".game.example";
		PublisherConfig config = new PublisherConfig ();
		config.FastAssetBundleServers.Add ("http://cdn1." + host + "/bundles/");
		config.FastAssetBundleServers.Add ("http://cdn2." + host + "/bundles/");
		config.SlowAssetBundleServers.Add ("http://files." + host + "/bundles/");
		return config;
	}
}
