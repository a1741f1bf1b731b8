/*
 * Applies version migrations and player-data requests to the shared LoginData.UserInfo save
 * object. Each _Handle method reads a version number through PlayerPrefsUtil and, when it is out
 * of date, rewrites stored structures (cave rush, HunShi slots, royal-duel shop, treasure boxes,
 * bought gift bags) into their current form; all but the cave-rush one then store the new version.
 * HandleFashionCorrect repairs owned and equipped weapon and skin data. Each On handler casts the
 * ReqWebBase to its concrete request and takes the matching reply from GetRecWebLocalData. It then
 * validates, changes UserInfo, and on failure writes a negative code and message into the reply.
 * Every handler ends with _broadcast(req, rec) whether or not it succeeded, and changes are
 * generally followed by setting SaveLoginMsgPerFrame.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.Linq;
using PG;

public partial class WebServerMonitor : MonoBehaviour
{
    /// "타미광기 판본 변경시 처리"
    private void _HandleCaveRushVersion()
    {
        // Reads the cave-rush version stored for this login, passing 0 as the fallback, and
        // compares it with the configured version; any mismatch, higher or lower, triggers the
        // reset below.
        int version = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.CaveRushVersion.ToString(), 0, false, LoginData);
        if (version != ConfigManager.Instance.CaveRushVersion)
        {
            // The reset helper runs first, so the three assignments after it take effect no matter
            // what it writes to the same info object.
            CaveRushUtils.CaveRushResetSaveData(LoginData.UserInfo.CaveRushInfo);

            LoginData.UserInfo.CaveRushInfo.ResetTimes = 1;

            LoginData.UserInfo.CaveRushInfo.m_NoEnemyDoorCount = 0;

            // A stored version of 0 is treated as the first migration, and only then is MopCoinNum
            // also zeroed; later version changes keep the coin count.
            if (version == 0)
            {
                LoginData.UserInfo.CaveRushInfo.MopCoinNum = 0;
            }
        }
    }

    /// "호신보옥 저장정보를 변경하였을때 처리"
    private void _HandleHunShiSaveInfo()
    {
        // Only stored version 0 runs this migration; it writes 1 at the end, so on later calls the
        // whole body is skipped.
        int value = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.HunShiSaveInfoVersion.ToString(), 0, false, LoginData);
        if (value == 0)
        {
            // 구판 호신보옥 보유정보 리스트를 신판 카테고리 리스트에 등록
            LoginData.UserInfo.UnUsedHunShiInfosDic.Clear();
            // Flattens the old per-item records into counts grouped by type and then by Exp; for
            // example three old records of one type with Exp 50 and one with Exp 80 become {50: 3,
            // 80: 1} under that type.
            var em = LoginData.UserInfo.HunShiInfos.GetEnumerator();
            SortedDictionary<HunShiType, SortedDictionary<int, int>> unUsedInfosDic = LoginData.UserInfo.UnUsedHunShiInfosDic;
            while (em.MoveNext())
            {
                HunShiInfo info = em.Current.Value;
                // The inner map and a zero count are created on first sight, so the increment
                // below always finds an entry to add to.
                if (!unUsedInfosDic.ContainsKey(info.Type))
                {
                    unUsedInfosDic.Add(info.Type, new SortedDictionary<int, int>());
                }
                if (!unUsedInfosDic[info.Type].ContainsKey(info.Exp))
                {
                    unUsedInfosDic[info.Type].Add(info.Exp, 0);
                }
                unUsedInfosDic[info.Type][info.Exp]++;
            }
            // The old list is emptied only after every record in it has been counted.
            LoginData.UserInfo.HunShiInfos.Clear();

            // 장착중인 호신보옥에 신판 카테고리 마크 추가
            var dictNew = new Dictionary<int, HunShiInfo>();
            // 장비 장착중인 호신보옥
            var dictEquipXiangQian = LoginData.UserInfo.XiangQianInfo.EquipXiangQian;
            // Each entry maps a card id to its list of slot values; every value still found in
            // UsedHunShiInfos gets a new id built from the system type, the card id and the slot
            // index.
            foreach (var item in dictEquipXiangQian)
            {
                int cardId = item.Key;

                for (int i = 0, len = item.Value.Count; i < len; i++)
                {
                    // Slot values with no matching used record, or with a null record, are left as
                    // they are and are not carried into dictNew.
                    if (!LoginData.UserInfo.UsedHunShiInfos.ContainsKey(item.Value[i]))
                    {
                        continue;
                    }

                    HunShiInfo info = LoginData.UserInfo.UsedHunShiInfos[item.Value[i]];

                    if (info == null)
                    {
                        continue;
                    }

                    // Assigning into item.Value changes the list, not the dictionary being
                    // enumerated, so the foreach stays valid; the record's Id, its dictNew key and
                    // the slot value all end up equal.
                    info.Id = HunShiInfo.EncodeID(SystemType.EquipSystem, cardId, i);
                    dictNew.Add(info.Id, info);
                    item.Value[i] = info.Id;
                }
            }
            // 무공 장착중인 호신보옥
            var dictWuGongXiangQian = LoginData.UserInfo.XiangQianInfo.WuGongXiangQian;
            // Same pass for the martial-art slots, encoded with SystemType.WuXueSystem instead of
            // EquipSystem.
            foreach (var item in dictWuGongXiangQian)
            {
                int cardId = item.Key;

                for (int i = 0, len = item.Value.Count; i < len; i++)
                {
                    if (!LoginData.UserInfo.UsedHunShiInfos.ContainsKey(item.Value[i]))
                    {
                        continue;
                    }

                    HunShiInfo info = LoginData.UserInfo.UsedHunShiInfos[item.Value[i]];

                    if (info == null)
                    {
                        continue;
                    }

                    info.Id = HunShiInfo.EncodeID(SystemType.WuXueSystem, cardId, i);
                    dictNew.Add(info.Id, info);
                    item.Value[i] = info.Id;
                }
            }
            // Used records that no slot pointed to are dropped here, since only the re-encoded
            // ones were copied into dictNew.
            LoginData.UserInfo.UsedHunShiInfos.Clear();
            LoginData.UserInfo.UsedHunShiInfos = dictNew;
            // Both slot maps are emptied after their lists were rewritten above.
            LoginData.UserInfo.XiangQianInfo.EquipXiangQian.Clear();
            LoginData.UserInfo.XiangQianInfo.WuGongXiangQian.Clear();

            PxHunShi.IsDirty = true;

            // Writing version 1 last means the migration is recorded only once every step above
            // has run.
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.HunShiSaveInfoVersion.ToString(), 1, false);

            SaveLoginMsgPerFrame = true;
        }
    }

    /// "굴기황촌 상점 저장정보를 변경하였을때 처리"
    private void _HandleRoyalDuelShopSaveInfo()
    {
        // Runs only while the stored shop version is 0: clears m_HasGotTaskIDLst, calls
        // ResetAllShopItem on the saved royal-duel data, then stores version 1.
        int value = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.RoyalDuelShopSaveInfoVersion.ToString(), 0, false, LoginData);
        if (value == 0)
        {
            LoginData.UserInfo.RoyalDuelSaveInfo.ShopSaveInfo.m_HasGotTaskIDLst.Clear();
            // 초기화
            Singleton<ProxyRoyalDuelShop>.Instance.ResetAllShopItem(LoginData.UserInfo.RoyalDuelSaveInfo);
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.RoyalDuelShopSaveInfoVersion.ToString(), 1, false);
            SaveLoginMsgPerFrame = true;
        }
    }

    /// "탐보 저장정보를 변경하였을때 처리"
    private void _HandleTreasureBoxSaveInfo()
    {
        // Converts the old treasure-box store, where each box id maps to a list, into
        // TreasureBoxData2 records that keep just a count; it runs only while the stored version
        // is 0.
        int value = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.TreasureBoxSaveInfoVersion.ToString(), 0, false, LoginData);
        if (value == 0)
        {
            LoginData.UserInfo.TreasureSaveInfo.TreasureBoxSaveInfo2.Clear();
            var em = LoginData.UserInfo.TreasureSaveInfo.TreasureBoxSaveInfo.GetEnumerator();
            while (em.MoveNext())
            {
                var kv = em.Current;
                var lst = kv.Value;
                // Example: an old entry with key 12 and a 4-item list becomes ID 12, Num 4,
                // HasOpenedNum 0 and a fresh seed.
                TreasureBoxData2 box = new TreasureBoxData2();
                box.ID = kv.Key;
                // Unity's integer Random.Range excludes the upper bound, so the seed falls between
                // 0 and int.MaxValue - 1.
                box.Seed = Random.Range(0, int.MaxValue);
                box.Num = lst.Count;
                box.HasOpenedNum = 0;
                // TreasureBoxSaveInfo2 was cleared before the loop, so this Add meets no leftover
                // key from earlier data.
                LoginData.UserInfo.TreasureSaveInfo.TreasureBoxSaveInfo2.Add(kv.Key, box);
            }

            // The old store is cleared only after every entry has been converted.
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.TreasureBoxSaveInfoVersion.ToString(), 1, false);
            LoginData.UserInfo.TreasureSaveInfo.TreasureBoxSaveInfo.Clear();
            SaveLoginMsgPerFrame = true;
        }
    }

    /// "충전 변경"
    private void _HandleFirstChargeVersion()
    {
        // Runs whenever the stored first-charge version differs from the configured one and ends
        // by storing the configured value, so it repeats only after the config changes.
        int value = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.FirstChargeVersion.ToString(), 0, false, LoginData);
        if (value != ConfigManager.Instance.m_FirstChargeVersion)
        {
            // Collects the id of every gift bag whose type is BuyGold; these are taken out of the
            // bought list below.
            List<int> goldIds = new List<int>();
            for (int i = 0, len = DataManager.GiftBagData.Count; i < len; i++)
            {
                if (DataManager.GiftBagData[i].GiftBagType == GiftBagType.BuyGold)
                {
                    goldIds.Add(DataManager.GiftBagData[i].Id);
                }
            }
            string str = PlayerPrefsUtil.GetString(PlayerPrefsEnum.HasBuyGiftBagIds.ToString(), string.Empty, false, LoginData);
            List<int> lst = Util.GetIntLstFromString(str, ';');
            // Walks backward so RemoveAt never shifts an element that has not been checked yet;
            // for example stored "3;7;9" where 7 is a BuyGold bag leaves [3, 9].
            for (int i = lst.Count - 1; i >= 0; i--)
            {
                if (goldIds.Contains(lst[i]))
                {
                    lst.RemoveAt(i);
                }
            }

            // Rejoins with ';' between items and none at the end, the same format parsed above;
            // [3, 9] becomes "3;9" and an empty list becomes an empty string.
            StringBuilder sb = new StringBuilder();
            for (int i = 0, len = lst.Count; i < len; i++)
            {
                sb.Append(lst[i].ToString());
                if (i < len - 1)
                {
                    sb.Append(';');
                }
            }
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.HasBuyGiftBagIds.ToString(), sb.ToString(), false);

            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.FirstChargeVersion.ToString(), ConfigManager.Instance.m_FirstChargeVersion, false);
        }
    }

    /// <summary>
    /// Repairs fashion data: fills missing WeaponsDic entries, unequips invalid weapon and skin
    /// choices, grants default weapon fashions and adds exclusive weapons tied to owned weapon
    /// souls.
    /// </summary>
    private void HandleFashionCorrect()
    {
        // 修正武器
        for (int i = 0, len = LoginData.UserInfo.Weapons.Count; i < len; i++)
        {
            // Every id in the Weapons list must also be a WeaponsDic key; missing ones are added
            // with value 0.
            if (!LoginData.UserInfo.WeaponsDic.ContainsKey(LoginData.UserInfo.Weapons[i]))
            {
                LoginData.UserInfo.WeaponsDic.Add(LoginData.UserInfo.Weapons[i], 0);
            }
        }
        
        // Card ids to unequip are gathered first and removed after the loop, because changing a
        // dictionary while enumerating it throws.
        List<int> lst = new List<int>();
        foreach (var kv in LoginData.UserInfo.EquipWeapons)
        {
            // An entry is dropped when its value is 0, when the weapon is not a WeaponsDic key, or
            // when the weapon's table row names a different character; a key can be listed twice,
            // and the second Remove just returns false.
            if ((int)kv.Value == 0)
            {
                lst.Add(kv.Key);
            }
            else
            {
                if (!LoginData.UserInfo.WeaponsDic.ContainsKey(kv.Value))
                {
                    lst.Add(kv.Key);
                }
                // A null table row only skips the character check; the entry may already have been
                // listed by the ownership check.
                WeaponData data = DataManager.WeaponData.GetObject(kv.Value, true);
                if (data != null)
                {
                    if (data.CharacterId != kv.Key)
                    {
                        lst.Add(kv.Key);
                    }
                }
            }
        }
        for (int i = 0; i < lst.Count; i++)
        {
            LoginData.UserInfo.EquipWeapons.Remove(lst[i]);
        }

        lst = new List<int>();
        // Same three rules for skins, except ownership is checked against the Skins list instead
        // of WeaponsDic.
        foreach (var kv in LoginData.UserInfo.EquipSkins)
        {
            if ((int)kv.Value == 0)
            {
                lst.Add(kv.Key);
            }
            else
            {
                if (!LoginData.UserInfo.Skins.Contains(kv.Value))
                {
                    lst.Add(kv.Key);
                }
                SkinData data = DataManager.SkinData.GetObject(kv.Value, true);
                if (data != null)
                {
                    if (data.CharacterId != kv.Key)
                    {
                        lst.Add(kv.Key);
                    }
                }
            }
        }
        for (int i = 0; i < lst.Count; i++)
        {
            LoginData.UserInfo.EquipSkins.Remove(lst[i]);
        }

        // Each character's default weapon fashion is made a WeaponsDic key, so it counts as owned;
        // only the key is added, not an entry in Weapons.
        List<FashionData> lstFashions = DataManager.GetFashionDatas(ItemType.Weapon);
        for (int i = 0, len = lstFashions.Count; i < len; i++)
        {
            if (FashionUtil.GetDefaultFashionId(lstFashions[i].CharacterId, ItemType.Weapon) == lstFashions[i].Id)
            {
                if (!LoginData.UserInfo.WeaponsDic.ContainsKey(lstFashions[i].Id))
                {
                    LoginData.UserInfo.WeaponsDic.Add(lstFashions[i].Id, 0);
                }
            }
        }

        // Each weapon soul's exclusive weapon is added to both Weapons and WeaponsDic when it is
        // missing from Weapons and has a row in the weapon table.
        foreach (var item in LoginData.UserInfo.WeaponsSoul)
        {
            WeaponSoul weaponSoul = DataManager.WeaponSoul.GetObject(item.Key);
            if (!LoginData.UserInfo.Weapons.Contains(weaponSoul.ExclusiveWeaponId))
            {
                if (DataManager.WeaponData.GetObject(weaponSoul.ExclusiveWeaponId, true) != null)
                {
                    LoginData.UserInfo.Weapons.Add(weaponSoul.ExclusiveWeaponId);
                    LoginData.UserInfo.WeaponsDic.Add(weaponSoul.ExclusiveWeaponId, 0);
                }
            }
        }
    }

    #region Vips

    /// "VIP등급표에서 체력의 최대값을 얻는다"
    public int GetTiLiMaxValue()
    {
        // VipData is indexed by the VIP level itself, so the table needs a row at index VipLv and
        // row i must describe level i.
        int vipLv = LoginData.UserInfo.VipLv;
        return DataManager.VipData[vipLv].TiLiMaxValue;
    }

    /// "VIP등급표에서 체력이 회복되는 시간을 얻는다"
    public int GetTiLiRecoverTime()
    {
        // Same level-as-index lookup as GetTiLiMaxValue.
        int vipLv = LoginData.UserInfo.VipLv;
        return DataManager.VipData[vipLv].TiLiRecoverTime;
    }

    #endregion
    
    #region Changes

    private void OnChangeCombatPower(ReqWebBase msg)
    {
        ReqAttackDefenceHealth req = msg as ReqAttackDefenceHealth;
        RecLogin l = LoginData;

        RecAttackDefenceHealth rec = GetRecWebLocalData(req) as RecAttackDefenceHealth;
        // Only AttrDic is stored, and only when health, attack and defence are all zero or more; a
        // negative value leaves the save untouched but still broadcasts, with no error code set.
        if (req.Health >= 0 &&
            req.Attack >= 0 &&
            req.Defence >= 0)
        {
            l.UserInfo.AttrDic = req.AttrDic;
            SaveLoginMsgPerFrame = true;
        }

        _broadcast(req, rec);
    }

    private void OnAddItems(ReqWebBase msg)
    {
        ReqAddItems req = msg as ReqAddItems;
        RecAddItems rec = GetRecWebLocalData(req) as RecAddItems;
        RecLogin l = LoginData;

        // Both item groups go through _addItem, and what it returns becomes the reply's Attach and
        // LimitsAttach.
        rec.Attach = _addItem(ref req.Items);
        rec.LimitsAttach = _addItem(ref req.LimitItems);
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    private void OnAddConsumption(ReqWebBase msg)
    {
        ReqAddConsumption req = msg as ReqAddConsumption;
        RecAddConsumption rec = GetRecWebLocalData(req) as RecAddConsumption;
        RecLogin l = LoginData;

        // Only positive amounts are added; for example stored 100 plus a request of 30 stores 130,
        // while 0 or a negative amount returns -112.
        if (req.Consumption > 0)
        {
            int value = l.UserInfo.Consumption + req.Consumption;
            l.UserInfo.Consumption = value;
            SaveLoginMsgPerFrame = true;
        }
        else
        {
            rec.Result = -112;
            rec.ErrMsg = "NotValidAddConsumptionNum";
        }

        _broadcast(req, rec);
    }

    /// "추첨결과를 기록한다"
    private void OnRecordDraw(ReqWebBase msg)
    {
        ReqRecordDrawGifts req = msg as ReqRecordDrawGifts;
        RecRecordDrawGifts rec = GetRecWebLocalData(req) as RecRecordDrawGifts;
        RecLogin l = LoginData;

        // Checks run in order: DrawID must be positive (-114), GiftId must be positive (-115), and
        // the gift must not already be recorded for that draw (-116).
        if (req.DrawID > 0)
        {
            if (req.GiftId > 0)
            {
                if (l.UserInfo.DrawedGifts.ContainsKey(req.DrawID)
                    &&
                    l.UserInfo.DrawedGifts[req.DrawID] != null
                    &&
                    l.UserInfo.DrawedGifts[req.DrawID].Contains(req.GiftId))
                {
                    rec.Result = -116;
                    rec.ErrMsg = "AlreadyRecorded";
                }
                else
                {
                    // The first gift for a draw creates its list and later gifts append, so DrawID
                    // 3 recording gifts 5 then 8 holds [5, 8].
                    if (!l.UserInfo.DrawedGifts.ContainsKey(req.DrawID))
                    {
                        l.UserInfo.DrawedGifts.Add(req.DrawID, new List<int>() { req.GiftId });
                    }
                    else
                    {
                        l.UserInfo.DrawedGifts[req.DrawID].Add(req.GiftId);                        
                    }
                    SaveLoginMsgPerFrame = true;
                }
            }
            else
            {
                rec.Result = -115;
                rec.ErrMsg = "NotValidGiftId";                
            }
        }
        else
        {
            rec.Result = -114;
            rec.ErrMsg = "NotValidDrawID";
        }
        _broadcast(req, rec);
    }

    /// "추첨결과를 리셋한다"
    private void OnResetRecordDraw(ReqWebBase msg)
    {
        ReqResetDrawedGifts req = msg as ReqResetDrawedGifts;
        RecResetDrawedGifts rec = GetRecWebLocalData(req) as RecResetDrawedGifts;
        RecLogin l = LoginData;

        // Dictionary keys are unique, so at most one key matches lotteryId; it is removed after
        // the loop so the enumeration is not modified.
        List<int> removeKeyLst = new List<int>();
        foreach (var item in l.UserInfo.DrawedGifts)
        {
            if(req.lotteryId == item.Key)
            {
                removeKeyLst.Add(item.Key);
            }
        }
        for(int i=0;i<removeKeyLst.Count; i++)
        {
            l.UserInfo.DrawedGifts.Remove(removeKeyLst[i]);
        }

        // The save flag is set even when no entry matched.
        SaveLoginMsgPerFrame = true;

        _broadcast(req, rec);
    }

    private void OnResetNum(ReqWebBase msg)
    {
        ReqResetNum req = msg as ReqResetNum;
        RecResetNum rec = GetRecWebLocalData(req) as RecResetNum;
        RecLogin l = LoginData;

        // Scans every refresh row for one matching both the requested reset type and the player's
        // VIP level; if several match, the last one wins.
        IList<VipRefreshData> vList = DataManager.VipRefreshData;
        VipRefreshData vipData = null;
        for (int i = 0; i < vList.Count; i++)
        {
            if ((int)vList[i].VipRefreshType == req.ResetType
                &&
                vList[i].VipLv == l.UserInfo.VipLv)
            {
                vipData = vList[i];
            }
        }
        if (vipData != null)
        {
            // An existing counter is reduced in place; a first request starts from the row's
            // AddCount instead.
            if (l.UserInfo.ResetCount.ContainsKey(req.ResetType))
            {
                // Example: counter 2 with ReduceCount 2 becomes 0, but ReduceCount 3 would go
                // below zero, so it returns -120 and leaves the counter unchanged.
                if (l.UserInfo.ResetCount[req.ResetType] - req.ReduceCount >= 0)
                {
                    l.UserInfo.ResetCount[req.ResetType] -= req.ReduceCount;
                }
                else
                {
                    rec.Result = -120;
                    rec.ErrMsg = "AlreadyZero";
                }
            }
            else
            {
                // Example: AddCount 5 and ReduceCount 1 store 4; the next request with ReduceCount
                // 1 takes the branch above and leaves 3.
                int count = vipData.AddCount - req.ReduceCount;
                if (count >= 0)
                {
                    l.UserInfo.ResetCount.Add(req.ResetType, count);
                }
                else
                {
                    rec.Result = -120;
                    rec.ErrMsg = "AlreadyZero";
                }
            }
        }
        else
        {
            rec.Result = -121;
            rec.ErrMsg = "NotFoundCSVrow";
        }
        // The save flag and the broadcast happen on the error paths too.
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    /// "구매된 패키지정보를 기록한다"
    private void OnRecordGiftBag(ReqWebBase msg)
    {
        ReqRecordSoldGiftBags req = msg as ReqRecordSoldGiftBags;
        RecRecordSoldGiftBags rec = GetRecWebLocalData(req) as RecRecordSoldGiftBags;
        // Only positive ids are recorded; 0 or a negative id returns -116001.
        if (req.GiftBagId > 0)
        {
            RecLogin l = LoginData;
            l.UserInfo.SoldGiftBags.Add(req.GiftBagId); // 이미 있는가 판단하지 않음.
            SaveLoginMsgPerFrame = true;
        }
        else
        {
            rec.Result = -116001;
            rec.ErrMsg = "InValidGiftBagId";
        }
        _broadcast(req, rec);
    }

    /// "구매된 패키지들을 리셋한다"
    private void OnResetGiftBag(ReqWebBase msg)
    {
        ReqResetSoldGiftBags req = msg as ReqResetSoldGiftBags;
        RecResetSoldGiftBags rec = GetRecWebLocalData(req) as RecResetSoldGiftBags;

        // CostGold must be zero or more (-201) and no more than the player's Gold (-200); gold is
        // deducted before the list is rebuilt.
        if (req.CostGold >= 0)
        {
            RecLogin l = LoginData;
            if (l.UserInfo.Gold >= req.CostGold)
            {
                l.UserInfo.Gold -= req.CostGold;

                List<int> lst = new List<int>();
                // Rebuilds SoldGiftBags, keeping only ids whose table row exists and whose type is
                // not in ResetSoldGiftBagsType, so ids with no row are dropped too; for example
                // bags [4, 9] where 9 has a reset type leave [4].
                foreach (int gbId in l.UserInfo.SoldGiftBags)
                {
                    GiftBagData gb = DataManager.GiftBagData.GetObject(gbId);
                    if (gb != null)
                    {
                        if (!req.ResetSoldGiftBagsType.Contains(gb.GiftBagType))
                        {
                            lst.Add(gbId);
                        }
                    }
                }
                l.UserInfo.SoldGiftBags = lst;
                // Key 1 of Attach carries the new Gold balance, the same key OnEquipGainWeapon
                // uses for gold.
                rec.Attach.Add(1, l.UserInfo.Gold);
                SaveLoginMsgPerFrame = true;
            }
            else
            {
                rec.Result = -200;
                rec.ErrMsg = "NotEnoughGold";
            }
        }
        else
        {
            rec.Result = -201;
            rec.ErrMsg = "CostGoldNotValid";
        }
        _broadcast(req, rec);
    }

    /// "신물에 대한 승차 요청을 처리한다"(PX_105_004)
    private void OnEquipUpgradeLevel(ReqWebBase msg)
    {
        ReqEquipUpgradeLevel req = msg as ReqEquipUpgradeLevel;
        int equipId = req.EquipId;
        RecLogin l = LoginData;
        RecEquipUpgradeLevel rec = GetRecWebLocalData(req) as RecEquipUpgradeLevel;

        // Equip maps each equip id to its current level; an unknown id returns -11005 and logs an
        // error.
        if (l.UserInfo.Equip.ContainsKey(equipId))
        {
            int equipLevel = l.UserInfo.Equip[equipId];
            int nextLevel = equipLevel + 1;
            // The upgrade row is looked up by the current level and gives the silver cost; when
            // that level has no row the equip counts as max level (-11004).
            EquipUpgradeData equipUpgradeData = DataManager.EquipUpgradeData.GetObject(equipLevel);
            if (equipUpgradeData != null)
            {
                int cost = equipUpgradeData.NeedSilverNumber;
                int silver = l.UserInfo.Silver;
                // Example: level 3 whose row costs 500, with 800 silver, leaves 300 silver and
                // level 4; with 400 silver it returns -11002.
                if (silver >= cost)
                {
                    // 은화 소모
                    l.UserInfo.Silver -= cost;
                    // 승차
                    l.UserInfo.Equip[equipId]++;

                    // The reply carries the new silver balance under the IdSpecialType.银两 key.
                    rec.Attach.Add((int)IdSpecialType.银两, l.UserInfo.Silver);

                    SaveLoginMsgPerFrame = true;
                }
                else
                {
                    rec.Result = -11002;
                    rec.ErrMsg = "NOT Enough Silver !";        // NOT Enough Silver !
                }
            }
            else
            {
                rec.Result = -11004;
                rec.ErrMsg = "Already Max Level !"; // Already Max Level !
            }
        }
        else
        {
            rec.Result = -11005;
            rec.ErrMsg = "Not Valid Equip Id";     // Not Valid Equip Id
            PGDebug.LogError("In Equip Upgrade Level:invalid equip id get");
        }

        _broadcast(req, rec);
    }

    /// "신물에 대한 승급 요청을 처리한다"(PX_105_202)
    private void OnEquipUpgradeStep(ReqWebBase msg)
    {
        ReqEquipUpgradeStep req = msg as ReqEquipUpgradeStep;
        int equipId = req.EquipId;
        RecLogin l = LoginData;
        RecEquipUpgradeStep rec = GetRecWebLocalData(req) as RecEquipUpgradeStep;

        if (l.UserInfo.Equip.ContainsKey(equipId))
        {
            // The next grade is the id plus one, so the grades of one equip must use consecutive
            // ids in EquipData; a missing next row means max grade (-11003).
            int newEquipId = equipId + 1;
            EquipData curData = DataManager.EquipData.GetObject(equipId);
            EquipData nextData = DataManager.EquipData.GetObject(newEquipId);

            if (nextData != null)
            {
                // 승급 재료와 은화가 충분한지
                if (l.UserInfo.Bag.ContainsKey(curData.UpgradeStepItemId) &&
                    l.UserInfo.Bag[curData.UpgradeStepItemId] >= curData.UpgradeStepItemNumber &&
                    l.UserInfo.Silver >= curData.StepGoldCost)
                {
                    // The item and silver costs come from the current grade's row; the check above
                    // needs the item in the bag with enough count plus enough silver, otherwise
                    // -11002.
                    l.UserInfo.Bag[curData.UpgradeStepItemId] -= curData.UpgradeStepItemNumber;
                    l.UserInfo.Silver -= curData.StepGoldCost;
                    // 승급
                    l.UserInfo.Equip.Add(newEquipId, l.UserInfo.Equip[equipId]);
                    // The level moves to the new id: equip 1003 at level 7 becomes key 1004 at
                    // level 7, and key 1003 is removed.
                    l.UserInfo.Equip.Remove(equipId);
                    // Equip is rebuilt with entries inserted in ascending key order instead of
                    // leaving the new key after the others; this also replaces the dictionary
                    // object.
                    l.UserInfo.Equip = l.UserInfo.Equip.OrderBy(o => o.Key).ToDictionary(p => p.Key, p => p.Value);

                    // The reply reports the remaining count of the step item and the new silver
                    // balance.
                    rec.Attach.Add(curData.UpgradeStepItemId, l.UserInfo.Bag[curData.UpgradeStepItemId]);
                    rec.Attach.Add((int)IdSpecialType.银两, l.UserInfo.Silver);

                    SaveLoginMsgPerFrame = true;
                }
                else
                {
                    rec.Result = -11002;
                    rec.ErrMsg = "Not Enough Item";
                }
            }
            else
            {
                rec.Result = -11003;
                rec.ErrMsg = "Already Max Grade !";
            }
        }
        else
        {
            rec.Result = -11005;
            rec.ErrMsg = "Not Valid Equip Id";
            PGDebug.LogError("In Equip Upgrade Step:invalid equip id get");
        }

        _broadcast(req, rec);
    }

    /// "패션(옷,무기)착용"
    private void OnEquipFashion(ReqWebBase msg)
    {
        ReqEquipFashion req = msg as ReqEquipFashion;
        RecEquipWeapon rec = GetRecWebLocalData(req) as RecEquipWeapon;

        // GetFashions supplies the owned ids and GetEquipFashions the card-to-fashion map for the
        // requested item type.
        List<int> lst = GetFashions((ItemType)req.ItemType);
        Dictionary<int, EncryptInt> equipFashions = GetEquipFashions((ItemType)req.ItemType);

        // A card's default fashion counts as owned and is added to the owned list the first time
        // it is requested.
        if (req.FashionId != 0)
        {
            if (FashionUtil.GetDefaultFashionId(req.CardId, (ItemType)req.ItemType) == req.FashionId)
            {
                if (!lst.Contains(req.FashionId))
                {
                    lst.Add(req.FashionId);
                }
            }
        }

        bool hasChange = true;
        // A FashionId of 0 is always accepted and means unequip: it is written to the map and then
        // removed just below, so the card ends with no entry.
        if (lst.Contains(req.FashionId)
            ||
                    req.FashionId == 0)
        {
            if (equipFashions.ContainsKey(req.CardId))
            {
                equipFashions[req.CardId] = req.FashionId;
            }
            else
            {
                equipFashions.Add(req.CardId, req.FashionId);
            }
        }
        else
        {
            // An unowned, non-default id changes nothing and returns -1.
            hasChange = false;
        }

        if (hasChange)
        {
            if (equipFashions.ContainsKey(req.CardId) &&
                (int)equipFashions[req.CardId] == 0)
            {
                equipFashions.Remove(req.CardId);
            }
        }

        if (!hasChange)
        {
            rec.Result = -1;
            rec.ErrMsg = "error";
        }
        else
        {
            SaveLoginMsgPerFrame = true;
        }

        _broadcast(req, rec);
    }

    /// "무기획득"
    private void OnEquipGainWeapon(ReqWebBase msg)
    {
        ReqEquipGainFashion req = msg as ReqEquipGainFashion;
        RecEquipGainWeapon rec = GetRecWebLocalData(req) as RecEquipGainWeapon;

        List<int> lst = GetFashions((ItemType)req.ItemType);
        Dictionary<int, EncryptInt> equips = GetEquipFashions((ItemType)req.ItemType);

        int result = 0;

        // Owning the fashion already returns -100. Otherwise CostItemType picks the currency: 14
        // charges WeaponCoin, 15 SkinCoin and 1 Gold, failing with -200, -400 or -300 when short,
        // and the same number keys the new balance in Attach. Any other CostItemType charges
        // nothing.
        if (!lst.Contains(req.FashionId))
        {
            if (req.CostItemType == 14)
            {
                if (LoginData.UserInfo.WeaponCoin < req.CostValue)
                {
                    result = -200;
                }
                else
                {
                    LoginData.UserInfo.WeaponCoin -= req.CostValue;
                    rec.Attach.Add(14, LoginData.UserInfo.WeaponCoin);
                }
            }
            else if (req.CostItemType == 15)
            {
                if (LoginData.UserInfo.SkinCoin < req.CostValue)
                {
                    result = -400;
                }
                else
                {
                    LoginData.UserInfo.SkinCoin -= req.CostValue;
                    rec.Attach.Add(15, LoginData.UserInfo.SkinCoin);
                }
            }
            else if (req.CostItemType == 1)
            {
                if (LoginData.UserInfo.Gold < req.CostValue)
                {
                    result = -300;
                }
                else
                {
                    LoginData.UserInfo.Gold -= req.CostValue;
                    rec.Attach.Add(1, LoginData.UserInfo.Gold);
                }
            }
        }
        else
        {
            result = -100;
        }

        if (result != 0)
        {
            rec.Result = result;
            rec.ErrMsg = "error";
        }
        else
        {
            // When ItemType is 800 the id is added to both Weapons and WeaponsDic; otherwise it is
            // appended to the list from GetFashions, which for skins is the Skins list itself.
            if (req.ItemType == 800)
            {
                LoginData.UserInfo.Weapons.Add(req.FashionId);
                LoginData.UserInfo.WeaponsDic.Add(req.FashionId, 0);
            }
            else
            {
                lst.Add(req.FashionId);
            }
            SaveLoginMsgPerFrame = true;
        }

        _broadcast(req, rec);
    }

    public Dictionary<int, EncryptInt> GetEquipFashions(ItemType itemType)
    {
        // Weapon and Skin are the only mapped types; any other type returns null.
        if (itemType == ItemType.Weapon)
        {
            return LoginData.UserInfo.EquipWeapons;
        }
        else if (itemType == ItemType.Skin)
        {
            return LoginData.UserInfo.EquipSkins;
        }
        else
        {
            return null;
        }
    }

    public List<int> GetFashions(ItemType itemType)
    {
        if (itemType == ItemType.Weapon)
        {
            // For weapons the owned ids are the keys of WeaponsDic, turned into a list by
            // KGFUtility.ToDynList; for skins the Skins list is returned directly.
            return KGFUtility.ToDynList<int>(LoginData.UserInfo.WeaponsDic.Keys);
        }
        else if (itemType == ItemType.Skin)
        {
            return LoginData.UserInfo.Skins;
        }
        else
        {
            return null;
        }
    }


    /// "무공승차 요청을 처리한다(PX_108)"
    private void OnWuGongUpgradeLevel(ReqWebBase msg)
    {
        ReqWuGongUpgradeLevel req = msg as ReqWuGongUpgradeLevel;
        RecLogin l = LoginData;
        int wugongId = req.WuGongId;

        RecWuGongUpgradeLevel rec = GetRecWebLocalData(req) as RecWuGongUpgradeLevel;
        // An id not in WuGong returns -1200.
        if (l.UserInfo.WuGong.ContainsKey(wugongId))
        {
            bool isOneKey = req.IsOneKey;
            if (isOneKey) // 원키로 최대 레벨까지
            {
                // The one-key path sets the level straight to the row's UpgradeLvLimit without
                // charging silver and records the base id once; for example id 20503 stores 205 in
                // WuGongOneKeyMax.
                int maxLv = DataManager.WuGongData.GetObject(wugongId).UpgradeLvLimit;

                l.UserInfo.WuGong[wugongId] = maxLv;

                int baseId = wugongId / 100;
                if (!l.UserInfo.WuGongOneKeyMax.Contains(baseId))
                {
                    l.UserInfo.WuGongOneKeyMax.Add(baseId);
                }
                SaveLoginMsgPerFrame = true;
            }
            else
            {
                int curWuGongLevel = l.UserInfo.WuGong[wugongId];
                int nextLevel = curWuGongLevel + 1;
                // The silver cost comes from the current level's row, but the upgrade needs a row
                // for the next level too, otherwise -1201; short silver returns -1203.
                WuGongUpgradeData equipUpgradeData = DataManager.WuGongUpgradeData.GetObject(curWuGongLevel);
                WuGongUpgradeData equipNextUpgradeData = DataManager.WuGongUpgradeData.GetObject(nextLevel);

                if (equipNextUpgradeData != null)
                {
                    int cost = equipUpgradeData.NeedSilverNumber;
                    int silver = l.UserInfo.Silver;
                    if (silver >= cost)
                    {
                        // 은화 소모
                        l.UserInfo.Silver -= cost;
                        // 승차
                        l.UserInfo.WuGong[wugongId]++;

                        rec.Attach.Add((int)IdSpecialType.银两, l.UserInfo.Silver);

                        SaveLoginMsgPerFrame = true;
                    }
                    else
                    {
                        rec.Result = -1203;
                        rec.ErrMsg = "NOT Enough Item !";        // NOT Enough Item !
                    }
                }
                else
                {
                    rec.Result = -1201;
                    rec.ErrMsg = "Already Max Level !"; // Already Max Level !
                }
            }
        }
        else
        {
            rec.Result = -1200;
            rec.ErrMsg = "Not Valid WuGong Id";     // Not Valid WuGong Id
        }

        _broadcast(req, rec);
    }

    /// "무공 승급 요청을 처리한다"(PX_108_202)
    private void OnWuGongUpgradeStep(ReqWebBase msg)
    {
        ReqWuGongUpgradeStep req = msg as ReqWuGongUpgradeStep;
        int wugongId = req.WuGongId;
        RecLogin l = LoginData;
        RecWugongUpgradeStep rec = GetRecWebLocalData(req) as RecWugongUpgradeStep;

        // An id not yet in WuGong is first added at level 1, so the check below passes for any id.
        if (!l.UserInfo.WuGong.ContainsKey(wugongId))
        {
            l.UserInfo.WuGong.Add(wugongId, 1);
        }
        if (l.UserInfo.WuGong.ContainsKey(wugongId))
        {
            bool isOneKey = req.IsOneKey;

            if (isOneKey)
            {
                int finalWuGongId = wugongId; // 다음 등급이 있으면 그 등급으로 승급

                // Moves at most one grade, only if WuGongData has id + 1; for example 20503 at
                // level 12 becomes 20504 at level 12, and no items are charged.
                var t = DataManager.WuGongData.GetObject(finalWuGongId + 1);
                if (t != null)
                {
                    finalWuGongId++;
                }

                int baseId = finalWuGongId / 100;
                l.UserInfo.WuGong.Add(finalWuGongId, l.UserInfo.WuGong[wugongId]);
                l.UserInfo.WuGong.Remove(wugongId);

                // The first equipped entry in the same hundreds block is swapped to the new id;
                // 20503 and 20504 both map to 20500.
                for (int i = 0; i < l.UserInfo.EquipedWuGong.Count; i++)
                {
                    if (l.UserInfo.EquipedWuGong[i] / 100 * 100 == finalWuGongId / 100 * 100)
                    {
                        l.UserInfo.EquipedWuGong[i] = finalWuGongId;
                        break;
                    }
                }

                SaveLoginMsgPerFrame = true;
            }
            else
            {
                int newWuGongId = wugongId + 1;
                WuGongData curData = DataManager.WuGongData.GetObject(wugongId);
                WuGongData nextData = DataManager.WuGongData.GetObject(newWuGongId);

                // The step item id comes from the current row but its amount, and the silver
                // amount, come from the next row; silver is checked and charged only when
                // CostMoney is set. A shortage returns -1203, and no next row returns -1202.
                if (nextData != null)
                {
                    // 소모량 충분
                    if (l.UserInfo.Bag.ContainsKey(curData.UpgradeStepItemId2) &&
                        l.UserInfo.Bag[curData.UpgradeStepItemId2] >= nextData.UpgradeStepItemNumber2 &&
                        (!req.CostMoney || l.UserInfo.Silver >= nextData.UpgradeStepItemNumber1))
                    {
                        l.UserInfo.Bag[curData.UpgradeStepItemId2] -= nextData.UpgradeStepItemNumber2;
                        if (req.CostMoney)
                        {
                            l.UserInfo.Silver -= nextData.UpgradeStepItemNumber1;
                        }
                        // The new key is written before the old one is removed, so the level can
                        // still be read from wugongId.
                        l.UserInfo.WuGong[newWuGongId] = l.UserInfo.WuGong[wugongId];

                        int baseId = newWuGongId / 100;
                        if (l.UserInfo.WuGongOneKeyMax == null)
                        {
                            l.UserInfo.WuGongOneKeyMax = new List<int>();
                        }

                        for (int i = 0; i < l.UserInfo.EquipedWuGong.Count; i++)
                        {
                            if (l.UserInfo.EquipedWuGong[i] / 100 * 100 == newWuGongId / 100 * 100)
                            {
                                l.UserInfo.EquipedWuGong[i] = newWuGongId;
                                break;
                            }
                        }

                        l.UserInfo.WuGong.Remove(wugongId);

                        // The reply reports the step item's remaining count, plus the silver
                        // balance only when silver was charged.
                        rec.Attach.Add(curData.UpgradeStepItemId2, l.UserInfo.Bag[curData.UpgradeStepItemId2]);
                        if (req.CostMoney)
                        {
                            rec.Attach.Add((int)IdSpecialType.银两, l.UserInfo.Silver);
                        }

                        SaveLoginMsgPerFrame = true;
                    }
                    else
                    {
                        rec.Result = -1203;
                        rec.ErrMsg = "Not Enough Item";
                    }
                }
                else
                {
                    rec.Result = -1202;
                    rec.ErrMsg = "Already Max Grade !";
                }
            }
        }
        else
        {
            rec.Result = -1200;
            rec.ErrMsg = "Not Valid WuGong Id";
            PGDebug.LogError("In Equip Upgrade Step:invalid WuGong id get");
        }

        _broadcast(req, rec);
    }

    /// "무공 교체 요청을 처리합니다(PX_108_301)"
    private void OnChangeWuGong(ReqWebBase msg)
    {
        ReqChangeWuGong req = msg as ReqChangeWuGong;
        int wugongId = req.WuGongId;
        bool isEquip = req.IsEquip;
        RecLogin l = LoginData;
        RecChangeWuGong rec = GetRecWebLocalData(req) as RecChangeWuGong;

        // Neither branch validates: equipping appends even an id already present, and unequipping
        // removes only the first matching entry, with no error if there is none.
        if (isEquip)
        {
            l.UserInfo.EquipedWuGong.Add(wugongId);
        }
        else
        {
            l.UserInfo.EquipedWuGong.Remove(wugongId);
        }

        SaveLoginMsgPerFrame = true;

        _broadcast(req, rec);
    }

    #endregion
}
