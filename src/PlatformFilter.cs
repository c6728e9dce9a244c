/*
 * Destroys its game object on Awake when the platform from GlobalSetup matches any entry in the
 * excluded list.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
public class PlatformFilter : MonoBehaviour {

    public List<BuildTargetGroupDaldeRio> NotForPlatform;
    void Awake()
    {
        var platform = GlobalSetup.Platform;
        if (!FitPlatform(platform))
        {
            GameObject.Destroy(gameObject);
        }        
    }

    public bool FitPlatform(BuildTargetGroupDaldeRio platform)
    {
        // An empty list fits every platform.
        return NotForPlatform.All(x => platform != x);
    }
}
