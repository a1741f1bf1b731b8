/*
 * Turns a web reply's JSON text into a typed result object chosen by its WEB_MSG_TYPE.
 * DeserializeObject does this through one if/else chain that hands the text to Newtonsoft.Json's
 * JsonConvert and returns the result as RecWebBase. Five kinds of reply carry three-card line-ups:
 * integral rank lists, MRT rank maps, rank lists and the two JiFenShai opponent replies. After
 * parsing, each of these goes through a filter method that checks every entry's three card ids
 * with Ex.Contains against DataManager.CardData. When any one of the three fails that check, the
 * whole trio is replaced by three distinct ids drawn at random from a fixed pool field, at star 3.
 * Each filter copies its pool into a scratch list per entry, so drawing without repeats never
 * shrinks the field itself.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class ReqWebDeserialize:Singleton<ReqWebDeserialize>
{
    /// <summary>
    /// Pool read by filter. It has six distinct ids, so the three draws for one opponent always
    /// have enough values: 6 to choose from, then 5, then 4. The pool must keep at least three
    /// distinct ids. With fewer, Unity's Random.Range(0, 0) returns 0 and indexing the emptied
    /// scratch list throws. Duplicate values would also let one id be drawn twice, because
    /// List.Remove drops only the first match.
    /// </summary>
    IList<int> cardIdLst = new List<int>{101,102,134,136,105,103};
    /// <summary>
    /// Pool read by both filterRankInfo and filterIntegralRankData. It holds the same six values as
    /// cardIdLst but is a separate list, so editing one pool leaves the other unchanged.
    /// </summary>
    IList<int> cardIdLst4Rank = new List<int>{101,102,134,136,105,103};
    /// <summary>
    /// Pool for filterMrtData with exactly three ids. Every replacement trio is therefore some
    /// ordering of 101, 139 and 137: the first draw picks from 3, the second from the 2 left, and
    /// the third takes the only remaining id.
    /// </summary>
    IList<int> cardIdLst4MRT = new List<int> {101,139,137};
    IList<byte> cardIdLst4IntegralRank = new List<byte>{101,102,134,136,105,103};

    /// <summary>
    /// Walks the opponent list and, for any opponent whose three cards do not all pass Ex.Contains
    /// against DataManager.CardData, assigns a fresh trio. Each card in the new trio gets a random
    /// pool id, star 3, and WeaponId, SkinId and StepLv of 0. Opponents whose three cards all pass
    /// are left as they are. An empty list does nothing, and a null list throws at Count.
    /// </summary>
    protected  void filter(List<Adversary> _adversary)
    {
        // The scratch list is allocated once and refilled for each opponent rather than rebuilt,
        // so the loop allocates a single list however many opponents arrive.
        List<int> lst = new List<int>();
        for (int i = 0; i < _adversary.Count; i++)
        {
            // Clear plus AddRange restores the full six-id pool before each opponent. Without the
            // refill, removals would carry over: the first replaced opponent leaves 4 ids, the
            // second leaves 2, and the third replaced opponent's last draw would index an empty
            // list.
            lst.Clear();
            lst.AddRange(cardIdLst);
            var item = _adversary[i];
			// One failing card is enough to replace all three, and || stops checking at the first
			// failure. This check compares the int CardId values, unlike the string ids used by
			// the rank filters.
			if(!Ex.Contains(DataManager.CardData, item.card1.CardId) || !Ex.Contains(DataManager.CardData, item.card2.CardId) || !Ex.Contains(DataManager.CardData, item.card3.CardId))
            {
                // Unity's int overload of Random.Range excludes its upper bound, so the index runs
                // from 0 to Count - 1. For example, Range(0, 6) returning 2 picks lst[2], which is
                // 134.
                item.card1.CardId = lst[Random.Range(0, lst.Count)];
                item.card1.CardStar = 3;
                item.card1.WeaponId = 0;
				item.card1.SkinId = 0;
				item.card1.StepLv = 0;
                // Removing the drawn id keeps card2 and card3 from repeating it. Continuing the
                // example, the pool becomes {101, 102, 136, 105, 103}, and the next draw uses
                // Range(0, 5).
                lst.Remove(item.card1.CardId);

                item.card2.CardId = lst[Random.Range(0, lst.Count)];
                item.card2.CardStar = 3;
                item.card2.WeaponId = 0;
				item.card2.SkinId = 0;
				item.card2.StepLv = 0;
                lst.Remove(item.card2.CardId);

                // The third draw is not removed from the pool, because the scratch list is cleared
                // and refilled before the next opponent anyway.
                item.card3.CardId = lst[Random.Range(0, lst.Count)];
                item.card3.CardStar = 3;
                item.card3.WeaponId = 0;
				item.card3.SkinId = 0;
				item.card3.StepLv = 0;
            }
        }
    }

    /// <summary>
    /// Same check-and-replace as filter, but for rank entries whose cards are strings in "id:star"
    /// form. Only the text before the first ':' goes to Ex.Contains, so "134:5" is checked as
    /// "134". A string with no ':' is checked whole. Replacements are written as "id:3", so any
    /// star value the server sent is lost for that entry.
    /// </summary>
    protected  void filterRankInfo(IList<RankInfo> _lst)
    {
        // One scratch list is reused for every entry and refilled from cardIdLst4Rank each time
        // round.
        List<int> lst = new List<int>();
        for (int i = 0; i < _lst.Count; i++)
        {
            lst.Clear();
            lst.AddRange(cardIdLst4Rank);
            var item = _lst[i];
            if (!Ex.Contains(DataManager.CardData, item.card1.Split(':')[0]) ||
                !Ex.Contains(DataManager.CardData, item.card2.Split(':')[0]) ||
                !Ex.Contains(DataManager.CardData, item.card3.Split(':')[0]))
            {
                // Draw, write and remove happen in that order for each card. For example, drawing
                // 105 writes card1 = "105:3" and leaves {101, 102, 134, 136, 103} for card2.
                int id = lst[Random.Range(0, lst.Count)];
                item.card1 = id.ToString() + ":3";
                lst.Remove(id);
                id = lst[Random.Range(0, lst.Count)];
                item.card2 = id.ToString() + ":3";
                lst.Remove(id);
                id = lst[Random.Range(0, lst.Count)];
                item.card3 = id.ToString() + ":3";
            }
        }
    }


    /// <summary>
    /// Applies the card check to every list in the map, whatever its key. Replacement changes only
    /// CardId and CardStar, so other card fields keep their server values. Only list elements are
    /// modified, never the dictionary's keys or values, so the foreach over _mrtMap stays valid
    /// while entries are rewritten.
    /// </summary>
    protected  void filterMrtData(Dictionary<int, List<MrtData>> _mrtMap)
    {
        List<int> lst = new List<int>();

        foreach (var mrtDataMap in _mrtMap)
        {
            for (int i = 0; i < mrtDataMap.Value.Count; i++)
            {
                lst.Clear();
                // The refill is required here: the MRT pool has three ids and each replaced entry
                // removes two. Without resetting, the next replaced entry would find one id left
                // and fail on its second draw.
                lst.AddRange(cardIdLst4MRT);
                var item = mrtDataMap.Value[i];

                if (!Ex.Contains(DataManager.CardData, item.card1.CardId) ||
                !Ex.Contains(DataManager.CardData, item.card2.CardId) ||
                !Ex.Contains(DataManager.CardData, item.card3.CardId)

            )
                {
                    // Each card takes the id just drawn and star 3. The id is then removed so the
                    // following card cannot receive it.
                    int id = lst[Random.Range(0, lst.Count)];
                    item.card1.CardId = id;
                    item.card1.CardStar = 3;
                    lst.Remove(id);

                    id = lst[Random.Range(0, lst.Count)];
                    item.card2.CardId = id;
                    item.card2.CardStar = 3;
                    lst.Remove(id);

                    id = lst[Random.Range(0, lst.Count)];
                    item.card3.CardId = id;
                    item.card3.CardStar = 3;
                }
            }
        }
    }

    /// <summary>
    /// Handles integral rank entries whose chars field packs the whole trio into one string, such
    /// as "101:3;102:3;134:3". The precondition is that chars is non-null and splits into at least
    /// three ';' parts; otherwise the Split call or the chs[1] and chs[2] lookups throw. The new
    /// trio is written back through _lst[i].chars.
    /// </summary>
    protected  void filterIntegralRankData(IList<IntegralRankData> _lst)
    {
        List<int> lst = new List<int>();

        for (int i = 0; i < _lst.Count; i++)
        {
            lst.Clear();
            lst.AddRange(cardIdLst4Rank);
            var item = _lst[i];
            // Splitting the example gives ["101:3", "102:3", "134:3"], and each part is then cut
            // at ':' to get the id to check. Parts after the third are not checked. A replacement
            // writes exactly three entries, so any further parts are dropped from chars.
            string[] chs = item.chars.Split(';');

            if (!Ex.Contains(DataManager.CardData, chs[0].Split(':')[0]) ||
                !Ex.Contains(DataManager.CardData, chs[1].Split(':')[0]) ||
                !Ex.Contains(DataManager.CardData, chs[2].Split(':')[0])
            )
            {
                // All three ids are drawn before the string is built. Removing id and id1 keeps
                // the trio distinct, and id2 needs no removal since the pool is refilled for the
                // next entry.
                int id = lst[Random.Range(0, lst.Count)];
                lst.Remove(id);
                int id1 = lst[Random.Range(0, lst.Count)];
                lst.Remove(id1);
                int id2 = lst[Random.Range(0, lst.Count)];
                // For draws 134, 101 and 105 this builds "134:3;101:3;105:3". id2 is joined by
                // string concatenation's implicit conversion, which gives the same text as
                // ToString.
                _lst[i].chars = id.ToString() + ":3;" + id1.ToString() + ":3;" + id2 + ":3";
            }
        }
    }

    /// <summary>
    /// Maps a message type to its reply class, parses str into it, and returns it as the base type.
    /// Branches are tested in order and the first match wins. A type with no branch falls through
    /// and returns null, and so does a str that parses to JSON null. Malformed JSON makes
    /// JsonConvert throw, so callers see either an exception or a possibly null result.
    /// </summary>
    public RecWebBase DeserializeObject(WEB_MSG_TYPE webMsgType, string str)
    {
        // Starting from null is what makes an unmatched message type come back as null rather than
        // as some default reply.
        RecWebBase rec = null;
        if (webMsgType == WEB_MSG_TYPE.REQ_GET_ACHIEVEMENT_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecGetAchievementData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_CHARACTER_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecGetCharacterData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_COIN_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecGetCoinData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_DAILY_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecGetDailyData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_GAME_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecGetGameData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_INTEGRAL_DATA)
        {
            // Integral data is parsed first and then its ranklist is passed to
            // filterIntegralRankData. The reply must therefore deserialize to an object with a
            // non-null ranklist, or the filter throws. res is the same object that rec already
            // refers to, so returning rec carries the filtered list.
            rec = JsonConvert.DeserializeObject<RecGetIntegralData>(str);

            RecGetIntegralData res = rec as RecGetIntegralData;
            filterIntegralRankData(res.ranklist);
            rec = res;
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_LEVEL_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecGetLevelData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_MRT_DATA)
        {
            // For MRT replies, ranklist is the Dictionary<int, List<MrtData>> that filterMrtData
            // walks. Each list in it gets the three-id MRT pool.
            rec = JsonConvert.DeserializeObject<RecGetMrtData>(str);

            RecGetMrtData res = rec as RecGetMrtData;
            filterMrtData(res.ranklist);
            rec = res;
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_SEVER_LIST)
        {
            rec = JsonConvert.DeserializeObject<RecGetSeverList>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_SYSTEM_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecGetSystemData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_USER_INTEGRAL_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecGetUserIntegralData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_USER_OTHER_INFO_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecGetUserOtherInfoData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_WEAPON_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecGetWeaponData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_INTEGRAL_ZHANBAO)
        {
            rec = JsonConvert.DeserializeObject<RecIntegralZhanBao>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_LOGIN_WEB)
        {
            rec = JsonConvert.DeserializeObject<RecLogin>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_RANK)
        {
            // Rank replies get filterRankInfo, which checks the "id:star" strings. As with the
            // other filtered branches, a null result or a null ranklist throws inside the filter.
            rec = JsonConvert.DeserializeObject<RecRank>(str);

            RecRank res = rec as RecRank;
            filterRankInfo(res.ranklist);
            rec = res;
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_RESET_INTEGRAL_SHOP)
        {
            rec = JsonConvert.DeserializeObject<RecResetIntegralShop>(str);
        }
		else if (webMsgType == WEB_MSG_TYPE.REQ_ROBOT)
		{
			// The robot reply is only parsed; no card check runs on it.
			rec = JsonConvert.DeserializeObject<RecRobot>(str);
		}
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_ACHIEVEMENT_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecSendAchievementData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_CHARACTER_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecSendCharacterData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SENDCOINDATA)
        {
            rec = JsonConvert.DeserializeObject<RecSendCoinData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_DAILY_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecSendDailyData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_GAME_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecSendGameData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_LEVEL_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecSendLevelData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_SYSTEM_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecSendSystemData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_USER_OTHER_INFO_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecSendUserOtherInfoData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_WEAPON_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecSendWeaponData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_START_PVP)
        {
		     // When ProxyRoom.Instance.PhotonLog is set, the raw reply text goes to
		     // PG.PGDebug.LogError before parsing. The text is therefore logged even when
		     // JsonConvert then throws on it.
		     if(ProxyRoom.Instance.PhotonLog)
             PG.PGDebug.LogError(str);
            rec = JsonConvert.DeserializeObject<RecStartPvp>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_PVP_AWARD)
        {
            rec = JsonConvert.DeserializeObject<RecPVPAward>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_PVP_INFO)
        {
            rec = JsonConvert.DeserializeObject<RecPVPInfo>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_INTEGRAL_RANK_AWARD)
        {
            rec = JsonConvert.DeserializeObject<RecIntegralRankAward>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_UPLOAD_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecUpLoadData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_INTEGRAL_DUANWEI_AWARD)
        {
            rec = JsonConvert.DeserializeObject<RecIntegralDuanWeiAward>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_BUY_INTEGRAL_ITEM)
        {
            rec = JsonConvert.DeserializeObject<RecBuyIntegralShopItem>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_PVP_CHANGE_MEMBER)
        {
            rec = JsonConvert.DeserializeObject<RecPvpChangeMember>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_JIFENSHAI_CHANGE_MEMBER)
        {
            rec = JsonConvert.DeserializeObject<RecJiFenShaiChangeMember>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_JIFENSHAI_GET_OPPONENT)
        {
            // Both JiFenShai opponent replies, get and refresh, route their Adversary list through
            // filter. Opponents with unusable cards are shown with a pool trio rather than their
            // sent ids.
            rec = JsonConvert.DeserializeObject<RecJiFenShaiGetOpponent>(str);

            RecJiFenShaiGetOpponent res = rec as RecJiFenShaiGetOpponent;
            filter(res.Adversary);
            rec = res;
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_JIFENSHAI_REFRESH_OPPONENT)
        {
            // Shares filter with the get-opponent branch above, so any change to the replacement
            // rules affects both replies.
            rec = JsonConvert.DeserializeObject<RecJiFenShaiRefreshOpponent>(str);

            RecJiFenShaiRefreshOpponent res = rec as RecJiFenShaiRefreshOpponent;
            filter(res.Adversary);
            rec = res;
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_JIFENSHAI_RESULT)
        {
            // The JiFenShai result reply is only parsed; its content is returned exactly as
            // JsonConvert builds it.
            rec = JsonConvert.DeserializeObject<RecJiFenShaiResult>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SINGLEGAME_CHANGEMEMBER)
        {
            rec = JsonConvert.DeserializeObject<RecSingleChangeMember>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_STEP)
        {
            rec = JsonConvert.DeserializeObject<RecEquipUpgradeStep>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_LEVEL)
        {
            rec = JsonConvert.DeserializeObject<RecEquipUpgradeLevel>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_STEP)
        {
            rec = JsonConvert.DeserializeObject<RecWugongUpgradeStep>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_LEVEL)
        {
            rec = JsonConvert.DeserializeObject<RecWuGongUpgradeLevel>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_PASS_LEVEL)
        {
            rec = JsonConvert.DeserializeObject<RecPassLevel>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ATTACK_DEFENCE_HEALTH)
        {
            rec = JsonConvert.DeserializeObject<RecAttackDefenceHealth>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_PASS_RESOURCE)
        {
            rec = JsonConvert.DeserializeObject<RecPassResource>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO)
        {
            rec = JsonConvert.DeserializeObject<RecResourceLevelInfo>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_REG_DEVICE)
        {
            rec = JsonConvert.DeserializeObject<RecRegDevice>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_REG_NAME)
        {
            rec = JsonConvert.DeserializeObject<RecRegName>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_RAND_NAME)
        {
            rec = JsonConvert.DeserializeObject<RecRandName>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CARD_UPGRADE_STAR)
        {
            rec = JsonConvert.DeserializeObject<RecCardUpgradeStar>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CHANGE_WUGONG)
        {
            rec = JsonConvert.DeserializeObject<RecChangeWuGong>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CHANGE_BATTLE_CARDS)
        {
            rec = JsonConvert.DeserializeObject<RecChangeBattleCards>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ATTACK_DEFENCE_HEALTH)
        {
            rec = JsonConvert.DeserializeObject<RecAttackDefenceHealth>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_USE_TILI)
        {
            rec = JsonConvert.DeserializeObject<RecUseTiLi>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ADD_TILI)
        {
            rec = JsonConvert.DeserializeObject<RecAddTiLi>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_PVP_ROBOT_BATTLE_RESULT)
        {
            rec = JsonConvert.DeserializeObject<RecPvpRobotBattleResult>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_BEAUTY_SHUANGXIU)
        {
            rec = JsonConvert.DeserializeObject<RecBeautyShuangxiu>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_BEAUTY_GIVE)
        {
            rec = JsonConvert.DeserializeObject<RecBeautyGive>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_HAPPINESS_AWARD)
        {
            rec = JsonConvert.DeserializeObject<RecBeautyReceiveHappinessAward>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_TILI)
        {
            rec = JsonConvert.DeserializeObject<RecBeautyReciiveTiLi>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_BEAUTY_ADDSHUANGXIUCNT)
        {
            rec = JsonConvert.DeserializeObject<RecBeautyAddShuangXiuCnt>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ADD_ITEMS)
        {
            rec = JsonConvert.DeserializeObject<RecAddItems>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_MAIL_LIST)
        {
            rec = JsonConvert.DeserializeObject<RecMailList>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_DEL_MAIL)
        {
            rec = JsonConvert.DeserializeObject<RecDelMail>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_PICK_MAIL_ATTACHMENT)
        {
            rec = JsonConvert.DeserializeObject<RecPickMailAttachment>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_EXCHANGE_ITEM)
        {
            rec = JsonConvert.DeserializeObject<RecExchangeItem>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_COMBAT_POWER_RANK_LIST)
        {
            rec = JsonConvert.DeserializeObject<RecCombatPowerRankList>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SHAKETREE_RANK_LIST)
        {
            rec = JsonConvert.DeserializeObject<RecShakeRankList>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_COMBAT_POWER_PRAISE)
        {
            rec = JsonConvert.DeserializeObject<RecCombatPowerParise>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SERVER_CONTROL)
        {
            rec = JsonConvert.DeserializeObject<RecServerControl>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ADD_CONSUMPTION)
        {
            rec = JsonConvert.DeserializeObject<RecAddConsumption>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_RECORD_DRQWED_GIFTS)
        {
            rec = JsonConvert.DeserializeObject<RecRecordDrawGifts>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_RESET_STAGE_NUM)
        {
            rec = JsonConvert.DeserializeObject<RecResetStageNum>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_RESET_NUM)
        {
            rec = JsonConvert.DeserializeObject<RecResetNum>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_RECORD_SOLD_GIFTBAGS)
        {
            rec = JsonConvert.DeserializeObject<RecRecordSoldGiftBags>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_BEAUTY_RESETSHUANGXIUCNT)
        {
            rec = JsonConvert.DeserializeObject<RecResetShuangXiuCnt>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_RESET_SOLD_GIFTBAGS)
        {
            rec = JsonConvert.DeserializeObject<RecResetSoldGiftBags>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_WEEK_DAILY_REWARD)
        {
            rec = JsonConvert.DeserializeObject<RecGetWeekDailyReward>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_WEEK_NOLOOP_DAILY_REWARD)
        {
            rec = JsonConvert.DeserializeObject<RecGetWeekNoLoopDailyReward>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_BUY_CHANNENGE_NUM)
        {
            rec = JsonConvert.DeserializeObject<RecBuyChallengeNum>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_RESET_DRAWED_GIFTS)
        {
            rec = JsonConvert.DeserializeObject<RecResetDrawedGifts>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_BECOME_VIP)
        {
            rec = JsonConvert.DeserializeObject<RecFinishTaskFlag>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_FINISH_DAILY_TASK_BOX_FLAG)
        {
            rec = JsonConvert.DeserializeObject<RecFinishDailyTaskBoxFlag>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_UPLAOD_USERSAVE)
        {
            rec = JsonConvert.DeserializeObject<RecUploadUserSave>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_LOAD_USERSAVE)
        {
            rec = JsonConvert.DeserializeObject<RecLoadUserSave>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_PICK_CDKEY)
        {
            rec = JsonConvert.DeserializeObject<RecPickCDKey>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SAVE_LIST)
        {
            rec = JsonConvert.DeserializeObject<RecSaveList>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_UPLOAD_USERSAVE_BY_ID)
        {
            rec = JsonConvert.DeserializeObject<RecUploadUserSaveById>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SAVE_USER_TAGS)
        {
            rec = JsonConvert.DeserializeObject<RecSaveUserTags>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_USER_LOGIN)
        {
            rec = JsonConvert.DeserializeObject<RecUserLogin>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_USER_CHANGE_PWD)
        {
            rec = JsonConvert.DeserializeObject<RecChangePwd>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_INVITE_AWARD)
        {
            rec = JsonConvert.DeserializeObject<RecGetInviteAward>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_MARK_AS_SKILLED_PLAYER)
        {
            rec = JsonConvert.DeserializeObject<RecMarKAsOldPlayer>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_EQUIP_CHANGE_FASHION)
        {
            rec = JsonConvert.DeserializeObject<RecEquipChangeFashion>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_EQUIP_FASHION)
        {
            rec = JsonConvert.DeserializeObject<RecEquipWeapon>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_EQUIP_GAIN_FASHION)
        {
            rec = JsonConvert.DeserializeObject<RecEquipGainWeapon>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_REG_SERVER)
        {
            rec = JsonConvert.DeserializeObject<RecGetRegSeverList>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_MAX_PAY_USER)
        {
            rec = JsonConvert.DeserializeObject<RecMaxPayUser>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_DEFAULT_MAIL)
        {
            rec = JsonConvert.DeserializeObject<RecDefaultMailL>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ADD_MAIL)
        {
            rec = JsonConvert.DeserializeObject<RecAddMail>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_HUNSHI_XIANGQIAN)
        {
            rec = JsonConvert.DeserializeObject<RecHunShiXiangQian>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_HUNSHI)
        {
            rec = JsonConvert.DeserializeObject<RecGetHunShi>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_HUNSHI_UN_PICK)
        {
            rec = JsonConvert.DeserializeObject<RecUnPickHunShi>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_HUNSHI_HECHENG)
        {
            rec = JsonConvert.DeserializeObject<RecHunShiHeCheng>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_BATTLE_MEMBER)
        {
            // The cave-rush replies from here on each map to their own Rec type and only parse.
            // Card ids in them reach callers as sent, without the Ex.Contains check.
            rec = JsonConvert.DeserializeObject<RecCaveRushChangeBattleMember>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_CONFIRM_BATTLE_MEMBER)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushConfirmBattleMember>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_ON_BATTLE_MEMBER)
        {
            rec = JsonConvert.DeserializeObject<RecCavcRushChangeOnBattleXiaKe>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_RESET)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushReset>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_EXPLORE_DOOR)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushExploreDoor>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_GO_TO_NEXT_LAYER)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushGotoNextLayer>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_HP)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushChangeHP>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_OPEN_BOX)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushOpenBox>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_EXCHANGE_ACTIVITY_EXCHANGE)
        {
            rec = JsonConvert.DeserializeObject<RecExchangeActivity>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_FUND_ACTIVITY_BUY_FUND)
        {
            rec = JsonConvert.DeserializeObject<RecBuyFund>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_FRIEND_INFO)
        {
            rec = JsonConvert.DeserializeObject<RecFriendInfo>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_FUND_ACTIVITY_GET_FUND_REWARD)
        {
            rec = JsonConvert.DeserializeObject<RecGetFundReward>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_FUND_ACTIVITY_UPDATE_SAVE_INFO)
        {
            rec = JsonConvert.DeserializeObject<RecUpdateFundSaveInfo>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_EXCHANGE_ACTIVITY_UPDATE_SAVE_INFO)
        {
            rec = JsonConvert.DeserializeObject<RecUpdateExchangeSaveInfo>(str);
        }
        else if(webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_SELECT_LEVEL)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushSelectLevel>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_MULTI_DAY_LOGIN_UPDATE_SAVE_INFO)
        {
            rec = JsonConvert.DeserializeObject<RecMultiDayLoginUpdateInfo>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_MULTI_DAY_LOGIN_GET_REWARD)
        {
            rec = JsonConvert.DeserializeObject<RecMultiDayLoginGetReward>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ADDELITE_DAILY_COUNT)
        {
            rec = JsonConvert.DeserializeObject<RecAddEliteDailyCount>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_GET_PACKAGE_REWARDS)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushGetPackageRewards>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_MOP_BATTLE)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushMopBattle>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_USE_MOP_COIN)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushUseMopCoin>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_SAVE_BATTLE_INFO)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushSaveLevelBattleInfo>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_ADD_RESET_COUNT)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushAddResetCount>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_ADD_REWARDS)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushAddRewards>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_FLOOR_REWARD)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushFloorReward>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_RESET_CHONGZHI_DATA)
        {
            rec = JsonConvert.DeserializeObject<RecResetChongZhiData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_UPDATE_BATTLE_LIST)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushUpdateBattleList>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_CONVERT_TO_HP_PERCENT)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushConvertToHPPercent>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_UNLOCK_BAOYI_CARD)
        {
            rec = JsonConvert.DeserializeObject<RecUnlockBaoYiCard>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GAIN_HUODONG_XIAOHAO_GIFT)
        {
            rec = JsonConvert.DeserializeObject<RecGainHuoDongXiaoHaoGift>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CONTINUE_CHARGE_ACHIEVE_TASK)
        {
            rec = JsonConvert.DeserializeObject<RecContinueChargeActivity>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CONTINUE_CHARGE_RESET)
        {
            rec = JsonConvert.DeserializeObject<RecContinueChargeReset>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_UNLOCK_LOVER)
        {
            rec = JsonConvert.DeserializeObject<RecUnlockLover>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CAVE_RUSH_GET_MESSBATTLE_REWARD)
        {
            rec = JsonConvert.DeserializeObject<RecCaveRushGetMessExtraReward>(str);
        }
		else if (webMsgType == WEB_MSG_TYPE.REQ_BUY_VIP_GIFT_BAG)
		{
			rec = JsonConvert.DeserializeObject<RecBuyVipGiftBag>(str);
		}
		else if (webMsgType == WEB_MSG_TYPE.REQ_CARD_STEP)
		{
			rec = JsonConvert.DeserializeObject<RecCardStep>(str);
		}
        else if (webMsgType == WEB_MSG_TYPE.REQ_UPDATE_VIP_RESET_COUNT)
        {
            rec = JsonConvert.DeserializeObject<RecUpdateVipResetCount>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_LOTTERY_UPDATE_INTEGRAL)
        {
            rec = JsonConvert.DeserializeObject<RecUpdateLotteryIntegral>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_LOTTERY_UPDATE_INTEGRAL_LOCAL)
        {
            rec = JsonConvert.DeserializeObject<RecUpdateLotteryIntegral_Local>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_LOTTERY_GET_INTEGRAL_RANK_LIST)
        {
            // This lottery integral rank list is parsed only; it does not pass through
            // filterIntegralRankData, which the REQ_GET_INTEGRAL_DATA branch uses.
            rec = JsonConvert.DeserializeObject<RecGetLotteryRankInfo>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_LOTTERY_GET_INTEGRAL_REWARD)
        {
            rec = JsonConvert.DeserializeObject<RecGetIntegralReward>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_LOTTERY_UPDATE_SAVE_INFO)
        {
            rec = JsonConvert.DeserializeObject<RecUpdateLotterySaveInfo>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_PASS_ROYAL_DUEL_ONE_LAYER)
        {
            rec = JsonConvert.DeserializeObject<RecPassRoyalDuelOneLayer>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SAVE_ROYAL_DUEL_ENEMY_INFO)
        {
            rec = JsonConvert.DeserializeObject<RecSaveRoyalDuelEnemyInfo>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ROYAL_DUEL_USE_STAR)
        {
            rec = JsonConvert.DeserializeObject<RecRoyalDuelUseStar>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ROYAL_DUEL_ADD_BUFF)
        {
            rec = JsonConvert.DeserializeObject<RecRoyalDuelAddBuff>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ROYAL_DUEL_CHANGE_MEMBER)
        {
            rec = JsonConvert.DeserializeObject<RecRoyalDuelChangeMember>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ROYAL_DUEL_RANK)
        {
            rec = JsonConvert.DeserializeObject<RecRoyalDuelRank>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ROYAL_DUEL_USER_INFO)
        {
            rec = JsonConvert.DeserializeObject<RecSubmitRoyalDuelUserInfo>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ROYAL_DUEL_LOSE_LEVEL)
        {
            rec = JsonConvert.DeserializeObject<RecRoyalDuelBattleLose>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ROYAL_DUEL_MOP_BATTLE)
        {
            rec = JsonConvert.DeserializeObject<RecRoyalDuelMopBattle>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_CHECK_ACCOUNTBIND)
        {
            rec = JsonConvert.DeserializeObject<RecCheckAccountBind>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GETXIAYUAN_AWARD)
        {
            rec = JsonConvert.DeserializeObject<RecGetXiaYuan>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_SHAKEDATA)
        {
            rec = JsonConvert.DeserializeObject<RecShakeExpend>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_FINISH_SHAKE_TREE_BOX_FLAG)
        {
            rec = JsonConvert.DeserializeObject<RecFinishShakeTreeBoxFlag>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_FINISH_SHAKE_TREE_LEVELBOX_FLAG)
        {
            rec = JsonConvert.DeserializeObject<RecFinishShakeTreeLevelBoxFlag>(str);
        }
        else if(webMsgType == WEB_MSG_TYPE.REQ_SEND_SHAKEDATA_FREE)
        {
            rec = JsonConvert.DeserializeObject<RecShakeFree>(str);
        }
        else if(webMsgType == WEB_MSG_TYPE.REQ_OPEN_SHAKETREE)
        {
            rec = JsonConvert.DeserializeObject<RecOpenShakeTree>(str);
        }
        else if(webMsgType == WEB_MSG_TYPE.REQ_USE_ZHAOCAITIE)
        {
            rec = JsonConvert.DeserializeObject<RecShakeUseZhaoCaiTie>(str);
        }
        else if(webMsgType == WEB_MSG_TYPE.REQ_LOTTERY_USELOTTERY)
        {
            rec = JsonConvert.DeserializeObject<RecUseLottery>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_LOTTERY_OPEN_HUD)
        {
            rec = JsonConvert.DeserializeObject<RecOpenLottery>(str);
        }
        else if(webMsgType == WEB_MSG_TYPE.REQ_LOTTERY_OPEN_WEAPON_HUD)
        {
            rec = JsonConvert.DeserializeObject<RecOpenWeapoLottery>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_LOTTERY_GET_RANKLIST)
        {
            rec = JsonConvert.DeserializeObject<RecLotteryRankList>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_LOTTERY_USELOTTERY_LOCAL)
        {
            rec = JsonConvert.DeserializeObject<RecUseLotteryLocal>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_UPDATE_FESTIVAL_DROP_INTEGRAL)
        {
            rec = JsonConvert.DeserializeObject<RecUpdateFesDropIntegral>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_FESTIVAL_DROP_RANK_LIST)
        {
            rec = JsonConvert.DeserializeObject<RecFesDropRankList>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_WORLDBOSS_RANK_BOSSBLOOD_KILLER)
        {
            // The world-boss replies are the last branches in the chain. A type added to
            // WEB_MSG_TYPE needs its own branch, or this method returns null for it.
            rec = JsonConvert.DeserializeObject<RecWorldBossRankBossBloodKiller>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_WORLDBOSS_LASTESTONEMINDAMAGELST)
        {
            rec = JsonConvert.DeserializeObject<RecWorldBossLastestOneMinDamageLst>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_WORLDBOSS_UPLOADPLAYERDAMAGE)
        {
            rec = JsonConvert.DeserializeObject<RecWorldBossUploadPlayerDamage>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_WORLDBOSS_ACTIVITYINFO)
        {
            rec = JsonConvert.DeserializeObject<RecworldBossActivityInfo>(str);
        }
        // rec is either the parsed reply, filtered where its branch requires it, or null when no
        // branch matched or the JSON was the literal null.
        return rec;
    }
}
