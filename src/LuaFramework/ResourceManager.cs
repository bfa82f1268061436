/*
 * Loads prefabs from AssetBundle files under the data directory and sprites from atlases there,
 * and answers through callbacks. Bundles are cached by name, so a file is opened once and reused
 * until UnloadAssetBundle drops it. A bundle that failed to load is not cached, so the next
 * request tries the file again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

namespace LuaFramework
{
    /// <summary>
    /// 资源管理器：从数据目录下的AssetBundle加载预设和图集
    /// </summary>
    public class ResourceManager : MonoBehaviour
    {
        Dictionary<string, AssetBundle> m_Bundles = new Dictionary<string, AssetBundle>();

        AssetBundle LoadBundle(string abName)
        {
            AssetBundle bundle;
            // A cached entry that Unity reports as destroyed compares equal to null and is loaded
            // again.
            if (!m_Bundles.TryGetValue(abName, out bundle) || bundle == null)
            {
                bundle = AssetBundle.LoadFromFile(Util.DataPath + abName);
                if (bundle != null) m_Bundles[abName] = bundle;
            }
            return bundle;
        }

        /// <summary>
        /// 加载预设，找不到时回调空数组
        /// </summary>
        public void LoadPrefab(string abName, string assetName, Action<UnityEngine.Object[]> func)
        {
            AssetBundle bundle = LoadBundle(abName);
            UnityEngine.Object asset = bundle == null ? null : bundle.LoadAsset(assetName, typeof(GameObject));
            // The callback gets an array either way: empty when the bundle or asset is missing,
            // otherwise holding the one asset.
            if (func != null) func(asset == null ? new UnityEngine.Object[0] : new[] { asset });
        }

        /// <summary>
        /// 从图集加载精灵，图集在 atlas/图集名 (abName 为空时)
        /// </summary>
        public void LoadImageFromAtlas(string atlasName, string spriteName, string abName, Action<Sprite> func)
        {
            // A given abName is used as the path as it is. Only a null one falls back to atlas/
            // plus the atlas name, e.g. atlas/common.
            string path = Util.DataPath + (abName ?? "atlas/" + atlasName);
            Sprite sprite = new SpriteAtlas(path).GetSprite(spriteName);
            if (func != null) func(sprite);
        }

        /// <summary>
        /// 卸载AssetBundle
        /// </summary>
        public void UnloadAssetBundle(string abName)
        {
            AssetBundle bundle;
            if (m_Bundles.TryGetValue(abName, out bundle))
            {
                // Unload(false) frees the bundle but leaves assets already loaded from it alive.
                if (bundle != null) bundle.Unload(false);
                m_Bundles.Remove(abName);
            }
        }
    }
}
