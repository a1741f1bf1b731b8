/*
 * Caches materials by path, so each path is loaded through GameRunningData only once until Clear
 * empties the cache.
 */
using System.Collections.Generic;
using UnityEngine;


public class FxMatCacheUtils : Singleton<FxMatCacheUtils>
{
    Dictionary<string, Material> m_MatCacheDic = new Dictionary<string, Material>();
    
    Material _LoadMat(string path)
    {
        return GameRunningData.Instance.Load(path, CacheResType.None) as Material;
    }

    public Material GetMaterial(string path)
    {
        Material mat = null;
        // A null load result is stored too, so a failed path isn't retried until Clear.
        if (!m_MatCacheDic.TryGetValue(path, out mat))
        {
            mat = _LoadMat(path);
            m_MatCacheDic.Add(path, mat);
        }
        return mat;
    }

    public void Clear()
    {
        m_MatCacheDic.Clear();
    }
}
