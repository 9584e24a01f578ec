// Stand-in for the Unity engine: Resources (assets the host registers by path)
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        internal static void Reset()
        {
            assets.Clear();
        }

        // Host API: the asset Load returns for this path.
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
        }

        public static Object Load(string path)
        {
            Object asset;
            return assets.TryGetValue(path, out asset) && asset != null ? asset : null;
        }

        public static Object Load(string path, System.Type systemTypeInstance)
        {
            Object asset = Load(path);
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        // The registered asset stays registered, so a later Load finds it again, as Unity reloads it.
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
