using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads the car parts from the "Parts" asset bundle, keeping it open until it is unloaded.
/// </summary>
public class MgrBundle {

    private string m_PartsBundle = "Parts";
    private Dictionary<string, AssetBundle> m_Bundles = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Loads the asset (its URL-safe name in the bundle; partName is the part's own name) and calls
    /// back with it once it is there; keepBundle false unloads the bundle after, keeping the asset.
    /// </summary>
    public IEnumerator IE_LoadAsset<T>(string assetName, string partName, Action<Object> callback, bool keepBundle) where T : Object
    {
        AssetBundle bundle;
        if (!m_Bundles.TryGetValue(m_PartsBundle, out bundle))
        {
            bundle = AssetBundle.CreateFromFile(m_PartsBundle);
            m_Bundles[m_PartsBundle] = bundle;
        }
        AssetBundleRequest request = bundle.LoadAsync(assetName, typeof(T));
        yield return request;
        if (!keepBundle) Unload(m_PartsBundle, false);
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
