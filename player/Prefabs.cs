// The start's prefab configs: the shape that scripts expect of the placeholder assets they load.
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
        }
    }
}
