/*
 * Handles weapon polishing, weapon soul set forging and activation, fragment exchange and weapon
 * crafting, and works out the attack/defence/health bonuses these give. Most changes bump levels
 * in two UserInfo copies, ProxyUser.RecLogin and WebServerMonitor.LoginData, before sending
 * add/use item dictionaries through ProxyUser.ReqExchangeItem. The polish level of each weapon
 * lives in WeaponsDic and the forging level of each soul set lives in WeaponsSoul. Config rows for
 * those levels come from DataManager. The sort and filter helpers reorder card id lists in place,
 * using the same level and ownership checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
using PG;


/// <summary>
/// 神兵
/// </summary>
public class ProxyWeapon : Singleton<ProxyWeapon>
{
    public ProxyWeapon()
    {

    }
    /// <summary>
    /// 神皮洗练
    /// </summary>
    /// <param name="_id"></param>
    public void UpGrade(int _id)
    {
        // The fashion row is looked up as ItemType.Weapon, so _id must be a weapon fashion id.
        FashionData itemFashion = DataManager.GetFashionDataByFashionId(ItemType.Weapon, _id);
        NewItemData item = DataManager.NewItemData.GetObject(itemFashion.ItemId);
        // This reads the polishing row before the level is incremented below, so the costs are
        // taken from the current level. Moving this line after the sync calls would price the next
        // level instead.
        WeaponPolishingData weaponPolish = DataManager.GetWeaponPolishingDataByLevelAndQulity(ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[itemFashion.Id], item.ItemQuality);

        // Both user copies are incremented so they stay equal. A weapon missing from a dictionary
        // only logs an error and gets no entry.
        UpGradeSync(_id, WebServerMonitor.Instance.LoginData.UserInfo.WeaponsDic);
        UpGradeSync(_id, ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic);

        // The polishing table's fragment, item 7002 and coin amounts all go into addDic, and
        // useDic is left empty.
        Dictionary<int, int> addDic = new Dictionary<int, int>();
        Dictionary<int, int> useDic = new Dictionary<int, int>();
        addDic.Add(itemFashion.WeaponFragmentId, weaponPolish.FragmentsNum);
        addDic.Add(7002, weaponPolish.PolishingNum);
        addDic.Add(2, weaponPolish.CoinConsume);
        ProxyUser.Instance.ExChangeItemTip = "扣钱";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE, addDic, useDic, 1f, false, null, null, true);

        // The flag is set only after both dictionaries have changed, so the saved state already
        // holds the new level.
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.WeaponsPolish.ToString());
        // The stats are requested again because the polish level feeds GetPolishGXFOfWeapons.
        ProxyUser.Instance.ReqAttackDefenceHealth(false, true);
    }
    /// <summary>
    /// 本地更新神兵洗练等级
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="_saveDic"></param>
    private void UpGradeSync(int _id, Dictionary<int, int> _saveDic)
    {
        // Unlike ForgSync, a missing key does not create an entry here: a weapon must already be
        // owned to be polished.
        if (_saveDic.ContainsKey(_id))
        {
            _saveDic[_id]++;
        }
        else
        {
            PGDebug.LogError("没有该神兵");
        }
    }
    /// <summary>
    /// 兑换CASE碎片
    /// </summary>
    /// <param name="ItemId">碎片ID</param>
    /// <param name="WanNengFragId">万能碎片ID</param>
    /// <param name="ItemNum">数量</param>
    public void ExChangeFrag(int ItemId, int WanNengFragId, int ItemNum)
    {
        Dictionary<int, int> addDic = new Dictionary<int, int>();
        Dictionary<int, int> useDic = new Dictionary<int, int>();
        // The exchange is one for one: ItemNum of WanNengFragId goes into addDic and the same
        // count of ItemId goes into useDic.
        addDic.Add(WanNengFragId, ItemNum);
        useDic.Add(ItemId, ItemNum);
        ProxyUser.Instance.ExChangeItemTip = "扣钱";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE, addDic, useDic, 1f, false, null, null, true);
    }
    /// <summary>
    /// 合成武器
    /// </summary>
    public void WeaponHeCheng(FashionData _data, Callback callback)
    {
        Dictionary<int, int> addDic = new Dictionary<int, int>();
        Dictionary<int, int> useDic = new Dictionary<int, int>();
        // FragmentCompoundNum of the weapon's fragment goes into addDic and one weapon item into
        // useDic. The callback and the three extra flags are passed straight to ReqExchangeItem.
        addDic.Add(_data.WeaponFragmentId, _data.FragmentCompoundNum);
        useDic.Add(_data.ItemId, 1);
        ProxyUser.Instance.ExChangeItemTip = "扣钱";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE, addDic, useDic, 1f, false, callback, null, true, true, true);
        ProxyUser.Instance.ReqAttackDefenceHealth(false, true);
    }
    /// <summary>
    /// 获得神兵洗练属性（攻防血）
    /// </summary>
    /// <param name="type"></param>
    /// <param name="weaponId"></param>
    /// <returns></returns>
    public Vector3 GetPolishGXFOfWeapons(ItemType type, int weaponId)
    {
        // Skins give no polish bonus, so the result is zero.
        if (type == ItemType.Skin)
        {
            return new Vector3(0, 0, 0);
        }
        FashionData itemFashion = DataManager.GetFashionDataByFashionId(type, weaponId);
        NewItemData item = DataManager.NewItemData.GetObject(itemFashion.ItemId);
        // An unowned weapon has no polish level, so it returns zero rather than indexing a missing
        // key.
        if (!ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic.ContainsKey(itemFashion.Id))
        {
            return new Vector3(0, 0, 0);
        }
        // The polishing row is chosen by the weapon's current polish level and its item quality.
        // x, y and z hold attack, defence and health.
        WeaponPolishingData weaponPolish = DataManager.GetWeaponPolishingDataByLevelAndQulity(ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[itemFashion.Id], item.ItemQuality);
        //洗练的属性
        return new Vector3(ProxyAttr.GetAttrIntValue(weaponPolish.AddAttackAttr), ProxyAttr.GetAttrIntValue(weaponPolish.AddDefenceAttr), ProxyAttr.GetAttrIntValue(weaponPolish.AddHealthAttr));
    }
    /// <summary>
    /// 获得神兵强化属性（攻防血）
    /// </summary>
    /// <param name="type"></param>
    /// <param name="weaponId"></param>
    /// <returns></returns>
    public Vector3 GetForgGXFOfWeapons(ItemType type, int weaponId)
    {
        // As with polishing, skins give no forging bonus.
        if (type == ItemType.Skin)
        {
            return new Vector3(0, 0, 0);
        }

        //强化的属性
        FashionData itemFashion = DataManager.GetFashionDataByFashionId(ItemType.Weapon, weaponId);
        CardData card = DataManager.CardData.GetObject(itemFashion.CharacterId);
        WeaponSoul soul = DataManager.WeaponSoul.GetObject(card.WeaponSoulId);
        // The chain runs card → soul set → forging row at the set's current forging level, which
        // is level 0 if the set has no WeaponsSoul entry.
        WeaponForgingData weaponForg = Singleton<ProxyWeapon>.Instance.GetWeaponForgingDataBySoulId(soul.ID);
        // This checks that the weapon id text appears in the soul's colon-separated Weapon field.
        // Any weapon outside the set gets zero.
        if (!soul.Weapon.Contains(weaponId.ToString()))
        {
            return new Vector3(0, 0, 0);
        }
        // Example: polish (10,5,20) plus base (30,15,60) gives (40,20,80), and if GetAttrValue
        // returned 0.1 the result would be (4,2,8).
        Vector3 attrForg = GetPolishGXFOfWeapons(type, weaponId) + new Vector3(itemFashion.AddAttack, itemFashion.AddDefence, itemFashion.AddHealth);
        return attrForg * ProxyAttr.GetAttrValue(weaponForg.BaseAttackAdd_Rate);
    }
    /// <summary>
    /// 检查神兵套装是否激活
    /// </summary>
    /// <param name="WeaponSoulId"></param>
    /// <returns></returns>
    public bool CheckWeaponSoulIsActvie(int WeaponSoulId)
    {
        // A set counts as active only when every id in its colon-separated Weapon list is a key in
        // WeaponsDic. For example, "101:102" needs both weapons to be owned.
        WeaponSoul soul = DataManager.WeaponSoul.GetObject(WeaponSoulId);
        // An empty Weapon field means the card has no set, so it is reported as inactive.
        if (string.IsNullOrEmpty(soul.Weapon))
        {
            return false;
        }
        string[] str = soul.Weapon.Split(':');
        for (int i = 0, count = str.Length; i < count; i++)
        {
            // int.Parse throws if an entry in the list is not numeric.
            if (!ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic.ContainsKey(int.Parse(str[i])))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 获得强化的数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public WeaponForgingData GetWeaponForgingDataBySoulId(int id)
    {
        // A set with no WeaponsSoul entry is treated as forging level 0.
        if (ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul.ContainsKey(id))
        {
            return DataManager.GetWeaponForgingDataByLevel(ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul[id]);
        }
        else
        {
            return DataManager.GetWeaponForgingDataByLevel(0);
        }
    }
    /// <summary>
    /// 获得强化的下一等级数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public WeaponForgingData GetNextWeaponForgingDataBySoulId(int id)
    {
        // The next level is the current level plus 1, or 1 when the set has no entry.
        if (ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul.ContainsKey(id))
        {
            return DataManager.GetWeaponForgingDataByLevel(ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul[id] + 1);
        }
        else
        {
            return DataManager.GetWeaponForgingDataByLevel(1);
        }
    }
    /// <summary>
    /// 神兵套装强化
    /// </summary>
    /// <param name="_id"></param>
    public void Forg(int _id)
    {
        // As in UpGrade, the forging row is read before ForgSync raises the level, so the costs
        // belong to the level being left.
        WeaponForgingData forg = Singleton<ProxyWeapon>.Instance.GetWeaponForgingDataBySoulId(_id);

        // ForgSync adds a missing set at level 1, so forging a set that was never activated still
        // leaves a valid entry.
        ForgSync(ProxyUser.Instance.RecLogin.UserInfo, _id);
        ForgSync(WebServerMonitor.Instance.LoginData.UserInfo, _id);

        Dictionary<int, int> addDic = new Dictionary<int, int>();
        Dictionary<int, int> useDic = new Dictionary<int, int>();
        addDic.Add((int)ItemType.Tael, forg.CoinConsume);
        addDic.Add((int)ItemType.Soul_Tries, forg.DustConsume);
        addDic.Add(7003, forg.ForgingStoneNum);
        ProxyUser.Instance.ExChangeItemTip = "扣钱";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE, addDic, useDic, 1f, false, null, null, true);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.WeaponsForg.ToString());
        ProxyUser.Instance.ReqAttackDefenceHealth(false, true);
    }
    /// <summary>
    /// 激活神兵
    /// </summary>
    /// <param name="_id"></param>
    public void WeaponSoulActive(int _id)
    {
        Dictionary<int, int> addDic = new Dictionary<int, int>();
        Dictionary<int, int> useDic = new Dictionary<int, int>();
        WeaponSoul data = DataManager.WeaponSoul.GetObject(_id);
        // Item 7004 is put in addDic with a count of 1.
        addDic.Add(7004, 1);
        // The true argument lets the lookup return null. With no exclusive weapon, useDic stays
        // empty.
        WeaponData weapon = DataManager.WeaponData.GetObject(data.ExclusiveWeaponId, true);
        if (weapon != null)
        {
            useDic.Add(weapon.ItemId, 1);
        }
        // Activation inserts level 0 only when the set is missing, so activating again never
        // resets a forging level already reached.
        WeaponSoulActiveSync(ProxyUser.Instance.RecLogin.UserInfo, _id);
        WeaponSoulActiveSync(WebServerMonitor.Instance.LoginData.UserInfo, _id);
        ProxyUser.Instance.ExChangeItemTip = "扣钱";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE, addDic, useDic, 1f, false, null, null, true, false);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.WeaponsActive.ToString());
    }
    /// <summary>
    /// 激活的本地数据处理
    /// </summary>
    /// <param name="_info"></param>
    /// <param name="_id"></param>
    private void WeaponSoulActiveSync(UserInfo _info, int _id)
    {
        if (_info.WeaponsSoul.ContainsKey(_id))
        {
            return;
        }
        else
        {
            // Level 0 here matches the GetWeaponForgingDataBySoulId default for a set with no
            // entry.
            _info.WeaponsSoul.Add(_id, 0);
        }
    }
    /// <summary>
    /// 强化的消息处理重点
    /// </summary>
    /// <param name="_info"></param>
    /// <param name="_id"></param>
    private void ForgSync(UserInfo _info, int _id)
    {
        if (_info.WeaponsSoul.ContainsKey(_id))
        {
            _info.WeaponsSoul[_id]++;
        }
        else
        {
            _info.WeaponsSoul.Add(_id, 1);
        }
    }
    /// <summary>
    /// 排序
    /// </summary>
    /// <param name="_cardLst"></param>
    public void sortBySegment(List<int> _cardLst)
    {
        // A card at j is swapped with the card at i when j comes before i in DataManager.CardData
        // table order and i's card level is at least j's. Since j starts at i, a card is compared
        // with itself, and that swap changes nothing.
        for (int i = 0; i < _cardLst.Count; i++)
        {
            for (int j = i; j < _cardLst.Count; j++)
            {

                if (CheckOrder(_cardLst[j], _cardLst[i]) && (DataManager.CardData.GetObject(_cardLst[i]).Level >= DataManager.CardData.GetObject(_cardLst[j]).Level))
                {
                    int temp = _cardLst[j];
                    _cardLst[j] = _cardLst[i];
                    _cardLst[i] = temp;
                }
            }
        }

    }
    /// <summary>
    /// 按激活优先级排序
    /// </summary>
    /// <param name="_cardLst"></param>
    public void sortByActive(List<int> _cardLst)
    {
        for (int i = 0; i < _cardLst.Count; i++)
        {
            WeaponSoul _cardSoul = DataManager.WeaponSoul.GetObject(DataManager.CardData.GetObject(_cardLst[i]).WeaponSoulId);
            // Only sets with no entry or a forging level below 5 are considered.
            if (!ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul.ContainsKey(_cardSoul.ID) || ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul[_cardSoul.ID] < 5)
            {
                if (CheckWeaponSoulIsActvie(DataManager.CardData.GetObject(_cardLst[i]).WeaponSoulId) || CheckIsCanForg(DataManager.CardData.GetObject(_cardLst[i]).WeaponSoulId))
                {
                    // The qualifying card is inserted at the front and its old copy, now shifted
                    // to i+1, is removed. Earlier cards move right by one, so the loop still
                    // reaches the next original card. Example: in [a,b,c] with b and c qualifying,
                    // b gives [b,a,c] and then c gives [c,b,a].
                    _cardLst.Insert(0, _cardLst[i]);
                    _cardLst.RemoveAt(i + 1);
                }
            }
        }
    }
    /// <summary>
    /// 检查是否可以强化
    /// </summary>
    /// <param name="WeaponSoulId"></param>
    /// <returns></returns>
    private bool CheckIsCanForg(int WeaponSoulId)
    {
        WeaponSoul soul = DataManager.WeaponSoul.GetObject(WeaponSoulId);
        // The required polish level comes from the forging row at the set's current forging level.
        WeaponForgingData forg = Singleton<ProxyWeapon>.Instance.GetWeaponForgingDataBySoulId(soul.ID);
        string[] str = soul.Weapon.Split(':');
        for (int i = 0, count = str.Length; i < count; i++)
        {
            if (!ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic.ContainsKey(int.Parse(str[i])))
            {
                return false;
            }
            else
            {
                // Every weapon in the set must be owned and polished to at least
                // ExclusiveConditionLevel. The first one that falls short stops the check with
                // false.
                if (ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[int.Parse(str[i])] < forg.ExclusiveConditionLevel)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Returns true when _id1 appears before _id2 in the CardData table. It returns false when _id2
    /// comes first or either id is missing. Example: with table order [5,8,3], CheckOrder(8,3) is
    /// true and CheckOrder(3,8) is false. Equal ids return true because the same row sets id1Found
    /// and then matches id2.
    /// </summary>
    private bool CheckOrder(int _id1, int _id2)
    {
        IList<CardData> _card = DataManager.CardData;
        bool id1Found = false;
        bool id2Found = false;
        for (int i = 0, count = _card.Count; i < count; i++)
        {
            if (_card[i].Id == _id1)
            {
                if (id2Found)
                {
                    return false;
                }
                else
                {
                    id1Found = true;
                }
            }
            if (_card[i].Id == _id2)
            {
                if (id1Found)
                {
                    return true;
                }
                else
                {
                    id2Found = true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 卡牌没有神兵功能
    /// </summary>
    /// <param name="_cardLst"></param>
    public void CheckList(List<int> _cardLst)
    {
        for (int i = 0, count = _cardLst.Count; i < count; i++)
        {
            // Cards whose soul set has an empty Weapon list are removed in place.
            if (string.IsNullOrEmpty(DataManager.WeaponSoul.GetObject(DataManager.CardData.GetObject(_cardLst[i]).WeaponSoulId).Weapon))
            {
                // Decrementing both i and count keeps the loop on the element that moved into the
                // freed slot. Example: in [a,b,c] with b removed, i goes back to 0 and then steps
                // to 1, which now holds c.
                _cardLst.RemoveAt(i--);
                count--;
            }
        }
    }
}
