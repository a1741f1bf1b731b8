/*
 * Fills a row of attribute slots with a bond's stat bonuses, one slot per band attribute, in
 * order. InitNull fills every slot in the flag-false style. Init fills the slots that have an
 * attribute and puts the placeholder in the rest. Both are virtual, so the detail-panel subclass
 * can target its own slot list.
 */
using System.Collections.Generic;
using Broadcast;
using System;
using UnityEngine;

public class XiaYuanAddPropertyPanel: MonoBehaviour
{
#region Variable

    [SerializeField]
    protected List<XiaYuanTotalItem> items;

    protected IList<BandAttribute> bandAttributeList;
    protected CharacterBandData data;

    #endregion

    #region Public Method
    public virtual void InitNull(CharacterBandData _data)
    {
        data = _data;
        bandAttributeList = data.BandAttributeList;
        // Unlike Init, this loop has no bounds check: the band needs at least items.Count
        // attributes and attribute types, or the indexing throws.
        for (int i = 0; i < items.Count; ++i)
        {
            // The final false selects the second color tag in XiaYuanTotalItem, and the member
            // count scales the flat bonuses.
            items[i].Init(bandAttributeList[i].ValueModel, (int)bandAttributeList[i].ValueType, bandAttributeList[i].AddValue, data.AttributeTypes[i], _data.CharacterGroupList.Count , false);
        }
    }

    public virtual void Init(CharacterBandData _data, bool _flag)
    {
        data = _data;
        bandAttributeList = data.BandAttributeList;
        for (int i = 0; i < items.Count; ++i)
        {
            // Slots past the band's attribute count show "--" in the flag's color instead of a
            // value.
            if (i < bandAttributeList.Count)
            {
                if (_flag)
                {
                    items[i].Init(bandAttributeList[i].ValueModel, (int)bandAttributeList[i].ValueType, bandAttributeList[i].AddValue, data.AttributeTypes[i], _data.CharacterGroupList.Count, true);
                }
                else
                {
                    items[i].Init(bandAttributeList[i].ValueModel, (int)bandAttributeList[i].ValueType, bandAttributeList[i].AddValue, data.AttributeTypes[i], _data.CharacterGroupList.Count, false);
                }

            }
            else
            {
                items[i].Init(_flag);
            }
        }
    }

    #endregion

}
