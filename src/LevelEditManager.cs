/*
 * Edit-mode components let a designer lay out a level scene in the editor and keep its data in
 * step with the hierarchy. LevelSceneEditItem.Init tears down and rebuilds a street map and one
 * LevelWaveEditItem per round from a LevelSceneInfo. Each wave's Init then builds group items from
 * its spawner ids. On each Update, waves and groups are ordered by the number after '_' in their
 * names, and their positions, sprite widths and spawner ids are written back into LevelWaveInfo
 * and the scene's string lists. An item with no manager finds the one on its parent; if another
 * item has the same name, it rebuilds itself from a clone of that item's data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// ExecuteInEditMode makes Update run in the editor, so the write-back happens while the designer
/// edits.
/// </summary>
[ExecuteInEditMode]
public class LevelSceneEditItem : MonoBehaviour
{
    public  LevelSceneInfo LevelSceneInfo;

    public List<LevelWaveEditItem> LevelWaveEditItems = new List<LevelWaveEditItem>();
    public List<LevelWaveInfo> LevelWaveInfos = new List<LevelWaveInfo>();
    public Street Street;
    public Dictionary<int, GameObject> WaveRoots = new Dictionary<int,GameObject>();
    private LevelEditItem _manager;

    /// <summary>
    /// Everything under the item is destroyed before the new data is read. DestroyImmediate is used
    /// because Unity does not allow Destroy in edit mode.
    /// </summary>
    public void Init(LevelSceneInfo levelSceneInfo, LevelEditItem manager)
    {
        _manager = manager;
        this.LevelSceneInfo = levelSceneInfo;
        name = "Scene_"+levelSceneInfo.MapId[0];
        foreach (var item in LevelWaveEditItems)
        {
            if(item!=null)
                DestroyImmediate(item.gameObject);
        }
        LevelWaveEditItems.Clear();
        LevelWaveInfos.Clear();
        if(Street!=null)
        {
            DestroyImmediate(Street.gameObject);
        }
        foreach (var item in WaveRoots)
        {
            if (item.Value != null)
                DestroyImmediate(item.Value.gameObject);
        }
        WaveRoots.Clear();

        // A count mismatch stops after the teardown, leaving the item empty and not registered
        // with the manager.
        if (LevelSceneInfo.RoundSpawnerIdLst.Count != LevelSceneInfo.RoundMoveRangeXLst.Count)
        {
            Debug.LogError("数据有问题!!");
            return;
        }
  
        // MapId must not be empty, because both the name and the street read its first entry.
        CreateStreet(LevelSceneInfo.MapId[0]);
        if (!_manager.LevelSceneEditItems.Contains(this))
        {
            _manager.LevelSceneEditItems.Add(this);
        }
        
        for (int i = 0; i < LevelSceneInfo.RoundSpawnerIdLst.Count; i++)
        {
            var levelWaveInfo = new LevelWaveInfo();
            // Each round string becomes one wave's spawner list; the matching range string must
            // yield at least two numbers, the left and right edges.
            var values = Util.GetIntArrayFromString(LevelSceneInfo.RoundSpawnerIdLst[i]);
            for (int j = 0; j < values.Length; j++)
            {
                levelWaveInfo.SpawnerIds.Add(values[j]);
            }
            var rangeValues = Util.GetFloatArrayFromString(LevelSceneInfo.RoundMoveRangeXLst[i]);
            levelWaveInfo.MoveRangeX = new Vector2(rangeValues[0], rangeValues[1]);

            // All waves are instantiated first and initialized in a second pass. The 'Wave_i'
            // names given there are what Update parses to order the waves.
            GameObject origItem = GameRunningData.Instance.Load(ResourceType.Other+"/LevelWaveEditItem", CacheResType.None) as GameObject;
            GameObject levelWvaeEditItem = Instantiate(origItem);
            levelWvaeEditItem.transform.parent = transform;
            levelWvaeEditItem.transform.localPosition = Vector3.zero;
            LevelWaveEditItem levelWaveEditItem = levelWvaeEditItem.GetComponent<LevelWaveEditItem>();
            LevelWaveEditItems.Add(levelWaveEditItem);
            LevelWaveInfos.Add(levelWaveInfo);

        }
        for (int i = 0; i < LevelWaveEditItems.Count; i++)
        {
            LevelWaveEditItems[i].Init(LevelWaveInfos[i], Street, transform, i, this);
            LevelWaveEditItems[i].name = "Wave_" + i;
            
        }
    }


    public void CreateStreet(int streetId)
    {
        if (Street != null)
        {
            DestroyImmediate(Street.gameObject);
        }

        Street = StreetControl.Instance.CreateStreet(true, streetId, true);
        Street.name = "Map_" + streetId;
        Street.transform.parent = transform;
        Street.transform.localPosition = Vector3.zero;
    }


    /// <summary>
    /// Runs every editor frame. The block below runs only while _manager is unset and needs a
    /// LevelEditItem on the parent.
    /// </summary>
    public void Update()
    {
        if (_manager == null)
        {
            _manager = transform.parent.GetComponent<LevelEditItem>();
            var allStreetIds = new List<int>();
            foreach (var item in DataManager.StaticStreetData)
            {
                if (!allStreetIds.Contains(item.StreetId))
                {
                    allStreetIds.Add(item.StreetId);
                }
            }

            // Swap sort into descending order, so the loop below picks the highest unused street
            // id. With ids 1, 2 and 3 and id 3 taken it picks 2, and it picks 0 if all are taken.
            for (int i = 0; i < allStreetIds.Count; i++)
            {
                for (int j = i; j < allStreetIds.Count; j++)
                {
                    if (allStreetIds[j] > allStreetIds[i])
                    {
                        var temp = allStreetIds[j];
                        allStreetIds[j] = allStreetIds[i];
                        allStreetIds[i] = temp;
                    }
                }
            }

            var hasIds = new List<int>();
            foreach (var item in _manager.LevelSceneEditItems)
            {
                if (item.LevelSceneInfo == null)
                {
                    continue;
                }

                foreach (var id in item.LevelSceneInfo.MapId)
                {
                    if (!hasIds.Contains(id))
                    {
                        hasIds.Add(id);
                    }
                }
            }
            var streetId = 0;

            foreach (var item in allStreetIds)
            {
                if (!hasIds.Contains(item))
                {
                    streetId = item;
                    break;
                }
            }

            // A different registered item with the same name triggers a rebuild from a clone of
            // its data. The clone is moved onto the free street and placed 5 units lower per
            // registered item, so with three items y is -10.
            foreach (var item in _manager.LevelSceneEditItems)
            {
                if (item != this && name == item.gameObject.name)
                {
                    if (item.LevelSceneInfo == null)
                    {
                        continue;
                    }

                    var clone = item.LevelSceneInfo.Clone();
                    for (int k = 0; k < clone.MapId.Count; k++)
                    {
                        clone.MapId[k] = streetId;
                    }
                    Init(clone, _manager);

                    transform.localPosition = new Vector3(0, (_manager.LevelSceneEditItems.Count - 1) * -5, 0);
                    break;
                }
            }
        }

        // Inactive waves are included. Waves are ordered by the integer after the first '_' in
        // their names, so 'Wave_10' follows 'Wave_9'; a name without such a suffix makes the index
        // or int.Parse throw.
        var temps = GetComponentsInChildren<LevelWaveEditItem>(true);

        for (int i = 0; i < temps.Length; i++)
        {
            var t1 = int.Parse(temps[i].name.Split('_')[1]);
            for (int j = i; j < temps.Length; j++)
            {
                var t2 = int.Parse(temps[j].name.Split('_')[1]);
                LevelWaveEditItem levelWaveEdit = null;
                if (t1 > t2)
                {
                    levelWaveEdit = temps[i];
                    temps[i] = temps[j];
                    temps[j] = levelWaveEdit;
                    t1 = t2;
                }
            }
        }
        LevelWaveEditItems = temps.ToDynList();
        // Without scene data the ordered list still refreshes, but nothing is written back.
        if (LevelSceneInfo == null)
        {
            return;
        }
        // The lists are rebuilt from scratch, one entry per wave. Spawner ids 4, 7 and 9 become
        // '4;7;9', the range becomes 'x;y', and MapId repeats the current street id; with no waves
        // all three lists end up empty.
        LevelSceneInfo.MapId = new List<int>();
        LevelSceneInfo.RoundSpawnerIdLst = new List<string>();
        LevelSceneInfo.RoundMoveRangeXLst = new List<string>();
        for (int i = 0; i < LevelWaveEditItems.Count; i++)
        {
            var temp = string.Empty;
            for (int j = 0; j < LevelWaveEditItems[i].LevelWaveInfo.SpawnerIds.Count; j++)
            {
                temp = temp + LevelWaveEditItems[i].LevelWaveInfo.SpawnerIds[j].ToString();
                if (j < LevelWaveEditItems[i].LevelWaveInfo.SpawnerIds.Count - 1)
                {
                    temp = temp + ";";
                }
            }
            LevelSceneInfo.RoundSpawnerIdLst.Add(temp);
            LevelSceneInfo.RoundMoveRangeXLst.Add(LevelWaveEditItems[i].LevelWaveInfo.MoveRangeX.x.ToString() + ";" + LevelWaveEditItems[i].LevelWaveInfo.MoveRangeX.y.ToString());
            LevelSceneInfo.MapId.Add(Street.StreetId);
         
        }
    }

}

/// <summary>
/// Edit-mode wave: its local x is the left edge of the range, and RangeSprite's x scale divided by
/// 100 is its width.
/// </summary>
[ExecuteInEditMode]
public class LevelWaveEditItem : MonoBehaviour
{
    public Street Street;
    //波的信息
    public LevelWaveInfo LevelWaveInfo;
    public GameObject CharactersRoot;
    public SpriteRenderer RangeSprite;

    public List<LevelGroupEditItem> GroupItems = new List<LevelGroupEditItem>();

    public int WaveIndex;

    private LevelSceneEditItem _manager;

    /// <summary>
    /// Old group items are destroyed before the new info is taken. The left edge of the range sets
    /// local x, and the bottom of SceneManager's move range sets y.
    /// </summary>
    public void Init(LevelWaveInfo levelWaveInfo, Street street, Transform parent, int waveIndex, LevelSceneEditItem manager)
    {
        _manager = manager;
        if(GroupItems!=null)
        {
            foreach (var item in GroupItems)
            {
                if(item!=null)
                     DestroyImmediate(item.gameObject);
            }
        }
        GroupItems.Clear();
        this.LevelWaveInfo = levelWaveInfo;
        this.Street = street;
        this.WaveIndex = waveIndex;
        transform.parent = parent;
        transform.localPosition = new Vector3(LevelWaveInfo.MoveRangeX.x, SceneManager.Instance.MoveRange.yMin, 0);
        UpdateUI();
        CreateCharacters();
    }


    /// <summary>
    /// Does nothing until GameRunningData exists. With no manager, it takes the parent's
    /// LevelSceneEditItem and re-initializes from a clone of the first listed wave that has its
    /// name and non-null info.
    /// </summary>
    public void Update()
    {
        if (GameRunningData.Instance == null)
        {
            return;
        }

        if (_manager == null)
        {
            _manager = transform.parent.GetComponent<LevelSceneEditItem>();
            foreach (var item in _manager.LevelWaveEditItems)
            {
                if (gameObject.name == item.gameObject.name)
                {
                    if (item.LevelWaveInfo == null)
                    {
                        continue;
                    }
                    // The clone is shallow, so SpawnerIds stays shared until UpdateWaveInfo
                    // replaces the list.
                    Init(item.LevelWaveInfo.Clone(), item.Street, item.transform.parent, item.WaveIndex,_manager);
                    break;
                }
            }
        }


        UpdateWaveInfo();
    }

    public void UpdateUI()
    {
        RangeSprite.transform.localPosition = new Vector3(0, 0, 0);
        // Width and height are multiplied by 100, the factor UpdateWaveInfo divides back out; a
        // range of 2 to 8 gives scale 600 and reads back as width 6.
        RangeSprite.transform.localScale = new Vector3((LevelWaveInfo.MoveRangeX.y - LevelWaveInfo.MoveRangeX.x) * 100, SceneManager.Instance.MoveRange.height * 100, 1);
        // Red fades with wave index, at half alpha: 1 for wave 0, 0.5 for wave 1 and 0.25 for wave
        // 3.
        RangeSprite.color = new Color(1f / (WaveIndex + 1), 0, 0, 0.5f);
    }
    /// <summary>
    /// Reads the range back from the edited transform and sprite, so moving the wave shifts both
    /// edges and scaling the sprite moves only the right edge.
    /// </summary>
    public void UpdateWaveInfo()
    {
        LevelWaveInfo.MoveRangeX.x = transform.localPosition.x;
        LevelWaveInfo.MoveRangeX.y = LevelWaveInfo.MoveRangeX.x + RangeSprite.transform.localScale.x / 100;

        // Groups are ordered like waves, by the integer after '_' in their names, and SpawnerIds
        // is rebuilt in that order from each group's SpawnerData.
        var temps = GetComponentsInChildren<LevelGroupEditItem>(true);

        for (int i = 0; i < temps.Length; i++)
        {
            var t1 = int.Parse(temps[i].name.Split('_')[1]);
            for (int j = i; j < temps.Length; j++)
            {
                var t2 = int.Parse(temps[j].name.Split('_')[1]);
                LevelGroupEditItem levelGroupEdit = null;
                if (t1 > t2)
                {
                    levelGroupEdit = temps[i];
                    temps[i] = temps[j];
                    temps[j] = levelGroupEdit;
                    t1 = t2;
                }
            }
        }
        GroupItems = temps.ToDynList();
        LevelWaveInfo.SpawnerIds = new List<int>();
        for (int i = 0; i < temps.Length; i++)
        {
            LevelWaveInfo.SpawnerIds.Add(temps[i].SpawnerData.Id);
        }
    }


    /// <summary>
    /// Each spawner id gets a group item under CharactersRoot. It is placed by RangeScreenOffset,
    /// read as fractions of the range width and the move-range height; offset (0.5, 0.25) with
    /// width 6 and height 4 lands at (3, 1).
    /// </summary>
    public void CreateCharacters()
    {
        var i = 0;
        foreach (var item in LevelWaveInfo.SpawnerIds)
        {
            var data = DataManager.CharacterSpawnerData.GetObject(item).Clone();
            var v = new Vector2(Util.GetFloatArrayFromString(data.RangeScreenOffset)[0], Util.GetFloatArrayFromString(data.RangeScreenOffset)[1]);
            var pos = new Vector2(v.x * (LevelWaveInfo.MoveRangeX.y - LevelWaveInfo.MoveRangeX.x), v.y * SceneManager.Instance.MoveRange.height);
            var origItem = GameRunningData.Instance.Load(ResourceType.Other + "/LevelGroupEditItem", CacheResType.None) as GameObject;
            GameObject character = Instantiate(origItem);
            var levelGroupedit = character.GetComponent<LevelGroupEditItem>();
            levelGroupedit.transform.parent = CharactersRoot.transform;
            levelGroupedit.transform.localPosition = pos;
            levelGroupedit.Init(data, this);
            GroupItems.Add(levelGroupedit);
            i++;
        }
    }

}


/// <summary>
/// Serializable, so Unity serializes it as a field of the components that hold it.
/// </summary>
[System.Serializable]
public class LevelWaveInfo :System.ICloneable
{
    public Vector2 MoveRangeX;
    public List<int> SpawnerIds = new List<int>();

    object System.ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// MemberwiseClone copies MoveRangeX but shares the SpawnerIds list with the original.
    /// </summary>
    public LevelWaveInfo Clone()
    {
       return this.MemberwiseClone() as LevelWaveInfo;
    }

    /// <summary>
    /// Starts from 0, so an empty list, or one holding only non-positive ids, returns 0.
    /// </summary>
    public int GetMaxSpwanerId()
    {
        int max = 0;
        for (int i = 0; i < SpawnerIds.Count; i++)
        {
            if (SpawnerIds[i] > max)
            {
                max = SpawnerIds[i];
            }
        }

        return max;
    }
}
