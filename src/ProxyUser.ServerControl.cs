/*
 * Handles the user proxy's server traffic: mail, the registration server list, top payers,
 * real-money purchases, item exchange, the server-control configuration and lucky-draw records.
 * Most reply handlers return early when a reply's Result is nonzero, then update state on the
 * singleton Instance and broadcast a HUD message for the UI. A real-money purchase flows from
 * BuyByRmbSuccess into ReqExchangeItem, which scales the item dictionaries, stores them in
 * _deductItem and _gainItem, and sends the request; OnExchangeItem later reads those fields and
 * clears them, so they hold only the latest call's data. Both outcomes of a server-control request
 * flush the purchases held in cachedPayItemList. OnServerControl then spreads the reply across the
 * activity managers and decides when VERSION_CHECK is sent.
 */
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using PG;

#pragma warning disable 0618

public partial class ProxyUser : ProxyBase
{
    /// <summary>
    /// Handles the default-mail reply. It logs its entry at error level, ignores null, failed or
    /// empty replies, and otherwise broadcasts the reply's mail list under REFRESH_MAIL. The
    /// RecMailList only carries the list reference, so listeners receive the same list object the
    /// reply holds.
    /// </summary>
    public void OnReqDefaultMail(RecWebBase msg)
    {
        PGDebug.LogError("OnReqDefaultMail");
        if (msg == null) 
        {
            return;
        }
        if (msg.Result != 0) 
        {
            return;
        }
        RecDefaultMailL recDefaultMail = msg as RecDefaultMailL;
        if (recDefaultMail.Mail == null || recDefaultMail.Mail.Count == 0)
        {
            return;
        }

        RecMailList rl = new RecMailList();
        rl.Mail = recDefaultMail.Mail;
        Broadcast.BroadcastMsg.Instance.Broadcast<List<MailBean>>(MSG_HUD.REFRESH_MAIL.ToString(), rl.Mail);

    }
    /// <summary>
    /// Runs the one-shot add-mail callback and then clears it, so a second reply does not fire it
    /// again.
    /// </summary>
    private void _OnReqAddMail(RecWebBase msg) 
    {
        if (m_AddMailCallback != null)
        {
            m_AddMailCallback();
            m_AddMailCallback = null;
        }
    }
    /// <summary>
    /// The oldUser flag is kept in _getServerLstOldUser because OnGetRegServer, which runs when the
    /// reply arrives, needs it to decide whether to pick and persist a server name.
    /// </summary>
    public void ReqGetRegServerList(bool oldUser = false, Callback reqSuccess = null, Action<int> reqFailed = null)
    {
        _getServerLstOldUser = oldUser;
        ReqGetRegServerList req = new ReqGetRegServerList();
        req.ReqSuccessCallback = reqSuccess;
        req.ReqFailedCallback = reqFailed;
        req.HttpRequest();
    }
    public void OnGetRegServer(RecWebBase msg)
    {
        // A reply with a nonzero Result is ignored and leaves RecServerList and RecServerIdDict as
        // they were.
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecServerList = msg as RecGetRegSeverList;
        // The id map is rebuilt from scratch on each reply so ids from an earlier list do not
        // linger. Dictionary.Add throws if one list holds the same server id twice.
        RecServerIdDict.Clear();
        if (_getServerLstOldUser)
        {
            // For an old user, the last entry of the list as received becomes the server name and
            // is persisted under SName.
            Instance.ServerName = RecServerList.serverlist[RecServerList.serverlist.Count - 1].name;
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.SName.ToString(), Instance.ServerName);
        }
        // Numbers servers from the end of the list: for [A, B, C], C maps to 1, B to 2 and A to 3.
        // This uses the received order, before the status-1 entry is moved below.
        int n = 0;
        for(int i = (RecServerList.serverlist.Count - 1); i >= 0; --i)
        {
            n++;
            RecServerIdDict.Add(RecServerList.serverlist[i].id, n);
        }
        // With unbound channels, the first server whose status is 1 moves to the front and the
        // rest keep their order. For example, [A(0), B(1), C(1)] becomes [B, A, C].
        if (!ConfigManager.Instance.IsBindingChannels)
        {
            RegServerInfo serverInfo = null;
            for(int i = 0; i < RecServerList.serverlist.Count; i++)
            {
                if(RecServerList.serverlist[i].status == 1)
                {
                    serverInfo = RecServerList.serverlist[i];
                    break;
                }
            }
            if(serverInfo != null)
            {
                RecServerList.serverlist.Remove(serverInfo);
                RecServerList.serverlist.Insert(0, serverInfo);
            }
        }
        // The broadcast has no payload; listeners read RecServerList directly.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_SERVER_LIST_SUCCESS.ToString());
    }
    /// <summary>
    /// Turns the reply's key-to-name dictionary into two parallel lists, _maxPayUserMingCiList for
    /// keys and MaxPayUserList for names, and sorts both by key in ascending order.
    /// </summary>
    public void OnMaxPayUser(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecMaxPayUser recMaxPayUser = msg as RecMaxPayUser;
        if (recMaxPayUser.MaxPayUser == null)
        {
            return;
        }
        // Fresh lists replace those from any earlier reply.
        MaxPayUserList = new List<string>();
        _maxPayUserMingCiList = new List<int>();
        foreach (KeyValuePair<int, string> kvp in recMaxPayUser.MaxPayUser)
        {
            _maxPayUserMingCiList.Add(kvp.Key);
            MaxPayUserList.Add(kvp.Value);
        }

        string tMaxPayUserTemp = string.Empty;
        int tMaxPayUserMingCi = 0;
        // For each i, any later j with a smaller key is swapped into i, and the names at the same
        // indexes are swapped too, so index k stays paired across both lists. Keys [3,1,2]: at
        // i=0, j=1 swaps to [1,3,2]; at i=1, j=2 swaps to [1,2,3].
        for(int i = 0; i < _maxPayUserMingCiList.Count; i++)
        {
            for (int j = i; j < _maxPayUserMingCiList.Count; j++) 
            {
                if (_maxPayUserMingCiList [i] > _maxPayUserMingCiList [j]) 
                {
                    tMaxPayUserMingCi = _maxPayUserMingCiList [i];
                    _maxPayUserMingCiList [i] = _maxPayUserMingCiList [j];
                    _maxPayUserMingCiList [j] = tMaxPayUserMingCi;

                    tMaxPayUserTemp = MaxPayUserList [i];
                    MaxPayUserList [i] = MaxPayUserList [j];
                    MaxPayUserList [j] = tMaxPayUserTemp;
                }
            }
        }
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ON_MAX_PAY_USER.ToString());
    }
    
    /// <summary>
    /// Returns the first WuGongData entry, in DataManager order, whose id is in the user's
    /// EquipedWuGong collection and whose SkillId matches. It returns null when there is no login
    /// data or no match.
    /// </summary>
    public WuGongData GetEquipedWuGongDataBySkillId(int skillId)
    {
        if(Instance.RecLogin == null)
        {
            return null;
        }
        for (int w = 0; w < DataManager.WuGongData.Count; w++) 
        {
            if (Instance.RecLogin.UserInfo.EquipedWuGong.Contains(DataManager.WuGongData [w].Id)) 
            {
                if (DataManager.WuGongData [w].SkillId == skillId)
                {
                    return DataManager.WuGongData [w];
                }
            }
        }
        return null;
    }
    
    public bool IsReqName()
    {
        // The stored text defaults to "FALSE". bool.Parse ignores case but throws FormatException
        // for any text other than true or false.
        return bool.Parse(PlayerPrefsUtil.GetString(PlayerPrefsEnum.IsReqName.ToString(), "FALSE"));
    }

    /// <summary>
    /// Returns FirstBuyRewards while the bag's id is not yet in the bought set, and
    /// NormalBuyRewards afterwards. A null bag gives an empty string. BuyByRmbSuccess calls this
    /// before SetHasBuyGiftBagId, so the first purchase of a bag still gets the first-buy rewards.
    /// </summary>
    public string GetExtraGiftBagReward(GiftBagData giftBagData)
    {
        if(giftBagData == null)
        {
            return string.Empty;
        }
        
        bool firstBuy = !Instance.GetHasBuyGiftBagIds().Contains(giftBagData.Id);
        return firstBuy ? giftBagData.FirstBuyRewards : giftBagData.NormalBuyRewards;
    }

    /// <summary>
    /// Runs after a real-money payment succeeds. It reports or caches the consumption, builds the
    /// gain dictionary from the matching gift bag's rewards plus VIP exp plus first-buy or normal
    /// extra rewards, and sends it through ReqExchangeItem with nothing deducted. It then clears
    /// the one-shot RMB settings, broadcasts, marks the bag as bought, saves charge-activity info
    /// and uploads the save.
    /// </summary>
    public void BuyByRmbSuccess(PayStateInfo payStateInfo)
    {
        if(payStateInfo == null)
        {
            UnityEngine.Debug.LogError("payStateInfo is null");
            return;
        }
        var payItem = payStateInfo.PayItem;
        if(payItem == null)
        {
            PGDebug.LogError("payItem  == null");
            return;
        }
        
        // AttachRewardPop starts true here. The reward loop below turns it off when a reward is a
        // character fragment for a card the user does not yet own with a positive value.
        GameRunningData.Instance.AttachRewardPop = true;
        // Progress items either report consumption at once (debug mode, the one-shot direct flag,
        // or a replenish payment) or have a clone cached. HandleCachedPayItem sends the cached
        // clones after the next server-control reply.
        if (payStateInfo.PayItem.IsProgress) 
        {
            if (
                PGIAPManager.sharedInstance.debugMode
                || addConsumptionDirectly
                || payStateInfo.IsReplenish
                ) 
            {
                ReqAddConsumption(payItem);
            } 
            else 
            {
                cachedPayItemList.Add (payItem.Clone ());
            }
        }
        // The direct-consumption flag lasts for one purchase and is reset whichever path was
        // taken.
        addConsumptionDirectly = false;
        
        Dictionary<int, int> deductItems = new Dictionary<int, int>();
        Dictionary<int, int> gainItems = new Dictionary<int, int>();
        GiftBagData giftBag = null;
        List<Vector2> rewardItems = null;

        if(rewardItems == null)
        {
            // Takes the first gift bag whose BuyId matches the paid item. Its Reward string is
            // split on '|' and ';' into vectors, with x as item id and y as count.
            for(int i = 0; i < DataManager.GiftBagData.Count; i++)
            {
                if(DataManager.GiftBagData[i].BuyId == payItem.Id)
                {
                    giftBag = DataManager.GiftBagData[i];
                    rewardItems = Common.GetRewardItemsByStr(DataManager.GiftBagData[i].Reward, '|', ';');
                    break;
                }
            }
        }
    
        if(rewardItems != null)
        {
            for(int i = 0; i < rewardItems.Count; i++)
            {
                // Each item id may appear only once in a bag's reward string, because
                // Dictionary.Add throws on a repeat.
                gainItems.Add((int)rewardItems[i].x, (int)rewardItems[i].y);

                // The card lookup uses the fragment's own item id as the key. Only an existing
                // card with a value above zero skips the switch-off below.
                if(Common.GetItemType((int)rewardItems[i].x) == ItemType.CharacterFlagment)
                {
                    if (Instance.RecLogin.UserInfo.Cards.ContainsKey((int)rewardItems[i].x))
                    {
                        if((int)Instance.RecLogin.UserInfo.Cards[(int)rewardItems[i].x] > 0)
                        {
                            continue;
                        }
                    }

                    GameRunningData.Instance.AttachRewardPop = false;
                }
            }
        }
        if(giftBag == null)
        {
            for(int i = 0; i < DataManager.GiftBagData.Count; i++)
            {
                if(DataManager.GiftBagData[i].BuyId == payItem.Id)
                {
                    giftBag = DataManager.GiftBagData[i];
                    break;
                }
            }
        }

        // VIP exp joins gainItems, added to any VipExp already in the rewards. ReqExchangeItem
        // later exempts VipExp from doubling.
        if(payItem.AddVipExp > 0)
        {
            if(!gainItems.ContainsKey((int)ItemId.VipExp))
            {
                gainItems.Add((int)ItemId.VipExp, payItem.AddVipExp);
            }
            else
            {
                gainItems[(int)ItemId.VipExp] += payItem.AddVipExp;
            }
        }
        
        // The extra rewards are parsed with the same separators and merged with gainItems. The
        // merged totalGainItems is what is granted and shown in the award panel.
        string extraRewardStr = GetExtraGiftBagReward(giftBag);
        List<NewItemStruct> extraRewardLst = SplitUtils.Instance.ParseToNewItemStructLst(extraRewardStr, '|', ';');
        Dictionary<int, int> extraGainItems = Common.ConvertItemCollectionToDic(extraRewardLst);
        Dictionary<int, int> totalGainItems = Common.CombineItemsDic(gainItems, extraGainItems);
        
        
        Instance.ExChangeItemTip = "通过人民币方式购买";
        // RmbSuccessCallback is handed to the request before the field is cleared on the next
        // line, so the request keeps its own reference to the callback.
        ReqExchangeItem(SourceGetChineseType.RMB, SourceGetChineseType.RMB, SourceUseChineseType.NONE, SourceUseChineseType.NONE, deductItems, totalGainItems, RmbDiscount, false, RmbSuccessCallback);
        // Resetting the callback and discount here, and in BuyByRmbFailed, makes them one-purchase
        // settings that callers must set again before each purchase.
        RmbSuccessCallback = null;
        RmbDiscount = 1f;
        
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.BUY_BY_RMB_SUCCESS.ToString());
        Broadcast.BroadcastMsg.Instance.Broadcast<BuyData>(MSG_HUD.BROADCAST_BUY_GIFT_BAG_RMB.ToString(),payItem);
        
        if(giftBag != null)
        {
            Instance.SetHasBuyGiftBagId(giftBag.Id);
        }

        // Each charge-activity manager records the paid item before ReqUploadUserSave uploads the
        // save.
        Singleton<FirstChargeManager>.Instance.SaveFirstChargeBuyInfo(payItem);
        Singleton<HuoDongSingleChargeManager>.Instance.SaveSingleChargeInfo(payItem);
        Singleton<HuoDongBigLiBaoManager>.Instance.SaveBiLiBaoInfo(payItem);
        ReqUploadUserSave();

        // The award panel opens only while PopAwardPanel is set; an open panel is reused, and an
        // empty reward list shows nothing. The flag is set back to true afterwards, so clearing it
        // suppresses the panel for one purchase only.
        if(PGIAPManager.sharedInstance.PopAwardPanel)
        {
            List<NewItemStruct> rewardLst = Common.ConvertDicToItemList(totalGainItems);
            var curHUD = HudManager.Instance.GetHud(HudType.HudAwardsPanel) as HudAwardsPanel;
            if(curHUD == null)
            {
                curHUD = HudManager.Instance.OpenHud(HudType.HudAwardsPanel) as HudAwardsPanel;
            }
            if(curHUD != null)
            {
                if(rewardLst.Count > 0)
                {
                    curHUD.OpenMultiplyAwardsPanel(rewardLst);
                }
            }
            PGIAPManager.sharedInstance.PopAwardPanel = true;
        }
    }
    
    /// <summary>
    /// Shows a failure tip, restores AttachRewardPop, and resets the same one-shot callback and
    /// discount that the success path resets.
    /// </summary>
    public void BuyByRmbFailed(PayStateInfo payStateInfo)
    {
        if(payStateInfo == null)
        {
            UnityEngine.Debug.LogError("payStateInfo is null");
            return;
        }
        var payItem = payStateInfo.PayItem;
        GameRunningData.Instance.AttachRewardPop = true;
        HudTips.Instance.PlayTip("购买失败,请重新购买",1);
        RmbSuccessCallback = null;
        RmbDiscount = 1f;
    }

    /// <summary>
    /// Sends an exchange that gains some items and deducts others. Null dictionaries become empty
    /// ones. Deductions are scaled when 0 &lt;= discount &lt; 1, and gains are doubled when
    /// doubleRate is set, except VipExp. The final dictionaries go to the request and to
    /// _deductItem and _gainItem for OnExchangeItem. The success callback is wrapped so gold and
    /// silver flows are reported after it runs.
    /// </summary>
    public void ReqExchangeItem
    (
        SourceGetChineseType _goldGetType, SourceGetChineseType _silverGetType, SourceUseChineseType _goldUseType, SourceUseChineseType _silverUseType, 
        Dictionary<int, int> deductItem, Dictionary<int, int> gainItem
        , float discount = 1f
        , bool doubleRate = false
        , Callback successCallback = null
        , Action<int> failedCallback = null
        , bool attachPop = true
        , bool getFullHeroPop = true
        , bool isWeaponHeCheng = false
        , Dictionary<int, List<LimitedGoods>> LimitsGainItems = null
        , Dictionary<int, List<LimitedGoods>> LimitsDeductItems = null
        )
    {
        // These GameRunningData flags are shared, so the latest call sets them for whichever reply
        // comes next. OnExchangeItem sets AttachRewardPop back to true.
        GameRunningData.Instance.AttachRewardPop = attachPop;
        GameRunningData.Instance.GetFullHeroPop = getFullHeroPop;
        GameRunningData.Instance.WeaponHecheng = isWeaponHeCheng;
        var req = new ReqExchangeItem();
        req.DeductItem = deductItem;
        req.GainItem = gainItem;
        req.GainLimitsItem = LimitsGainItems;
        req.LimitsDeductItem = LimitsDeductItems;
        if(req.DeductItem == null)
        {
            req.DeductItem = new Dictionary<int, int>();
        }
        if(req.GainItem == null)
        {
            req.GainItem = new Dictionary<int, int>();
        }
        
        Dictionary<int, int> discountDeductItem = new Dictionary<int, int>();

        // Example: deducting 150 gold at discount 0.8 gives (int)120.0 = 120, and 7 at 0.5 gives
        // 3, because the cast truncates. A discount of 1 or more, or below 0, leaves deductions
        // unscaled.
        if(discount < 1 && discount >= 0)
        {
            foreach (var kp in req.DeductItem)
            {
                discountDeductItem.Add(kp.Key, (int)(kp.Value * discount));
            }
            if (req.LimitsDeductItem != null)
            {
                foreach (var kp in req.LimitsDeductItem)
                {
                    int count = kp.Value.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // LimitedGoods entries are scaled in place, so the caller's
                        // LimitsDeductItems objects change too.
                        kp.Value[i].Num = (int)(kp.Value[i].Num * discount);
                    }
                }
            }
        }
        else
        {
            // Here the deduction dictionary is the same object as req.DeductItem, which is the
            // caller's own dictionary when one was passed.
            discountDeductItem = req.DeductItem;
        }
        
        Dictionary<int, int> doubleRateGainItem = new Dictionary<int, int>();
        // Example: {Gold:100, VipExp:50} becomes {Gold:200, VipExp:50}. Limited gain entries are
        // doubled in place on the caller's objects.
        if(doubleRate)
        {
            foreach (var kp in req.GainItem)
            {
                if(kp.Key == (int)ItemId.VipExp)
                {
                    doubleRateGainItem.Add(kp.Key, kp.Value);
                }
                else
                {
                    doubleRateGainItem.Add(kp.Key, kp.Value * 2);
                }
            }
            if (req.GainLimitsItem != null)
            {
                foreach (var kp in req.GainLimitsItem)
                {
                    int count = kp.Value.Count;
                    for (int i = 0; i < count; i++)
                    {
                        kp.Value[i].Num *= 2;
                    }
                }
            }
        }
        else
        {
            // Without doubling, gains are still copied into a new dictionary, so the caller's gain
            // dictionary is never the stored one.
            foreach(var kp in req.GainItem)
            {
                doubleRateGainItem.Add(kp.Key,kp.Value);
            }
		}
		
        req.DeductItem = discountDeductItem;
        req.GainItem = doubleRateGainItem;

        // Stored for OnExchangeItem's purchase statistics. A later call overwrites them before an
        // earlier reply is handled.
        _deductItem = discountDeductItem;
        _gainItem = doubleRateGainItem;
        if(successCallback != null)
        {
            req.ReqSuccessCallback = successCallback;
        }

        if(failedCallback != null)
        {
            req.ReqFailedCallback = failedCallback;
        }
        // Gold and silver amounts are captured in locals now, so the statistics closure reports
        // the amounts sent even if the stored dictionaries are cleared first.
        bool tGainGold = doubleRateGainItem.ContainsKey((int)ItemId.Gold);
        int tGainGoldCount = tGainGold ? doubleRateGainItem[(int)ItemId.Gold] : 0;
        bool tGainSilver = doubleRateGainItem.ContainsKey((int)ItemId.Silver);
        int tGainSilverCount = tGainSilver ? doubleRateGainItem[(int)ItemId.Silver] : 0;
        bool tUseGold = discountDeductItem.ContainsKey((int)ItemId.Gold);
        int tUseGoldCount = tUseGold ? discountDeductItem[(int)ItemId.Gold] : 0;
        bool tUseSilver = discountDeductItem.ContainsKey((int)ItemId.Silver);
        int tUseSilverCount = tUseSilver ? discountDeductItem[(int)ItemId.Silver] : 0;
        Callback tCollectCallback = () =>
        {
            if (tGainGold)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, _goldGetType.ToString(), tGainGoldCount);
            }
            if (tGainSilver)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, _silverGetType.ToString(), tGainSilverCount);
            }
            if (tUseGold)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, _goldUseType.ToString(), tUseGoldCount);
            }
            if (tUseSilver)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Use, _silverUseType.ToString(), tUseSilverCount);
            }
        };
        // The caller's success callback runs first, then the statistics report. Without a caller
        // callback, only the report runs.
        if(req.ReqSuccessCallback != null)
        {
            var cb = req.ReqSuccessCallback;
            req.ReqSuccessCallback = () =>
            {
                cb();
                tCollectCallback();
            };
        }
        else
        {
            req.ReqSuccessCallback = tCollectCallback;
        }
        
        req.HttpRequest();
    }

    /// <summary>
    /// Restores AttachRewardPop and ignores failed replies. After broadcasting success, it reports
    /// a purchase statistic for each gold deduction, then clears the stored dictionaries.
    /// </summary>
    public void OnExchangeItem(RecWebBase msg)
    {
        GameRunningData.Instance.AttachRewardPop = true;
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString());
        if(_deductItem != null)
        {
            foreach (var kp in _deductItem)
            {
                //进出统计只统计金币
                if (kp.Key == (int)ItemId.Gold)
                {
                    string tOutputIpt = string.Empty;
                    if(_gainItem != null)
                    {
                        // With one gained item, the statistic uses that item's name in the label
                        // and its count as the quantity, for example 5. With several items, all
                        // names and counts are joined into one label and the quantity is 1. The
                        // gold deducted is passed as the price in both cases.
                        if (_gainItem.Count == 1) 
                        {
                            tOutputIpt = "获得:" + DataManager.GetItemInfo (KGFUtility.ToDynList<int> (_gainItem.Keys) [0]).Name + " :";
                            CollectInfoManager.OnPurchase (tOutputIpt, KGFUtility.ToDynList<int> (_gainItem.Values) [0], kp.Value);
                        } 
                        else 
                        {
                            foreach (var kpGain in _gainItem) 
                            {
                                tOutputIpt = tOutputIpt + "获得:" + DataManager.GetItemInfo (kpGain.Key).Name + " :" + kpGain.Value.ToString () + ";";
                            }
                            CollectInfoManager.OnPurchase (tOutputIpt, 1, kp.Value);
                        }
                    }
                }
            }
        }
        // When no discount applied, _deductItem is the caller's own deduct dictionary, so clearing
        // it also empties the caller's dictionary.
        _deductItem.Clear();
        _gainItem.Clear();
    }
    
    /// <summary>
    /// Becomes true once OnServerControl has handled a successful reply.
    /// </summary>
    public bool HasReqServerControl
    {
        get
        {
            return _hasReqServerControl;
        }
    }
    /// <summary>
    /// IsOldVersionUser is 1 when no CurCorrectVersion is stored and 0 otherwise. Both callbacks
    /// flush the cached pay items.
    /// </summary>
    public void ReqServerControl(bool force = false)
    {
        ReqServerControl req = new ReqServerControl();
        req.Channel = CallJavaManager.Instance.GetTDAppChannel();
        req.DeviceId = Common.GetReallyDeviceId();
        string curCorrectVersion = PGPlayerPrefs.GetString(PlayerPrefsEnum2.CurCorrectVersion.ToString(), string.Empty);
        if(curCorrectVersion == string.Empty)
        {
            req.IsOldVersionUser = 1;
        }
        else
        {
            req.IsOldVersionUser = 0;
        }
        req.ReqFailedCallback = ReqServerControlFail;
        req.ReqSuccessCallback = ReqServerControlSuccess;
        req.ForceReq = force;
        req.HttpRequest();
    }
    /// <summary>
    /// Ends any running timer and reuses it, or creates one. The request is built now but sent only
    /// when the timer fires after delayTime. ForceReq stays at its default.
    /// </summary>
    public void ReqServerControlDelay(int delayTime)
    {
        if (_reqServerTimer != null && _reqServerTimer.IsUsing)
        {
            _reqServerTimer.EndEmergency();
        }

        if(_reqServerTimer == null)
        {
            _reqServerTimer = TimerMgr.Instance.GetNewTimer();
        }
        ReqServerControl req = new ReqServerControl();
        req.Channel = CallJavaManager.Instance.GetTDAppChannel();
        req.DeviceId = Common.GetReallyDeviceId();
        string curCorrectVersion = PGPlayerPrefs.GetString(PlayerPrefsEnum2.CurCorrectVersion.ToString(), string.Empty);
        if(curCorrectVersion == string.Empty)
        {
            req.IsOldVersionUser = 1;
        }
        else
        {
           req.IsOldVersionUser = 0;
        }
        req.ReqFailedCallback = ReqServerControlFail;
        req.ReqSuccessCallback = ReqServerControlSuccess;
        _reqServerTimer.Init(delayTime,null, ()=>
        {
            req.HttpRequest();
        }, null, null);
        _reqServerTimer.TimerStart();
    }

    /// <summary>
    /// Returns the channel unchanged when channels are not bound. When they are, four specific
    /// channel names map to prefixed names and all others pass through.
    /// </summary>
    private string AddForLongTail()
    {
        string tChannel = CallJavaManager.Instance.GetTDAppChannel();
        if (!ConfigManager.Instance.IsBindingChannels)
        {
            return tChannel;
        }
        if(tChannel == "guopan")
        {
            tChannel = "yg_guopan";
        }
        else if(tChannel == "leyou")
        {
            tChannel = "ygq_leyou";
        }
        else if(tChannel == "xiaoqi")
        {
            tChannel = "ygq_xiaoqi";
        }
        else if(tChannel == "lehaha")
        {
            tChannel = "ygq_lehaihai";
        }
        else
        {
            //其他栏位由于已经绑定，服务器会返回真实渠道，这里不用处理
        }

        return tChannel;
    }

    /// <summary>
    /// Sends ReqAddConsumption for every cached item. If anything was sent, it saves login data
    /// when logged in and uploads the save. It then empties the cache and saves PGPlayerPrefs.
    /// </summary>
    public void HandleCachedPayItem()
    {
        var length = cachedPayItemList.Count;
        for (int i = 0; i < length; i++) 
        {
            ReqAddConsumption (cachedPayItemList [i]);
        }
        if(length > 0)
        {
            if(Instance.RecLogin != null)
            {
                WebServerMonitor.Instance.SaveLoginMsg();
            }
            ReqUploadUserSave();
        }
        cachedPayItemList.Clear ();
        PGPlayerPrefs.Save ();
    }
    public void ReqServerControlSuccess()
    {
        HandleCachedPayItem();
    }
    public void ReqServerControlFail(int result)
    {
        // On failure the broadcast goes out first, then the cache is flushed exactly as on
        // success.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REC_SERVER_CONTROL_FAILED.ToString());
        HandleCachedPayItem();
    }
    
    /// <summary>
    /// The getter never returns null: an empty RecServerControl is created on first read, or after
    /// null is assigned.
    /// </summary>
    public RecServerControl RecServerControl
    {
        get
        {
            if(_recServerControl == null)
            {
                _recServerControl = new RecServerControl();
            }
            return _recServerControl;
        }
        set
        {
            _recServerControl = value;
        }
    }
    /// <summary>
    /// Applies the server-control reply. It persists the server id and name, requests resets for
    /// new accumulate-charge activities, passes activity lists to managers and task builders, and
    /// merges and sorts HuoDong. It also applies the blacklist switch, normalises the charge
    /// discount, refreshes activity saves when logged in, and finally sends VERSION_CHECK and
    /// AFTER_ON_SERVER_CONTROL.
    /// </summary>
    public void OnServerControl(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return ;
        }

        // From here the field and the RecServerControl property refer to the same reply object,
        // and the method uses both.
        _recServerControl = msg as RecServerControl;
        _hasReqServerControl = true;

        // A ServerID of 0 leaves the stored id alone. Otherwise the id is written to prefs and
        // read back through GetInt, with DefaultServer as the fallback.
        if(_recServerControl.UserTag.ServerID != 0)
        {
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ServerId.ToString(), _recServerControl.UserTag.ServerID);
            ProxyUser.Instance.ServerId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ServerId.ToString(),
                ConfigManager.Instance.DefaultServer, true, recLogin);
        }
        if(!string.IsNullOrEmpty(_recServerControl.UserTag.ServerName))
        {
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.SName.ToString(), _recServerControl.UserTag.ServerName);
            ProxyUser.Instance.ServerName = PlayerPrefsUtil.GetString(PlayerPrefsEnum.SName.ToString(), string.Empty, true, recLogin);
        }

        // The HDMoneyId pref holds the activity ids from the previous reply. An activity whose
        // nonzero id is missing there and that has awards gets a reset request by its CliID. The
        // pref is then rewritten with every id from this reply, so ids 12 and 0 give "12;0;".
        List<int> tHDIdList = Util.GetIntLstFromString(PlayerPrefsUtil.GetString(PlayerPrefsEnum.HDMoneyId.ToString(), string.Empty));
        if(RecLogin != null && RecServerControl.AccumulateChargeList != null)
        {
            var content = new StringBuilder();
            var tInnerId = 0;
            var tCliID = 0;
            for (int i = 0, length = RecServerControl.AccumulateChargeList.Count; i < length; i++)
            {
                tInnerId = RecServerControl.AccumulateChargeList[i].ActivityInfo.Id;
                tCliID = RecServerControl.AccumulateChargeList[i].ActivityInfo.CliID;
                content.Append(tInnerId.ToString() + ";");
                if(tInnerId != 0 && RecServerControl.AccumulateChargeList[i].Awards.Count > 0 && !tHDIdList.Contains(tInnerId))
                {
                    ReqResetChongZhiHuoDong(tCliID);
                }
            }
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.HDMoneyId.ToString(), content.ToString());
        }
        
        if(RecServerControl.AccumulateChargeList != null)
        {
            TaskManager.Instance.CreateChongZhiTaskDatas();
        }
        // ChangeServerFlag is set on every successful reply, whether or not any activity lists
        // were sent.
        TaskManager.Instance.ChangeServerFlag = true;

		// Manager fields are assigned even when a list is null, which clears the earlier list;
		// task data is built only for non-null lists.
		Singleton<HuoDongContinueChargeManager>.Instance.m_ContinueChargeActivitys = RecServerControl.ContinueChargeActivityList;
        if(RecServerControl.ContinueChargeActivityList != null)
        {
            TaskManager.Instance.CreateContinueChargeTaskDatas();
        }
        Singleton<HuoDongZhaoMuManager>.Instance.m_ZhaoMuActivitys = RecServerControl.NewLotteryActivity;
        if (RecServerControl.NewLotteryActivity != null)
        {
            TaskManager.Instance.CreateZhaoMuTaskDatas();
        }
        Singleton<HuoDongBigLiBaoManager>.Instance.m_BigLiBaoActivitys = RecServerControl.BigLiBaoActivity;
        if(RecServerControl.BigLiBaoActivity != null)
        {
            TaskManager.Instance.CreateBigLiBaoTaskDatas();
        }

        // This loop skips a null AccumulateChargeList, as the block above does.
        for(int i = 0; RecServerControl.AccumulateChargeList != null && i < RecServerControl.AccumulateChargeList.Count; ++i)
        {
            // An accumulate-charge activity is appended to HuoDong when its id is positive, its
            // BgImg is non-empty and HuoDong does not already contain it.
            if (RecServerControl.AccumulateChargeList[i].ActivityInfo != null && RecServerControl.AccumulateChargeList[i].ActivityInfo.Id > 0)
            {
                if(RecServerControl.HuoDong != null)
                {
                    if(!RecServerControl.HuoDong.Contains(RecServerControl.AccumulateChargeList[i].ActivityInfo))
                    {
                        if(!string.IsNullOrEmpty(RecServerControl.AccumulateChargeList[i].ActivityInfo.BgImg))
                        {
                            RecServerControl.HuoDong.Add(RecServerControl.AccumulateChargeList[i].ActivityInfo);
                        }
                    }
                }
            }
        }

        // The lottery activity follows the same rule, except that its id only needs to be nonzero.
        if (RecServerControl.LotteryActivity != null)
        {
            if(RecServerControl.LotteryActivity.ActivityInfo != null)
            {
                if(RecServerControl.LotteryActivity.ActivityInfo.Id != 0)
                {
                    if(RecServerControl.HuoDong != null)
                    {
                        if(!RecServerControl.HuoDong.Contains(RecServerControl.LotteryActivity.ActivityInfo))
                        {
                            if(!string.IsNullOrEmpty(RecServerControl.LotteryActivity.ActivityInfo.BgImg))
                            {
                                RecServerControl.HuoDong.Add(RecServerControl.LotteryActivity.ActivityInfo);
                            }
                        }
                    }
                }
            }
        }

        // REC_SERVER_CONTROL_SUCCESS goes out only in the Level scene; SUCCESS2 goes out in every
        // scene.
        if(GameRunningData.Instance.GetLoadedLevelName() == SceneName.Level.ToString())
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString());
        }
        
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REC_SERVER_CONTROL_SUCCESS2.ToString());
        NetworkKey = _recServerControl.UserTag.Pwd;

        // HuoDong is sorted by PopIndex, highest first, with the same swap scheme as the ranks
        // above. A null HuoDong is skipped, as in the earlier checks.
        HuoDong temp = null;
        // Example: PopIndex [1,3,2] becomes [3,1,2] at i=0, then [3,2,1] at i=1. Equal values are
        // not swapped.
        for(int i = 0; RecServerControl.HuoDong != null && i < RecServerControl.HuoDong.Count; i++)
        {
            for(int j = i; j < RecServerControl.HuoDong.Count; j++)
            {
                if(RecServerControl.HuoDong[i].PopIndex < RecServerControl.HuoDong[j].PopIndex)
                {
                    temp = RecServerControl.HuoDong[i];
                    RecServerControl.HuoDong[i] = RecServerControl.HuoDong[j];
                    RecServerControl.HuoDong[j] = temp;
                }
            }
        }

        GameRunningData.Instance.JustGetServerControl = true;

        // A CouldLogin of 0 leaves the blacklist flags as they are. Otherwise IsBlackUser decides,
        // the result is written to both the monitor's login data and RecLogin, and
        // SaveLoginMsgPerFrame asks for it to be saved.
        if(RecServerControl.SwitchControl.CouldLogin == 0)
        {
            //能登陆不再判断黑名单
        }
        else if (ProxyUser.Instance.IsBlackUser(BlackListType.CouldLogin))
        {
            GameRunningData.Instance.ShowDialogVersionError(TextCommon.BlackListTips[BlackListType.CouldLogin]);
            WebServerMonitor.Instance.LoginData.UserInfo.m_IsLoginBlackUser = true;
            if(ProxyUser.Instance.RecLogin != null)
            {
                ProxyUser.Instance.RecLogin.UserInfo.m_IsLoginBlackUser = true;
            }
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }
        else
        {
            WebServerMonitor.Instance.LoginData.UserInfo.m_IsLoginBlackUser = false;
            if(ProxyUser.Instance.RecLogin != null)
            {
                ProxyUser.Instance.RecLogin.UserInfo.m_IsLoginBlackUser = false;
            }
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }

        // Without a positive user id, DeviceChanged is forced to 0.
        if(ProxyUser.Instance.UserId <= 0)
        {
            RecServerControl.UserTag.DeviceChanged = 0;
        }

        FashionUtil.SetXianShiHuoDongOpen();

        if (RecServerControl.SwitchControl.ADOpen == 0)
        {
            CallJavaManager.Instance.hideFloatingAdView();
        }
        // These activity-save refreshes run only with login data. The XiaoHao save data is handled
        // only when ConsumeGainActivity has entries.
        if (ProxyUser.Instance.RecLogin != null)
        {

            Singleton<HuoDongFundManager>.Instance.ReqUpdateFundSaveInfo();
            Singleton<HuoDongExchangeManager>.Instance.ReqUpdateExchangeActivitySaveInfo ();
            Singleton<HuoDongMultiLoginManager>.Instance.ReqUpdateMultiDayLoginInfo ();


            TaskManager.Instance.RefreshXiaoHaoTaskDatas();
            Instance.PxHuoDong.RefreshLoginDataForXiaoHao();
            if(Instance.RecServerControl.ConsumeGainActivity != null)
            {
                if(Instance.RecServerControl.ConsumeGainActivity.Count > 0)
                {
                    Instance.PxHuoDong.HandleXiaoHaoHuoDongSaveData();
                }
            }
            Singleton<HuoDongLotteryManager>.Instance.ReqUpdateLotterySaveInfo();
            Singleton<HuoDongContinueChargeManager>.Instance.ReqResetContinueCharge();
            Singleton<HuoDongSingleChargeManager>.Instance.ReqUpdateSingleChargeSaveInfo();
            Singleton<HuoDongFesDropManager>.Instance.ReqUpdateSaveInfo();
            Singleton<HuoDongBigLiBaoManager>.Instance.ReqUpdateBigLiBaoSaveInfo();
            Singleton<HuoDongZhaoMuManager>.Instance.ReqUpdateZhaoMuSaveInfo();
            Singleton<ProxyNewYear>.Instance.ReqUpdateSevenDaySaveInfo();
        }

        // A ChargeDiscount of 0 or below becomes 1, then the value is clamped to [0,1]: 1.5
        // becomes 1, 0.7 stays 0.7, and -2 becomes 1.
        if(Instance.RecServerControl.SwitchControl.ChargeDiscount <= 0)
        {
            Instance.RecServerControl.SwitchControl.ChargeDiscount = 1;
        }
        RecServerControl.SwitchControl.ChargeDiscount = Mathf.Clamp01(RecServerControl.SwitchControl.ChargeDiscount);

        if (ProxyUser.Instance.RecLogin != null)
        {
            Singleton<HuoDongManager>.Instance.InitActData();
        }

        CallJavaManager.Instance.SetSwitch(ProxyUser.Instance.RecServerControl.SwitchControl.ReplenishPay.ToString());

        if (SceneManager.GetActiveScene().name.Equals(SceneName.MainMenu.ToString()))
        {
            // The login announcement is shown only when the server id has changed since the last
            // reply. VERSION_CHECK is then sent when the panel's callback fires, not straight
            // away. Without the panel, it is sent straight away.
            if (!string.IsNullOrEmpty(_recServerControl.Announcement.LoginContent) && m_GetInfoByServerID != _recServerControl.UserTag.ServerID)
            {
                HudGongGao curHud = HudManager.Instance.OpenHud(HudType.HudGongGao) as HudGongGao;
                curHud.SetData(() =>
                {
                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.VERSION_CHECK.ToString());
                }, GongGaoType.MainMenu, true);
            }
            else
            {
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.VERSION_CHECK.ToString());
            }
        }
        else
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.VERSION_CHECK.ToString());
        }

        // Updated after the announcement check, so the next reply is compared against this server
        // id.
        m_GetInfoByServerID = _recServerControl.UserTag.ServerID;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.AFTER_ON_SERVER_CONTROL.ToString());
    }
    
    /// <summary>
    /// The lottery id, gift id and weapon flag are kept in fields for OnRecordDrawGifts, so a
    /// second call before the reply overwrites them.
    /// </summary>
    public void ReqRecordDrawGifts(int lotteryId, int giftId, bool isWeapon)
    {
        _reqingLotteryWeapon = isWeapon;
        
        ReqRecordDrawGifts req = new ReqRecordDrawGifts();
        _reqingLotteryId = lotteryId;
        _reqingLotteryGiftId = giftId;
        req.DrawID = lotteryId;
        req.GiftId = giftId;
        req.HttpRequest();
    }
    /// <summary>
    /// Adds the remembered gift to the lottery's drawn list once, sets CJFlag and broadcasts the
    /// gift id. At exactly five drawn gifts it requests a reset, and for a weapon lottery it also
    /// refreshes that lottery and opens its HUD. The save is uploaded in every successful case.
    /// </summary>
    public void OnRecordDrawGifts(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecRecordDrawGifts recRecordDrawGifts = msg as RecRecordDrawGifts;
        if(!Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_reqingLotteryId))
        {
            Instance.RecLogin.UserInfo.DrawedGifts[_reqingLotteryId] = new List<int>();
        }
        if(!Instance.RecLogin.UserInfo.DrawedGifts[_reqingLotteryId].Contains(_reqingLotteryGiftId))
        {
            Instance.RecLogin.UserInfo.DrawedGifts[_reqingLotteryId].Add(_reqingLotteryGiftId);
        }
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.CJFlag.ToString(),1);
            
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.RECORD_DRAWGIFT_SUCCESS.ToString(), _reqingLotteryGiftId);

        // The list grows by at most one per reply and repeats are skipped, so the count passes 5
        // only once until the reset arrives.
        if (Instance.RecLogin.UserInfo.DrawedGifts != null &&
            Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_reqingLotteryId) &&
            Instance.RecLogin.UserInfo.DrawedGifts[_reqingLotteryId].Count == 5)
        {
            ReqResetDrawedGifts(_reqingLotteryId);
            if (_reqingLotteryWeapon)
            {
                // 词库抽奖刷新抽奖活动
                List<GiftBagData> refreshGiftBagDatas = Instance.TriggerRefreshWeaponLottery();
                Instance.OpenHudLotteryByWeaponAndRefresh(refreshGiftBagDatas);
            }
        }
        
        ReqUploadUserSave();
    }
    /// <summary>
    /// The lottery id is also kept in _resetDGLotteryId when the reset request is sent.
    /// </summary>
    public void ReqResetDrawedGifts(int lotteryId)
    {
        _resetDGLotteryId = lotteryId;
        
        ReqResetDrawedGifts req = new ReqResetDrawedGifts();
        req.lotteryId = lotteryId;
        req.HttpRequest();
    }
}
#pragma warning restore 0618
