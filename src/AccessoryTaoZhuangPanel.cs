/*
 * Shows a suit (set) panel for one accessory: it counts how many distinct piece types of that
 * accessory's suit the player holds, whether equipped or in the bag, and colours the 2-, 4- and
 * 6-piece bonus lines by that count. SetData gathers the count and clears the grid, then calls
 * Init, which lays out all six pieces and blacks out the ones not held. Init reads the instance
 * stored by SetData, so SetData must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AccessoryTaoZhuangPanel : MonoBehaviour
{
    public Transform root;

    public UILabel SuitName;

    public UILabel AddLabel2;

    public UILabel AddLabel4;

    public UILabel AddLabel6;

    private AccessorySavaInfo _AccessoryData;

    private List<AccessorySavaInfo> _save;

    public void SetData(AccessorySavaInfo _data)
    {
        _AccessoryData = _data;
        // Only this suit type is keyed in the dictionary, so the loop below counts only pieces of
        // the same suit.
        AccessoryData accessoryDataById = DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID);
        _save = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
        _save.AddRange(Singleton<ProxyAccessoryUser>.Instance.GetBagAccessorysData());
        Dictionary<SuitType, List<AccessoryType>> dictionary = new Dictionary<SuitType, List<AccessoryType>>();
        List<AccessoryType> list = new List<AccessoryType>();
        list.Add(accessoryDataById.AccessoryType);
        dictionary.Add(accessoryDataById.SuitType, list);
        // Duplicates of one piece type are counted once, so two copies of the same piece still
        // give a count of 1 for that slot.
        for (int i = 0; i < _save.Count; i++)
        {
            AccessoryData accessoryDataById2 = DataManager.GetAccessoryDataById(_save[i].AccessoryID);
            if (dictionary.ContainsKey(accessoryDataById2.SuitType) && !dictionary[accessoryDataById.SuitType].Contains(accessoryDataById2.AccessoryType))
            {
                dictionary[accessoryDataById.SuitType].Add(accessoryDataById2.AccessoryType);
            }
        }
        // Clears the previous grid here because Init adds six new items without removing any.
        root.transform.DestroyAllChild();
        // The suit row is looked up by the held count, e.g. three distinct pieces select the row
        // for type and 3.
        int suitId = DataManager.GetSuitDataByTypeAndNum(accessoryDataById.SuitType, dictionary[accessoryDataById.SuitType].Count).Id;
        bool isOne = dictionary[accessoryDataById.SuitType].Count == 1;
        Init(suitId, dictionary[accessoryDataById.SuitType], isOne);
    }

    public void Init(int _suitId, List<AccessoryType> _type, bool isOne = false)
    {
        // Reloads the accessory from the user summary by InstanceID, which needs _AccessoryData
        // already set by SetData.
        _AccessoryData = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_AccessoryData.InstanceID];
        SuitData suitDataById = DataManager.GetSuitDataById(_suitId);
        Color color = GetColor(suitDataById.SuitType);
        SuitName.text = suitDataById.SuitName;
        SuitName.color = color;
        AddLabel2.text = "【2件效果】 " + DataManager.GetSuitDataByTypeAndNum(suitDataById.SuitType, 2).SuitDesc;
        AddLabel4.text = "【4件效果】 " + DataManager.GetSuitDataByTypeAndNum(suitDataById.SuitType, 4).SuitDesc;
        AddLabel6.text = "【6件效果】 " + DataManager.GetSuitDataByTypeAndNum(suitDataById.SuitType, 6).SuitDesc;
        // Thresholds follow the bonus tiers, e.g. a count of 3 lights only the 2-piece line and
        // leaves 4 and 6 gray.
        if (_type.Count < 2)
        {
            AddLabel2.color = Color.gray;
            AddLabel4.color = Color.gray;
            AddLabel6.color = Color.gray;
        }
        else if (_type.Count >= 2 && _type.Count < 4)
        {
            AddLabel2.color = color;
            AddLabel4.color = Color.gray;
            AddLabel6.color = Color.gray;
        }
        else if (_type.Count >= 4 && _type.Count < 6)
        {
            AddLabel2.color = color;
            AddLabel4.color = color;
            AddLabel6.color = Color.gray;
        }
        else
        {
            AddLabel2.color = color;
            AddLabel4.color = color;
            AddLabel6.color = color;
        }
        // Piece types are taken as the enum values 1 to 6, one per slot of the suit.
        for (int i = 1; i <= 6; i++)
        {
            AccessoryData accessoryDataByType = DataManager.GetAccessoryDataByType(suitDataById.SuitType, (AccessoryType)i);
            AccessoryItem accessoryItem = UnityEngine.Object.Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
            accessoryItem.m_alignment = AlignMentType.OnlyPic;
            accessoryItem.Collider2D.enabled = false;
            accessoryItem.transform.parent = root;
            // Lays pieces in three columns 140 apart and rows 100 down, e.g. i = 5 gives (140,
            // -100).
            accessoryItem.transform.localPosition = new Vector3((i - 1) % 3 * 140, (i - 1) / 3 * -100, 0f);
            accessoryItem.transform.localScale = Vector3.one * 1.5f;
            AccessorySavaInfo accessorySavaInfo = new AccessorySavaInfo();
            accessorySavaInfo.AccessoryID = accessoryDataByType.Id;
            accessoryItem.Init(accessorySavaInfo, 1, false, false, false);
            // Pieces whose type was not found among the held types are drawn black.
            if (!CheckSuits(accessoryDataByType, _type))
            {
                accessoryItem.SetSpritesColor(Color.black);
            }
        }
    }

    /// <summary>
    /// Maps each suit type to a quality colour; ZhiBao1 and ZhiBao2 share orange, and any suit type
    /// not listed falls back to white.
    /// </summary>
    public Color GetColor(SuitType _type)
    {
        switch (_type)
        {
            default:
                return Color.white;
            case SuitType.PuTong:
                return Common.GetQualityColor(QUALITY_EMUM.QUALITY_GREEN);
            case SuitType.XiYou:
                return Common.GetQualityColor(QUALITY_EMUM.QUALITY_BLUE);
            case SuitType.JueShi:
                return Common.GetQualityColor(QUALITY_EMUM.QUALITY_PUREPLE);
            case SuitType.ZhiBao1:
                return Common.GetQualityColor(QUALITY_EMUM.QUALITY_ORANGE);
            case SuitType.ZhiBao2:
                return Common.GetQualityColor(QUALITY_EMUM.QUALITY_ORANGE);
            case SuitType.ZhiBao3:
                return Common.GetQualityColor(QUALITY_EMUM.QUALITY_RED);
        }
    }

    /// <summary>
    /// Linear search that is true when the piece's type appears in the held list; an empty list
    /// gives false.
    /// </summary>
    private bool CheckSuits(AccessoryData _data, List<AccessoryType> _type)
    {
        for (int i = 0; i < _type.Count; i++)
        {
            if (_type[i] == _data.AccessoryType)
            {
                return true;
            }
        }
        return false;
    }
}
