/*
 * Runs a red-packet draw: each packet in the server list has a cost and pays out a random multiple
 * of it, and packets open one at a time in list order. The number already opened is kept in
 * PlayerPrefs, and SetData reloads it along with the packet list and gold; the gold-refresh
 * broadcast re-runs SetData. Invoke_Click shows a tip, offers a recharge dialog, or sends an
 * exchange request. On success the callback shows the reward, advances and saves the count, and
 * broadcasts OPEN_HONGBAO_SUCCESS.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZhaoCaiMaoPanel : HuoDongSecondPanel
{
    public UILabel RemindCountLbl;
    public UILabel OwnGoldLbl;
    public UILabel CostGoldLbl;
    public RewardsShowPanel RewardsShowPanel;

    private List<RedPacket> _redPackets;

    private int _ownGold;
    /// <summary>
    /// Packets opened so far, which is also the index of the next packet to open.
    /// </summary>
    private int _hasCount;

    /// <summary>
    /// Held between the exchange request and OnOpenSuccess, which reads entry 1 to show the reward.
    /// </summary>
    private Dictionary<int, int> _gainItem;

    public override void Init(HudHuoDongBase manager)
    {
        base.Init(manager);
        
        _huoDongType = HuoDongType.ZhaoCaiMao;

        RewardsShowPanel.ClosePanel();

        SetData();
    }

    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), SetData);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), SetData);
    }

    public override void SetData()
    {
        base.SetData();

        // No control data or no packets leaves the previous labels in place.
        if (ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecServerControl.RedPacket.Count <= 0)
            return;

        _redPackets = ProxyUser.Instance.RecServerControl.RedPacket;
        _ownGold = ProxyUser.Instance.RecLogin.UserInfo.Gold;
        _hasCount = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ZCMCount.ToString());

        UpdateUI();
    }

    private void UpdateUI()
    {
        if (_redPackets == null)
            return;

        // The remaining count is clamped at 0. Example: 5 packets with 2 opened shows 3 remaining
        // and the cost of packet index 2.
        RemindCountLbl.text = (_redPackets.Count - _hasCount < 0 ? 0 : _redPackets.Count - _hasCount).ToString();
        OwnGoldLbl.text = ProxyUser.Instance.RecLogin.UserInfo.Gold.ToString();
        if (_redPackets.Count <= _hasCount)
        {
            CostGoldLbl.text = "0";
        }
        else
        {
            CostGoldLbl.text = _redPackets[_hasCount].Cost.ToString();
        }
    }

    public void Invoke_Click()
    {
        if (_redPackets == null)
            return;

        if (_redPackets.Count <= _hasCount)
        {
            HudTips.Instance.PlayTip("您已开完红包啦~");
            return;
        }

        if (_ownGold < _redPackets[_hasCount].Cost)
        {
            // Shortfall example: a cost of 100 with 60 gold asks for 40 more. Confirming opens the
            // VIP recharge page, records this HUD as the former one when that page is nested, then
            // closes this HUD.
            HudDialog.Instance.ShowDialog(HudDialogType.OkCancle,
                                            string.Format("还需{0}金砖,是否前往购买?", _redPackets[_hasCount].Cost - _ownGold),
                                            delegate
                                            {
                                                HudVip hudVip = HudManager.Instance.OpenHud(HudType.HudVip) as HudVip;
                                                if(hudVip != null)
                                                {
                                                    hudVip.SetData(HudVipShopType.Recharge);
                                                    if( hudVip.HudLevelType == HudLevelType.Nest )
                                                    {
                                                        HudMain.Instance.NestCommonPanel.formerHud = HudType.HudHuoDong;
                                                    }
                                                }
                                                HudManager.Instance.CloseHud(HudType.HudHuoDong);
                                            }, 
                                            null, "前往");
        }
        else
        {

            int index = _redPackets[_hasCount].Cost;
            // The multiplier is floored at 1, so a zero-cost packet still scales by the drawn
            // factor. Example: a cost of 100 and a factor of 1.5 give 150, truncated toward zero.
            if (index <= 0) index = 1;
            float property = UnityEngine.Random.Range(_redPackets[_hasCount].MinProperty, _redPackets[_hasCount].MaxProperty);
            int count = (int)(property * index);
            Dictionary<int, int> _costItem = new Dictionary<int, int>();
            _gainItem = new Dictionary<int, int>();
            // Both dictionaries use key 1, so the packet cost is spent and the drawn count gained
            // in one exchange.
            _costItem.Add(1, _redPackets[_hasCount].Cost);
            _gainItem.Add(1, count);

            ProxyUser.Instance.ExChangeItemTip = "招财猫";
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.任务及活动,SourceGetChineseType.任务及活动, SourceUseChineseType.兑换活动, SourceUseChineseType.兑换活动 , _costItem, _gainItem, 1f, false,
                                                new Callback(OnOpenSuccess));
        }


    }

    private void OnOpenSuccess()
    {
        RewardsShowPanel.OpenPanel(1, _gainItem[1]);
        _hasCount++;
        // The count is saved before SetData so the reload reads the new value.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ZCMCount.ToString(), _hasCount);
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.ZhaoCaiMao, _hasCount.ToString());
        SetData();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.OPEN_HONGBAO_SUCCESS.ToString());
    }
}
