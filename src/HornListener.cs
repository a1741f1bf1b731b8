/*
 * Turns selected game events into horn broadcasts. AddListener and ReleaseListener register and
 * remove five broadcast handlers, guarded by a flag so repeated calls do nothing. Each handler
 * filters for one configured id, or accepts any known skin. It then calls _Broadcast with a
 * BroadcastData config id and the player's nickname, plus the skin name for skins. _Broadcast
 * formats the configured text and either sends it through ProxySocket to one server or all, or
 * builds a local horn message and broadcasts it in-process.
 */
using Broadcast;
using Debug = PG.PGDebug;


public class HornListener
{
    /// <summary>
    /// 点妹卡牌
    /// </summary>
    private const byte DIAO_MEI_CARD_ID = 139;
    /// <summary>
    /// 国粹礼包购买数据
    /// </summary>
    private const int GUO_XIANG_BUY_DATA_ID = 40;
    /// <summary>
    /// 国粹礼包
    /// </summary>
    private const int GUO_XIANG_GIFT_BAG_ID = 69;
    /// <summary>
    /// 杜菇求败证书 
    /// </summary>
    private const int DU_GU_QIU_BAI_ZHENGKAID = 160255;

    /// <summary>
    /// Makes adding and releasing idempotent, so handlers are never registered twice.
    /// </summary>
    private bool _addListener;

    #region 公开函数

    public void AddListener()
    {
        if (_addListener)
        {
            return;
        }
        _addListener = true;

        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.GAIN_FASHION.ToString(), OnGainFashion);
        BroadcastMsg.Instance.AddListener<CharacterData>(MSG_HUD.BROADCAST_DRAW_CHARACTER.ToString(), _OnDrawCharacter);
        BroadcastMsg.Instance.AddListener<BuyData>(MSG_HUD.BROADCAST_BUY_GIFT_BAG_RMB.ToString(), _OnBuyRMBGiftBag);
        BroadcastMsg.Instance.AddListener<GiftBagData>(MSG_HUD.BROADCAST_BUY_GIFT_BAG_NORMAL.ToString(), _OnBuyNormalGiftBag);
        BroadcastMsg.Instance.AddListener<LotteryRewardsStruct>(MSG_HUD.BROADCAST_LOTTERY.ToString(), _OnShiLianChou);
    }

    public void ReleaseListener()
    {
        if (!_addListener)
        {
            return;
        }
        _addListener = false;

        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.GAIN_FASHION.ToString(), OnGainFashion);
        BroadcastMsg.Instance.ReleaseListener<CharacterData>(MSG_HUD.BROADCAST_DRAW_CHARACTER.ToString(), _OnDrawCharacter);
        BroadcastMsg.Instance.ReleaseListener<BuyData>(MSG_HUD.BROADCAST_BUY_GIFT_BAG_RMB.ToString(), _OnBuyRMBGiftBag);
        BroadcastMsg.Instance.ReleaseListener<GiftBagData>(MSG_HUD.BROADCAST_BUY_GIFT_BAG_NORMAL.ToString(), _OnBuyNormalGiftBag);
        BroadcastMsg.Instance.ReleaseListener<LotteryRewardsStruct>(MSG_HUD.BROADCAST_LOTTERY.ToString(), _OnShiLianChou);
    }

    #endregion 公开函数

    #region 私有函数

    #region 事件处理

    private void OnGainFashion(int fashionId)
    {
        // Unknown fashion ids broadcast nothing; the skin name becomes the second format argument.
        SkinData dataSkin = DataManager.SkinData.GetObject(fashionId);
        if (dataSkin == null)
        {
            return;
        }
        _Broadcast(3, ProxyUser.Instance.NickName, dataSkin.Name);
    }

    private void _OnDrawCharacter(CharacterData characterData)
    {
        // Only the card, purchase and gift bag ids defined above trigger a broadcast; both gift
        // bag paths share config 2.
        if (characterData.Id != DIAO_MEI_CARD_ID)
        {
            return;
        }
        _Broadcast(1, ProxyUser.Instance.NickName);
    }

    private void _OnBuyRMBGiftBag(BuyData buyData)
    {
        if (buyData == null || 
            buyData.Id != GUO_XIANG_BUY_DATA_ID)
        {
            return;
        }
        _Broadcast(2, ProxyUser.Instance.NickName);
    }

    private void _OnBuyNormalGiftBag(GiftBagData giftBagData)
    {
        if (giftBagData.Id != GUO_XIANG_GIFT_BAG_ID)
        {
            return;
        }
        _Broadcast(2, ProxyUser.Instance.NickName);
    }

    /// <summary>
    /// 试炼抽 获得 杜菇求败证书时 广播
    /// </summary>
    /// <param name="lotteryReward"></param>
    private void _OnShiLianChou(LotteryRewardsStruct lotteryReward)
    {
        // 正卡
        if (!lotteryReward.IsZhengKa(LotteryType.Normal))
        {
            return;
        }
        // 杜菇求败
        if (lotteryReward.ItemID != DU_GU_QIU_BAI_ZHENGKAID)
        {
            return;
        }
        _Broadcast(4, ProxyUser.Instance.NickName);
    }

    #endregion 事件处理

    #region 工具函数

    // 广播
    private void _Broadcast(int configID, params string[] formatStrArr)
    {
        // 走逻辑服
        bool IsSendSocket = false;
        // 本地广播内容
        string content = string.Empty;
        // 轮播次数
        int showTimes = 1;
        // 间隔时间
        int intervalTime = 0;
        // 广播给哪个服,-1:广播所有服
        int serverID = ProxyUser.Instance.ServerId;

        BroadcastData broadcastData = null;
        broadcastData = Ex.GetObject(DataManager.BroadcastData, configID);
        // A missing config id drops the message.
        if (broadcastData == null) 
        { 
            return; 
        }

        IsSendSocket = broadcastData.IsOpen;
        showTimes = broadcastData.ShowTimes;
        intervalTime = broadcastData.IntervalTime;
        // -1 targets every server; otherwise the player's own ServerId is used.
        serverID = broadcastData.IsAllServer ? -1 : serverID;
        content = broadcastData.Content;
        // Only one to four arguments are substituted; with none, or more than four, the configured
        // text goes out unformatted. A placeholder index beyond the given arguments makes
        // string.Format throw.
        if (formatStrArr.Length == 1)
        {
            content = string.Format(content, formatStrArr[0]);
        }
        else if (formatStrArr.Length == 2)
        {
            content = string.Format(content, formatStrArr[0], formatStrArr[1]);
        }
        else if (formatStrArr.Length == 3)
        {
            content = string.Format(content, formatStrArr[0], formatStrArr[1], formatStrArr[2]);
        }
        else if (formatStrArr.Length == 4)
        {
            content = string.Format(content, formatStrArr[0], formatStrArr[1], formatStrArr[2], formatStrArr[3]);
        }

        // IsOpen chooses the socket path. The local path ignores serverID and builds a
        // REC_BROADCAST_HORN message with horn type 1, sent through its own Broadcast call.
        if (IsSendSocket)
        {
            ProxySocket.Instance.ReqHorn(1, serverID, content, showTimes, intervalTime);
        }
        else
        {
            RecBroadcastHornMsg RecHornLocaASC = new RecBroadcastHornMsg(null, SOCKET_MSG_TYPE.REC_BROADCAST_HORN);
            RecHornLocaASC.RecBroadcastHorn.HornType = 1;
            RecHornLocaASC.RecBroadcastHorn.Content = content;
            RecHornLocaASC.RecBroadcastHorn.ShowTimes = showTimes;
            RecHornLocaASC.RecBroadcastHorn.IntervalTime = intervalTime;
            RecHornLocaASC.Broadcast();
        }
    }

    #endregion 工具函数

    #endregion 私有函数
}
