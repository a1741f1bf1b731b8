using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads a resource in the background and hands back an instance of it, reporting progress on
/// the way.
/// </summary>
public class ResourceLoader : Singleton<ResourceLoader>
{
    private readonly Dictionary<string, UnityEngine.Object> _assets = new Dictionary<string, UnityEngine.Object>();
    private readonly HashSet<string> _loading = new HashSet<string>();

    /// <summary>
    /// Whether the path is loaded or being loaded.
    /// </summary>
    public bool HasAssetInfo(string path)
    {
        return path != null && (_assets.ContainsKey(path) || _loading.Contains(path));
    }

    /// <summary>
    /// onProgress gets the load progress each frame and 0 when it ends; onLoaded gets the new
    /// instance (null when nothing loads from the path).
    /// </summary>
    public void LoadAsyncInstance(string path, Action<UnityEngine.Object> onLoaded, Action<float> onProgress)
    {
        UnityEngine.Object asset;
        if (_assets.TryGetValue(path, out asset) && asset != null)
        {
            if (onLoaded != null)
            {
                onLoaded(UnityEngine.Object.Instantiate(asset));
            }
            return;
        }
        _loading.Add(path);
        MonoSingleton<SyncLoad.AsyncLoader>.instance.StartCoroutine(_load(path, onLoaded, onProgress));
    }

    private IEnumerator _load(string path, Action<UnityEngine.Object> onLoaded, Action<float> onProgress)
    {
        ResourceRequest request = Resources.LoadAsync(path, typeof(UnityEngine.Object));
        while (!request.isDone)
        {
            if (onProgress != null)
            {
                onProgress(Mathf.Max(request.progress, 0.01f));
            }
            yield return null;
        }
        _loading.Remove(path);
        UnityEngine.Object asset = request.asset;
        if (asset != null)
        {
            _assets[path] = asset;
        }
        if (onProgress != null)
        {
            onProgress(0f);
        }
        if (onLoaded != null)
        {
            onLoaded(asset == null ? null : UnityEngine.Object.Instantiate(asset));
        }
    }
}
