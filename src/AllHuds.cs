/*
 * Keeps HUD objects under two transform roots, one for shown HUDs and one for hidden ones, and
 * moves them between the roots. Awake publishes the instance and preloads, once, the HUD prefabs
 * the active scene needs. Each is reused from DontDestroyOnLoadScript.Instance.PreLoadHuds or
 * instantiated from its asset bundle path, then parked hidden under HideHudRoot. Init then records
 * the hidden HUDs in a dictionary keyed by HudType and initialises each shown HUD, registering it
 * with HudManager by level type. InitAddListener is a separate pass that wires listeners on the
 * shown HUDs. AddShowHud drops a HUD's type from the dictionary and AddHideHud adds it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class AllHuds : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; a second instance would overwrite the first.
    /// </summary>
    public static AllHuds Instance;

    public Transform ShowHudRoot;
    public Transform HideHudRoot;

    /// <summary>
    /// Hidden HUDs keyed by HudType, at most one per type; the first one registered for a type is
    /// kept.
    /// </summary>
    private Dictionary<HudType, HudBase> _allHideHuds = new Dictionary<HudType, HudBase>();

    /// <summary>
    /// Scratch list of HUD types that PreLoadHideHuds builds and then loads; it is cleared at the
    /// start of each run.
    /// </summary>
    private List<HudType> needs = new List<HudType>();

	public Dictionary<HudType, HudBase> AllHideHuds
    {
        get
        {
            return _allHideHuds;
        }
    }

	private bool _initUpdate;

    /// <summary>
    /// Set once PreLoadHideHuds finishes, so later calls return at once.
    /// </summary>
    private bool _preLoad;

    void Awake()
    {
        Instance = this;

		// Preloading in Awake puts the loaded HUDs under HideHudRoot, so a later Init finds and
		// records them.
		PreLoadHideHuds();

    }

	public void Init()
	{
        // The true argument includes inactive children, so HUDs that are already hidden are found
        // too. A second HUD with a type already in the dictionary is skipped and left as it is.
        HudBase[] hudBases = HideHudRoot.GetComponentsInChildren<HudBase>(true);
        for (int i = 0; i < hudBases.Length; i++)
        {
			if (!_allHideHuds.ContainsKey(hudBases[i].HudType))
            {
                hudBases[i].HideHud();
                _allHideHuds.Add(hudBases[i].HudType, hudBases[i]);
            }
        }

        HudBase[] hudBasesShow = ShowHudRoot.GetComponentsInChildren<HudBase>(true);
        for (int i = 0; i < hudBasesShow.Length; i++)
        {
            // Init1 runs before Init on each shown HUD. AddShowHud then reparents it under
            // ShowHudRoot, resets its local position and scale, and drops its type from the hidden
            // dictionary.
            hudBasesShow[i].Init1();
            hudBasesShow[i].Init();
            AddShowHud(hudBasesShow[i]);

            // One shown HUD per level type: a later HUD with the same HudLevelType overwrites the
            // earlier entry.
            HudManager.Instance.AllShowHuds[hudBasesShow[i].HudLevelType] = hudBasesShow[i];
            
        }
    }

    /// <summary>
    /// Rescans ShowHudRoot, inactive children included, and calls InitListener on each HUD found.
    /// It keeps no list of its own, so HUDs added since Init are included.
    /// </summary>
    public void InitAddListener()
    {
        HudBase[] hudBasesShow = ShowHudRoot.GetComponentsInChildren<HudBase>(true);
        for (int i = 0; i < hudBasesShow.Length; i++)
        {
            hudBasesShow[i].InitListener();
        }
    }


    public void AddShowHud(HudBase hud)
    {
        // Assigning parent keeps the world transform, which is why local position and scale are
        // reset afterwards.
        hud.transform.parent = ShowHudRoot.transform;
        hud.transform.localPosition = Vector3.zero;
        hud.transform.localScale = Vector3.one;
        hud.ShowHud();

		// Removing the type means hidden-HUD lookups by that type no longer return this HUD.
		if (AllHideHuds.ContainsKey(hud.HudType))
		{
			AllHideHuds.Remove(hud.HudType);
		}
    }

    public void AddHideHud(HudBase hud)
    {
        // Unlike AddShowHud, local position and scale are left as they end up after reparenting.
        hud.transform.parent = HideHudRoot.transform;
        hud.HideHud();

		// If the type is already registered, the existing entry is kept, and this HUD is moved and
		// hidden but not recorded.
		if (!AllHideHuds.ContainsKey(hud.HudType))
		{
			AllHideHuds.Add(hud.HudType, hud);
		}
    }

    public HudBase FindHud(HudType hudType)
    {
		// Looks up a direct child whose name equals the HudType text, checking the shown root
		// first. PreLoadHideHuds names its HUDs this way. Returns null when neither root has a
		// match or the match has no HudBase.
		Transform tf = ShowHudRoot.transform.Find(hudType.ToString());
		if (tf == null)
		{
			tf = HideHudRoot.transform.Find(hudType.ToString());
		}
		if (tf != null)
		{
            return tf.GetComponent<HudBase>();
        }
        return null;
    }


	/// <summary>
	/// Forgets the hidden HUDs without destroying their GameObjects.
	/// </summary>
	public void Clear()
	{
		_allHideHuds.Clear();
	}

    /// <summary>
    /// Destroys every recorded hidden HUD but does not empty the dictionary; Clear does that.
    /// Unity's Destroy takes effect at the end of the frame.
    /// </summary>
    public void AllHideHudDestroy()
    {
        if (_allHideHuds != null)
        {
            foreach (var onePair in _allHideHuds)
            {
                if (onePair.Value != null)
                {
                    Destroy(onePair.Value.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Destroys and forgets one hidden HUD; an unknown type does nothing.
    /// </summary>
    public void DestroyHideHud(HudType _hudType)
    {
        if (AllHideHuds.ContainsKey(_hudType))
        {
            Destroy(AllHideHuds[_hudType].gameObject);
            AllHideHuds.Remove(_hudType);
        }

    }


    public void PreLoadHideHuds()
    {
        // Runs once per component, because the flag is set only at the end.
        if (_preLoad)
            return;

        needs.Clear();

        //黎明那些场景不销毁。
        string sceneName = SceneManager.GetActiveScene().name;

        // In the Level scene, a system adds its HUD when it is flagged NeedPreLoad, unlocks at or
        // below the highest adventure level reached, and has a HUD mapping. HudLevelReady is then
        // appended if it is not already listed.
        if (sceneName == SceneName.Level.ToString())
        {
            int maxStageId = ProxyUser.Instance.GetMaxLevelId(LevelSystemType.AdventureLevel, true);
            foreach (SystemData systemData in DataManager.SystemData)
            {
                if (systemData.NeedPreLoad && systemData.UnlockLevel <= maxStageId && Common.SystemToHudsDict.ContainsKey(systemData.SystemType))
                {
                    needs.Add(Common.SystemToHudsDict[systemData.SystemType]);
                }
            }

            //额外添加LevelReady
            if (!needs.Contains(HudType.HudLevelReady))
            {
                needs.Add(HudType.HudLevelReady);
            }
        }
        else if (sceneName == SceneName.Test.ToString())
        {
            // In the Test scene, the HUD set depends on the fight mode that was clicked.
            if (GameRunningData.Instance.ClickBattleFightModeType == FightModeType.SingleTest)
            {
                needs.Add(HudType.HudSingle);
                needs.Add(HudType.HudWarnning);
                needs.Add(HudType.HudBattleTest);
            }
            else if (GameRunningData.Instance.ClickBattleFightModeType == FightModeType.KOF)
            {
                needs.Add(HudType.HudBattleTest);
            }
        }

        // Any other scene or fight mode leaves the list empty, so nothing is loaded but the flag
        // is still set.
        for (int i = 0; i < needs.Count; i++)
        {
            HudBase tmpHud = null;
            // A HUD kept across scenes by DontDestroyOnLoadScript is reused. Otherwise its prefab
            // is loaded from the asset bundle path and instantiated.
            if (DontDestroyOnLoadScript.Instance != null && DontDestroyOnLoadScript.Instance.PreLoadHuds.ContainsKey(needs[i]))
            {
                tmpHud = DontDestroyOnLoadScript.Instance.PreLoadHuds[needs[i]];
                
                //设置我们不去销毁掉它。以后如果要的话，也可以
                tmpHud.DontDestroy = true;
            }
            else
            {
                string path = AssetBundleManager.Convert2AssetBundlePath(needs[i].ToString(), ResourceType.Hud);
                UnityEngine.Object firstPrefabObj = GameRunningData.Instance.Load(path, CacheResType.None);
                tmpHud = ((GameObject)(GameObject.Instantiate(firstPrefabObj))).GetComponent<HudBase>();

                //设置我们不去销毁掉它。以后如果要的话，也可以
                tmpHud.DontDestroy = true;
            }
            
            if (tmpHud != null)
            {
                // Naming the object after its HudType is what lets FindHud locate it. These HUDs
                // enter AllHideHuds only when Init scans HideHudRoot.
                tmpHud.name = needs[i].ToString();
                tmpHud.transform.parent = HideHudRoot.transform;
                tmpHud.transform.localPosition = Vector3.zero;
                tmpHud.transform.localScale = Vector3.one;
                tmpHud.HideHud();
            }
        }


        _preLoad = true;
    }
}
