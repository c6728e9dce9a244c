// Stands in for UnityEngine.AssetBundle: a downloaded pack of assets (the build has none).
namespace UnityEngine
{
    public class AssetBundle : Object
    {
    }
}
