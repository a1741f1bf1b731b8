/*
 * Detail-popup version of the bond bonus panel. It overrides Init to fill its own TotalList
 * instead of the base items, using the same per-slot rule: slots up to the attribute count get
 * values in the flag's color, and later slots get the "--" placeholder. InitNull is inherited and
 * still fills the base list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Newtonsoft.Json.Linq;

public class XiangQingAddPropertyPanel:XiaYuanAddPropertyPanel
{
#region Variable

    public List<XiaYuanTotalItem> TotalList;
    #endregion

    public override void Init(CharacterBandData _data,bool _flag)
    {
        data = _data;
        bandAttributeList = data.BandAttributeList;
        // The length of TotalList, not the attribute count, bounds the loop, so any extra slots
        // receive the placeholder.
        for (int i = 0; i < TotalList.Count; ++i)
        {
            if (i < bandAttributeList.Count)
            {
                if (_flag)
                {
                    TotalList[i].Init(bandAttributeList[i].ValueModel, (int)bandAttributeList[i].ValueType, bandAttributeList[i].AddValue, data.AttributeTypes[i],_data.CharacterGroupList.Count, true);
                }
                else
                {
                    TotalList[i].Init(bandAttributeList[i].ValueModel, (int)bandAttributeList[i].ValueType, bandAttributeList[i].AddValue, data.AttributeTypes[i], _data.CharacterGroupList.Count, false);
                }
            }
            else
            {
                TotalList[i].Init(_flag);
            }
        }
    }


}
