/*
 * Drives the combat-power leaderboard screen. It fetches the player's stats and then the rank
 * list, picks the player's title from the rank-award config, and grants rank rewards when the
 * player reaches a better rank than any stored before. The request chain in ReqWeb ends in
 * UpdateRankData, which also runs on the COMBAT_POWER_RANK_SUCCESS broadcast and pushes the result
 * into the child PaiHangBangRank list. Praise successes arrive through a broadcast, refresh the
 * praised row and grant a fixed praise award. The best rank seen and the last award ID granted are
 * kept in PlayerPrefs, so the reward checks carry across sessions.
 */
using Broadcast;
using DG.Tweening;
using PG;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudPaiHangBang : HudBase
{
    public UILabel ChengHao;
    public PaiHangBangRank HudRankItemSpawn;
    public PaiHangDetailPanel PaiHangDetailPanel;
    public GameObject DetailRoot;
    private string _chengHao;
    private ZhanLiRankAwardData _zhanLiData;
    /// <summary>
    /// Maps item ID to summed count for the current rank reward. UpdateRankData builds it, and
    /// OnReward and the ReqAddItems callback read it.
    /// </summary>
    private Dictionary<int, int> _rankAwards;
    /// <summary>
    /// Award table row granted for every successful praise.
    /// </summary>
    private int _praiseAwardId = 180;

    #region HudBase

    public override void Init1()
    {
        base.Init1();
        // The HUD stays hidden until the requests started by ReqWeb report back.
        this.HideHud();
        this.ReqWeb();
    }

    public override IEnumerator InitByCoroutine()
    {
        // Waits one frame before initializing the child list and detail panel, and one more before
        // signalling that initialization is done.
        yield return null;

        this.HudRankItemSpawn.Init(this);
        this.PaiHangDetailPanel.Init();
        this.DetailRoot.SetActive(false);

        yield return null;
        this.InitByCoroutineCallback();
    }

    public void UpdateUI ()
    {
        UpdateRankData();
    }

    public override void ReqWeb()
    {
        base.ReqWeb();
        // The rank list request is sent only from req1's success callback, so the two requests run
        // one after the other. Only req1 is queued with AddReq and sent by HttpRequest.
        ReqAttackDefenceHealth req1 = ProxyUser.Instance.ReqAttackDefenceHealth(true, false);

        ReqCombatPowerRankList req2 = new ReqCombatPowerRankList();
        req2.ForceReq = true;
        req2.ReqSuccessCallback = () =>
        {
            RequestSuccessCallback();
            UpdateRankData();
        };
        req2.ReqFailedCallback = RequestFailedCallback;

        AddReq(req1);
        req1.ReqSuccessCallback = () =>
        {
            req2.HttpRequest();
        };
        HttpRequest();
    }

    public override void End()
    {
        base.End();
    }

    public override void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.COMBAT_POWER_RANK_SUCCESS.ToString(), UpdateRankData);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.COMBAT_PRAISE_SUCCESS.ToString(), OnPraiseSuccess);
    }

    public override void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.COMBAT_POWER_RANK_SUCCESS.ToString(), UpdateRankData);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.COMBAT_PRAISE_SUCCESS.ToString(), OnPraiseSuccess);
    }
    #endregion

    /// <summary>
    /// Updates the praised row first, then grants the items of award row _praiseAwardId, skipping
    /// any slot with a zero count. After the grant, item 1 is logged as gold income and item 2 as
    /// silver income.
    /// </summary>
    public void OnPraiseSuccess (int praiseId)
    {
        HudRankItemSpawn.UpdateDianZanData(praiseId);
        
        AwardData awardData = DataManager.GetAwardInfo(_praiseAwardId);
        Dictionary<int, int> awards = new Dictionary<int, int>();
        if (awardData.ItemNum1 != 0)
        {
            awards.Add(awardData.ItemID1, awardData.ItemNum1);
        }
        if (awardData.ItemNum2 != 0)
        {
            awards.Add(awardData.ItemID2, awardData.ItemNum2);
        }
        if (awardData.ItemNum3 != 0)
        {
            awards.Add(awardData.ItemID3, awardData.ItemNum3);
        }
        ProxyUser.Instance.ExChangeItemTip = "排行榜_点赞";
        ProxyUser.Instance.ReqAddItems ( ref awards, () => 
       {
            if (awards.ContainsKey(1))
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.排行榜点赞.ToString(), awards[1]);
            }
            if (awards.ContainsKey(2))
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.排行榜点赞.ToString(), awards[2]);
            }
       }, null);
    }

    private void OnReqFailedCallback(int errorResult)
    {
        UpdateRankData();
    }

    /// <summary>
    /// Exits early until a rank list exists. Each config row's RankRange is either "a;b", an
    /// inclusive range, or a single number. A single number matches that exact rank, except on the
    /// last row, where it matches that rank and every worse (larger) one. Rows are scanned without
    /// stopping, so a later match replaces an earlier one. Example: with rows "1", "2;3" and a last
    /// row "4", urank 7 picks the last row and urank 2 picks "2;3".
    /// </summary>
    private void UpdateRankData()
    {
        if (ProxyUser.Instance.RecCombatPowerRankList == null)
            return;

        foreach (var item in DataManager.ZhanLiRankAwardData)
        {    
            int[] rankRanges = Util.GetIntArrayFromString(item.RankRange, ';');

            if (rankRanges.Length == 2)
            {
                if (rankRanges[0] <= ProxyUser.Instance.RecCombatPowerRankList.urank && rankRanges[1] >= ProxyUser.Instance.RecCombatPowerRankList.urank)
                {
                    _zhanLiData = item;
                }
            }
            else if (rankRanges.Length == 1)
            {
                if (rankRanges[0] == ProxyUser.Instance.RecCombatPowerRankList.urank &&
                    item != DataManager.ZhanLiRankAwardData[DataManager.ZhanLiRankAwardData.Count - 1])
                {
                    _zhanLiData = item;
                }
                else if (rankRanges[0] <= ProxyUser.Instance.RecCombatPowerRankList.urank &&
                         item == DataManager.ZhanLiRankAwardData[DataManager.ZhanLiRankAwardData.Count - 1])
                {
                    _zhanLiData = item;

                }
            }
        }
        // Rewards are considered only when urank beats the stored best rank and the matched row
        // has an award. Smaller is better, and the default 99999999 lets the first visit pass.
        if (ProxyUser.Instance.RecCombatPowerRankList.urank < PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ZHAN_LI_HIGHEST_RANK.ToString(), 99999999) &&
            _zhanLiData != null && _zhanLiData.AwardID != 0)
        {
            // A grant needs the new award ID to be below the last one granted (default 9999).
            // Every award row with Id from the new AwardID up to, but not including, the stored ID
            // is summed per item, so jumping several tiers pays all of them. For example, stored
            // 105 and new 102 sums rows 102, 103 and 104.
            if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ZHAN_LI_GET_AWARD_ID.ToString(), 9999) > _zhanLiData.AwardID)
            {
                _rankAwards = new Dictionary<int, int>();
                foreach (var item in DataManager.AwardData)
                {
                    if (item.Id >= _zhanLiData.AwardID)
                    {
                        if (item.Id < PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ZHAN_LI_GET_AWARD_ID.ToString(), 9999))
                        {
                            if (item.ItemNum1 != 0)
                            {
                                if (_rankAwards.ContainsKey(item.ItemID1))
                                {
                                    _rankAwards[item.ItemID1] += item.ItemNum1;
                                }
                                else
                                {
                                    _rankAwards.Add(item.ItemID1, item.ItemNum1);
                                }
                            }
                            if (item.ItemNum2 != 0)
                            {
                                if (_rankAwards.ContainsKey(item.ItemID2))
                                {
                                    _rankAwards[item.ItemID2] += item.ItemNum2;
                                }
                                else
                                {
                                    _rankAwards.Add(item.ItemID2, item.ItemNum2);
                                }
                            }
                            if (item.ItemNum3 != 0)
                            {
                                if (_rankAwards.ContainsKey(item.ItemID3))
                                {
                                    _rankAwards[item.ItemID3] += item.ItemNum3;
                                }
                                else
                                {
                                    _rankAwards.Add(item.ItemID3, item.ItemNum3);
                                }
                            }
                        }
                    }
                }
                ProxyUser.Instance.ExChangeItemTip = "排行榜_排名奖励";
                ProxyUser.Instance.ReqAddItems(ref _rankAwards, () =>
                {
                    if (_rankAwards.ContainsKey(1))
                    {
                        CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.排行榜排名.ToString(), _rankAwards[1]);
                    }
                    if (_rankAwards.ContainsKey(2))
                    {
                        CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.排行榜排名.ToString(), _rankAwards[2]);
                    }
                }, null);
                // OnReward reads _rankAwards, so it must come after the summing loop.
                OnReward();
                PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ZHAN_LI_GET_AWARD_ID.ToString(), _zhanLiData.AwardID); //保存最新的可以领取的奖励id
            }
            // The best rank is stored even when no award is paid, so later visits compare against
            // it.
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ZHAN_LI_HIGHEST_RANK.ToString(), ProxyUser.Instance.RecCombatPowerRankList.urank);
        }

        if (_zhanLiData == null)
        {
            ChengHao.text = "暂无称号";
        }
        else
        {
            _chengHao = _zhanLiData.OtherName;
            ChengHao.text = _chengHao;
        }
        // Refreshes the list rows after the title has been set.
        HudRankItemSpawn.UpdateUI();
    }

    /// <summary>
    /// Turns _rankAwards into item structs and shows them in the awards HUD, opening that HUD when
    /// it is not already open. _rankAwards must be filled before this runs.
    /// </summary>
    public void OnReward()
    {
        List<NewItemStruct> awardItems = new List<NewItemStruct>();
        foreach (var kvp in _rankAwards)
        {
            NewItemStruct itemStruct = new NewItemStruct(kvp.Key, kvp.Value);
            awardItems.Add(itemStruct);
        }
        var hudTemp = HudManager.Instance.GetHud(HudType.HudAwardsPanel) as HudAwardsPanel;
        if (hudTemp == null)
        {
            hudTemp = HudManager.Instance.OpenHud(HudType.HudAwardsPanel) as HudAwardsPanel;
        }
        if (hudTemp != null)
        {
            hudTemp.OpenMultiplyAwardsPanel(awardItems, 2);
        }
    }

    public void CloseHud ()
    {
        HudManager.Instance.CloseHud(HudType);
    }

    public void Invoke_OpenDetailPanel ()
    {
        // Pops the panel in: its scale goes from zero to one over 0.2 seconds with an OutBack
        // ease, which overshoots slightly before settling.
        DetailRoot.SetActive(true);
        PaiHangDetailPanel.transform.localScale = Vector3.zero;
        PaiHangDetailPanel.transform.DOScale(Vector3.one,0.2f).SetEase(Ease.OutBack);
    }

    public void Invoke_CloseDetailPanel ()
    {
        DetailRoot.gameObject.SetActive(false);
    }
}
