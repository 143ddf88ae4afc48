using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads assets from asset bundles, keeping each opened bundle until it is unloaded.
/// </summary>
public class MgrBundle {

    private Dictionary<string, AssetBundle> m_Bundles = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Loads the named asset from the bundle (its file name, URL-safe) and calls back with it once
    /// it is there; keepBundle false unloads the bundle after, keeping the loaded asset.
    /// </summary>
    public IEnumerator IE_LoadAsset<T>(string bundleName, string assetName, Action<Object> callback, bool keepBundle) where T : Object
    {
        AssetBundle bundle;
        if (!m_Bundles.TryGetValue(bundleName, out bundle))
        {
            bundle = AssetBundle.CreateFromFile(bundleName);
            m_Bundles[bundleName] = bundle;
        }
        AssetBundleRequest request = bundle.LoadAsync(assetName, typeof(T));
        yield return request;
        if (!keepBundle) Unload(bundleName, false);
        callback(request.asset);
    }

    /// <summary>
    /// Unloads the bundle if it is open; unloadAllLoadedObjects true also destroys its loaded assets.
    /// </summary>
    public void Unload(string bundleName, bool unloadAllLoadedObjects)
    {
        AssetBundle bundle;
        if (m_Bundles.TryGetValue(bundleName, out bundle))
        {
            bundle.Unload(unloadAllLoadedObjects);
            m_Bundles.Remove(bundleName);
        }
    }
}
