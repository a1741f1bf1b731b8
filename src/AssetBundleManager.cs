using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset bundle front: maps a resource name and type to its path and loads it; paths that no
/// bundle holds load from Resources.
/// </summary>
public class AssetBundleManager : MonoSingleton<AssetBundleManager>
{
    /// <summary>
    /// Resource path → (bundle name, asset name) for paths that bundles hold.
    /// </summary>
    private static readonly Dictionary<string, SimpleTuple<string, string>> _bundleAssets = new Dictionary<string, SimpleTuple<string, string>>();

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Prepares loading and then calls back on a later frame, after every object of the first
    /// scene has run Awake.
    /// </summary>
    public void InitInfo(Callback callback)
    {
        StartCoroutine(_initInfo(callback));
    }

    private IEnumerator _initInfo(Callback callback)
    {
        yield return null;
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// The resource path of a name of a type: Hud + "HudMain" gives "Hud/HudMain".
    /// </summary>
    public static string Convert2AssetBundlePath(string name, ResourceType resourceType)
    {
        return resourceType.ToString() + "/" + name;
    }

    public static bool IsABResPath(string path)
    {
        SimpleTuple<string, string> info;
        return TryGetAssetBundleInfoByPath(path, out info);
    }

    public static bool TryGetAssetBundleInfoByPath(string path, out SimpleTuple<string, string> info)
    {
        info = null;
        return path != null && _bundleAssets.TryGetValue(path, out info);
    }

    public static T LoadObjectSync<T>(LoadRequest request) where T : Object
    {
        T asset = Resources.Load<T>(request.param.info);
        request.DoCallBack(asset);
        return asset;
    }

    public IEnumerator LoadObjectAsync(LoadRequest request)
    {
        ResourceRequest resourceRequest = Resources.LoadAsync(request.param.info, request.param.assetType ?? typeof(Object));
        while (!resourceRequest.isDone)
        {
            yield return null;
        }
        request.DoCallBack(resourceRequest.asset);
    }
}
