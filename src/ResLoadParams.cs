using System;

/// <summary>
/// What a resource load asks for: info is the resource path; bundleName/assetName are filled when
/// the path lies in an asset bundle.
/// </summary>
public class ResLoadParams
{
    public string info;
    public CacheResType cacheResType = CacheResType.None;
    public string bundleName;
    public string assetName;
    public Type assetType = typeof(UnityEngine.Object);
}
