/// <summary>
/// Where a publisher's build downloads its asset bundles from.
/// </summary>
public class PublisherConfig
{
	internal AssetBundleServers FastAssetBundleServers = new AssetBundleServers ();
	internal AssetBundleServers SlowAssetBundleServers = new AssetBundleServers ();
}
