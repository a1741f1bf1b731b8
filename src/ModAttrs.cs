/*
 * Stores attribute values in three layers: SubAttrStruct keeps the amounts of one attribute keyed
 * by owner ID, SubModAttr groups those structs by sub-module type and then by attribute type, and
 * MainModAttr combines several SubModAttr objects into one total per attribute. ProxyAttr does the
 * work at each boundary: GetAttr parses an attribute string for a given owner ID, and
 * CalMainModAttrValue computes the totals. Owner ID 0 is the shared base bucket, which
 * GetTotalValue adds to any owner-specific amount. The ToString methods build Unity rich-text
 * dumps for debugging.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Broadcast;

// 属性分级
public class SubModAttr
{
    /// <summary>
    /// Owner ID that was passed to ProxyAttr when the string was parsed; the constructors without
    /// an ownerID argument leave it at 0.
    /// </summary>
    public int m_UniqueID; 
    public AttrSubModType m_SubModType;
    /// <summary>
    /// Keyed first by sub-module type and then by attribute type. It holds either
    /// ProxyAttr.GetAttr's result or an empty map, so a null or empty attrStr still leaves it
    /// non-null.
    /// </summary>
    public Dictionary<AttrSubModType, Dictionary<AttrType, SubAttrStruct>> m_ModAttrDic; 

    public SubModAttr(AttrSubModType modType)
    {
        m_UniqueID = 0;
        m_SubModType = modType;
        m_ModAttrDic = new Dictionary<AttrSubModType, Dictionary<AttrType, SubAttrStruct>>();
    }

    public SubModAttr(AttrSubModType modType, string attrStr)
    {
        m_UniqueID = 0;
        m_SubModType = modType;
        if (!string.IsNullOrEmpty(attrStr))
        {
            // This constructor passes owner ID 0 to the parser, just as the three-argument
            // constructor would with ownerID 0.
            m_ModAttrDic = Singleton<ProxyAttr>.Instance.GetAttr(attrStr, 0);
        }
        else
        {
            m_ModAttrDic = new Dictionary<AttrSubModType, Dictionary<AttrType, SubAttrStruct>>();
        }
    }

    public SubModAttr(AttrSubModType modType, string attrStr, int ownerID)
    {
        m_UniqueID = ownerID;
        m_SubModType = modType;
        if (!string.IsNullOrEmpty(attrStr))
        {
            m_ModAttrDic = Singleton<ProxyAttr>.Instance.GetAttr(attrStr, ownerID);
        }
        else
        {
            m_ModAttrDic = new Dictionary<AttrSubModType, Dictionary<AttrType, SubAttrStruct>>();
        }
    }

    /// <summary>
    /// Writes a green header with the sub-module type. Then, for each outer key, it writes a red
    /// label followed by every SubAttrStruct dump, separated by tabs.
    /// </summary>
    public string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("<color=green>" + m_SubModType.ToString() + "</color>\n");
        foreach (KeyValuePair<AttrSubModType, Dictionary<AttrType, SubAttrStruct>> kvp in m_ModAttrDic)
        {
            builder.Append("<color=red>" + kvp.Key.ToString() + "</color>:\t");
            foreach (KeyValuePair<AttrType, SubAttrStruct> kkvp in kvp.Value)
            {
                builder.Append(kkvp.Value.ToString() + "\t");
            }
            builder.Append("\n");
        }
        return builder.ToString();
    }
}


// 属性分类
public class MainModAttr
{
    public AttrMainModType m_MainModType;
    private Dictionary<AttrSubModType, SubModAttr> m_SubModAttrDic;
    public Dictionary<AttrType, float> m_MainAttrDic;

    public MainModAttr(AttrMainModType mainModType, Dictionary<AttrSubModType, SubModAttr> subModDic, int uniqueID)
    {
        m_MainModType = mainModType;
        m_SubModAttrDic = subModDic;
        // Totals are computed once, here. Later edits to the sub-module dictionary or its values
        // are not reflected in m_MainAttrDic.
        m_MainAttrDic = Singleton<ProxyAttr>.Instance.CalMainModAttrValue(m_MainModType, m_SubModAttrDic.Values.ToDynList(), uniqueID);
    }

    public string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("=================属性=================\n");
        builder.Append("<color=green>" + m_MainModType.ToString() + "</color>\n");
        foreach (KeyValuePair<AttrType, float> kvp in m_MainAttrDic)
        {
            builder.Append(string.Format("<color=red>{0}:\t{1}</color>\n", kvp.Key.ToString(), kvp.Value.ToString()));
        }
        builder.Append("=================子模块=================\n");
        foreach (KeyValuePair<AttrSubModType, SubModAttr> kvp in m_SubModAttrDic)
        {
            builder.Append(kvp.Value.ToString() + "\n");
        }
        return builder.ToString();
    }
}

// 属性具体
public class SubAttrStruct
{
    public AttrType Type { get; set; }
    /// <summary>
    /// Maps owner ID to amount. Key 0 holds the base value that every owner shares.
    /// </summary>
    public Dictionary<int, float> m_AttrValueDic; //key -- ownerID         
    public SubAttrStruct(AttrType type, float value, int uniqueID)
    {
        this.Type = type;
        // AddValue creates the dictionary on first use, so the value-taking constructors need not
        // allocate it.
        AddValue(uniqueID, value);
    }

    public SubAttrStruct(AttrType type, float value)
    {
        this.Type = type;
        AddValue(0, value);
    }

    public SubAttrStruct(AttrType type) 
    {
        this.Type = type;
        m_AttrValueDic = new Dictionary<int, float>();
    }

    /// <summary>
    /// Accumulates rather than replaces. For example, AddValue(5, 2) followed by AddValue(5, 3)
    /// leaves key 5 at 5.
    /// </summary>
    public void AddValue(int uniqueID, float attrValue)
    {
        if (m_AttrValueDic == null)
            m_AttrValueDic = new Dictionary<int, float>();

        if (!m_AttrValueDic.ContainsKey(uniqueID)) 
        {
            m_AttrValueDic.Add(uniqueID, attrValue);
        }
        else 
        {
            m_AttrValueDic[uniqueID] += attrValue;
        }
    }

    /// <summary>
    /// Missing keys count as 0. With {0:10, 7:3}, GetTotalValue(7) is 13 and GetTotalValue(9) is
    /// 10. GetTotalValue(0) is 10, not 20, because the owner lookup is skipped for ID 0.
    /// </summary>
    public float GetTotalValue(int uniqueID)
    {
        float baseValue = 0;
        if (!m_AttrValueDic.TryGetValue(0, out baseValue)) 
        {
            baseValue = 0;
        }

        if (uniqueID != 0) 
        {
            float selfAttrValue = 0;
            if (!m_AttrValueDic.TryGetValue(uniqueID, out selfAttrValue)) 
            {
                selfAttrValue = 0;
            }
            baseValue += selfAttrValue;
        }

        return baseValue;
    }

    /// <summary>
    /// Removes every amount but keeps Type and the dictionary instance, so AddValue can be used
    /// again straight away.
    /// </summary>
    public void Clear() 
    {
        m_AttrValueDic.Clear();
    }

    public string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("<color=red>AttrType:\t" + Type.ToString() + "</color>\n");
        foreach (KeyValuePair<int, float> kvp in m_AttrValueDic)
        {
            builder.Append(string.Format("uniqueID: {0}\t attrValue: {1}\n", kvp.Key.ToString(), kvp.Value.ToString()));
        }
        return builder.ToString();
    }
}
