/*
 * Groups the equipped accessories by suit type and shows one suit item per group in a grid.
 * SetData reads the equipped list, looks up each accessory's data and collects its accessory types
 * under its suit type. It then orders the groups by descending suit type, clears the grid and
 * creates one SuitItem per group.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class AccessorySuitPanel : MonoBehaviour
{
    public UIGrid Grid;
    List<AccessorySavaInfo> _save;
    public void SetData()
    {
        _save = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();

        Dictionary<SuitType, List<AccessoryType>> _suitDic = new Dictionary<SuitType, List<AccessoryType>>();
        for (int i = 0; i < _save.Count; i++)
        {
            AccessoryData _data = DataManager.GetAccessoryDataById(_save[i].AccessoryID);

            if (_suitDic.ContainsKey(_data.SuitType))
            {
                _suitDic[_data.SuitType].Add(_data.AccessoryType);
            }
            else
            {
                List<AccessoryType> _types = new List<AccessoryType>();
                _types.Add(_data.AccessoryType);
                _suitDic.Add(_data.SuitType, _types);
            }
        }

        _suitDic = OrderSuitDic(_suitDic);

        // Earlier items are removed first, so calling SetData again rebuilds the grid instead of
        // adding duplicates.
        Grid.transform.DestroyAllChild();
        Grid.repositionNow = true;
        foreach (KeyValuePair<SuitType,List<AccessoryType>> _suitInfo in _suitDic)
        {
            if (_suitInfo.Value.Count < 1)
            {
                continue;
            }

            // The suit record is chosen by type and piece count, so three equipped pieces of one
            // suit type give the record for three pieces.
            int _id = DataManager.GetSuitDataByTypeAndNum(_suitInfo.Key, _suitInfo.Value.Count).Id;
            SuitItem _item = Instantiate(PrefabLoader.Instance.SuitItemPrefab);
            _item.transform.parent = Grid.transform;
            _item.transform.localScale = Vector3.one;
            // A group holding a single piece is flagged as not forming a suit.
            bool _nosuit = _suitInfo.Value.Count == 1 ? true : false;
            _item.Init(_id, _suitInfo.Value, _nosuit);
           
        }
    }

    Dictionary<SuitType, List<AccessoryType>> OrderSuitDic(Dictionary<SuitType, List<AccessoryType>> _suitDic)
    {
        var sorted = _suitDic.OrderByDescending(entry => entry.Key)
              .ToDictionary(pair => pair.Key, pair => pair.Value);

        return sorted;
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
