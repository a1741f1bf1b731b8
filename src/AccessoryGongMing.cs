/*
 * Shows the accessory resonance level and its attack, defence and health bonuses for one martial
 * type. SetData reads the equipped accessories and computes the refine level for JingLian or the
 * awaken level for any other type. It then takes the bonuses from the first MartialData row of
 * that type whose grade equals the level.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 饰品共鸣面板：全身6件饰品的精炼（或觉醒）共鸣等级与加成
/// </summary>
public class AccessoryGongMing : MonoBehaviour
{
    public UILabel GongMingLevelLbl;
    public UILabel AttackAddLbl;
    public UILabel DefenceAddLbl;
    public UILabel HealthAddLbl;

    private MartialType _type;

    public void SetData(MartialType type)
    {
        _type = type;
        List<AccessorySavaInfo> equipList = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
        // Any type other than JingLian uses the awaken level.
        int level = type == MartialType.JingLian
            ? Singleton<ProxyAccessoryUser>.Instance.GetCurRefineGongMinLevel(equipList)
            : Singleton<ProxyAccessoryUser>.Instance.GetCurJueXingGongMinLevel(equipList);

        GongMingLevelLbl.text = level.ToString();

        // 当前共鸣等级对应的加成，未激活时为0
        MartialData martialData = null;
        List<MartialData> datas = DataManager.GetMartialDataByType(_type);
        // If no row has this grade (for example level 0 with no grade-0 row), martialData stays
        // null and all three labels show "0".
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].MartislGrade == level)
            {
                martialData = datas[i];
                break;
            }
        }
        AttackAddLbl.text = martialData != null ? martialData.AttackAdd.ToString() : "0";
        DefenceAddLbl.text = martialData != null ? martialData.DefenceAdd.ToString() : "0";
        HealthAddLbl.text = martialData != null ? martialData.HealthAdd.ToString() : "0";
    }
}
