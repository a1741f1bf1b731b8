using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps panels and pooled objects alive across scene loads. It exists only where a scene holds
/// it; Instance is null otherwise, and every caller checks.
/// </summary>
public class DontDestroyOnLoadScript : MonoBehaviour
{
    public static DontDestroyOnLoadScript Instance { get; private set; }

    /// <summary>
    /// Panels kept for the next scene, by type; AllHuds takes them instead of loading new copies.
    /// </summary>
    public Dictionary<HudType, HudBase> PreLoadHuds = new Dictionary<HudType, HudBase>();

    private readonly Dictionary<string, List<GameObject>> _poolObjs = new Dictionary<string, List<GameObject>>();
    private readonly Dictionary<GameObject, string> _lentObjs = new Dictionary<GameObject, string>();

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Takes a panel back: it is hidden under this object and kept by its type.
    /// </summary>
    public void ReturnPreLoadHuds(HudBase hud)
    {
        if (hud == null)
        {
            return;
        }
        hud.transform.parent = transform;
        hud.HideHud();
        PreLoadHuds[hud.HudType] = hud;
    }

    /// <summary>
    /// A kept object for the resource path, or null when none is kept.
    /// </summary>
    public GameObject BorrowPoolObj(string path)
    {
        List<GameObject> list;
        if (path == null || !_poolObjs.TryGetValue(path, out list))
        {
            return null;
        }
        while (list.Count > 0)
        {
            GameObject go = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            if (go != null)
            {
                _lentObjs[go] = path;
                go.SetActive(true);
                return go;
            }
        }
        return null;
    }

    /// <summary>
    /// Takes every lent object back under this object, hidden (the pool was cleared).
    /// </summary>
    public void ReturnAllPoolObjs()
    {
        foreach (KeyValuePair<GameObject, string> pair in _lentObjs)
        {
            GameObject go = pair.Key;
            if (go == null)
            {
                continue;
            }
            go.SetActive(false);
            go.transform.parent = transform;
            List<GameObject> list;
            if (!_poolObjs.TryGetValue(pair.Value, out list))
            {
                list = new List<GameObject>();
                _poolObjs.Add(pair.Value, list);
            }
            list.Add(go);
        }
        _lentObjs.Clear();
    }
}
