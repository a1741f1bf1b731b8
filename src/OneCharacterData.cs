/*
 * Builds one fighter's data from the scene character table. The constructor picks the best
 * matching row and works on a clone of it; when no row exists, it starts from a blank row named
 * and scaled from CharacterData. In both cases it stamps the requested id, type and level.
 * CreateExtraAttrDic later attaches a spawner's multiplier-independent extra attributes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗中一个角色的数据：场景角色配置（自己的一份拷贝）、所属用户、队伍、同步方式、状态和出生点。
/// </summary>
public class OneCharacterData
{
    public SceneCharacterData SceneCharacterData;

    public int UserId;

    // 召唤物等记主人的 UserId，自己生成时与 UserId 相同
    public int ParentUserId;

    /// <summary>
    /// Default only; the constructor overwrites it with its argument.
    /// </summary>
    public int UserLevel = 1;

    public string NickName = string.Empty;

    public FightTeam FightTeam = FightTeam.TeamA;

    public MSG_COMMUCATION_TYPE CommucationType = MSG_COMMUCATION_TYPE.SINGLE;

    public Vector3 InitPos;

    public CharacterState CharacterState = CharacterState.Reaady;

    public int CardStar = 1;

    public int HealthBarCount = 1;

    // 刷怪点配置（刷怪点生成的角色才有）
    public CharacterSpawnerData CSData;

    // 刷怪点的攻击、防御、血量倍率
    public Vector3 SpawnMeasurementRate;

    // 刷怪点配置的暴击、格挡等额外属性
    public Dictionary<AttrType, float> m_ExtraAttrDic;

    public OneCharacterData(int characterId, CharacterType characterType, int userLevel = 1)
    {
        UserLevel = userLevel;
        SceneCharacterData data = DataManager.GetSceneCharacterData(characterId, characterType, userLevel);
        // Example: asked for id 5 as Boss, with rows (5, Monster) then (5, Boss). The Monster row
        // is kept as the fallback, then the Boss row matches and ends the loop. With no type
        // match, the first row with id 5 is used.
        if (data == null)
        {
            // 没有完全匹配的行：先找同角色同类型的行，再找同角色的任意一行
            foreach (SceneCharacterData item in DataManager.SceneCharacterData)
            {
                if (item.CharacterId != characterId)
                {
                    continue;
                }
                if (item.CharacterType == characterType)
                {
                    data = item;
                    break;
                }
                if (data == null)
                {
                    data = item;
                }
            }
        }
        if (data != null)
        {
            SceneCharacterData = data.Clone();
        }
        else
        {
            // With no row at all and no CharacterData entry, name and scale keep the blank row's
            // defaults.
            SceneCharacterData = new SceneCharacterData();
            CharacterData characterData = Ex.GetObject(DataManager.CharacterData, characterId);
            if (characterData != null)
            {
                SceneCharacterData.ScaleFactor = characterData.DefaultScale;
                SceneCharacterData.Name = characterData.Name;
            }
        }
        // Written after both paths, so the data always carries the requested id, type and level,
        // even when a fallback row had another type.
        SceneCharacterData.CharacterId = characterId;
        SceneCharacterData.CharacterType = characterType;
        SceneCharacterData.Level = userLevel;
    }

    /// <summary>
    /// Null clears both CSData and the dictionary. Otherwise the first three values passed are 0,
    /// followed by the spawner's crit, block, counter and damage attributes.
    /// </summary>
    public void CreateExtraAttrDic(CharacterSpawnerData data)
    {
        CSData = data;
        if (data == null)
        {
            m_ExtraAttrDic = null;
            return;
        }
        m_ExtraAttrDic = Singleton<ProxyAttr>.Instance.CreateAttrDic(0, 0, 0,
            data.CritBasePriorityAttr, data.BaseCritResAttr, data.CritBaseRateAttr, data.CritDmgCutAttr,
            data.BlockBaseRateAttr, data.CounterAttr, data.BlockBasePriorityAttr, data.DmgAdd_RateAttr, data.DmgCut_RateAttr);
    }
}
