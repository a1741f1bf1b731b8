/*
 * Shows the royal duel's daily settlement reward popup in one of two modes. Rank mode is filled
 * from yesterday's rank reward row and the player's last saved wave count. Extra mode has fixed
 * texts and takes its rewards from the highest achievement tier whose check passes. Both modes
 * parse an award string of "id;count" pairs separated by '|' and place one icon per pair under
 * ItemsRoot. OpenRankPanel or OpenExtraPanel stores the mode in IsRank, and ClosePanel reads it to
 * send the matching claim request, whose callback clears the popup flags on both the local and web
 * save info. Init must run before ClosePanel, because ClosePanel writes NeedPopNext on the stored
 * HudRoyalDuel.
 */
using UnityEngine;
using System;

/// <summary>
/// 结算奖励面板
/// </summary>
public class RoyalDuelExtraRewardPanel : MonoBehaviour
{
    //根节点
    public Callback CloseCallback;
    /// <summary>
    /// Parent of the spawned reward icons; the layout positions below are local to it.
    /// </summary>
    public Transform ItemsRoot;
    //名次
    public UILabel RankLbl;
    //守卫成功
    public UILabel DefanseCount;
    //获取数量
    public UILabel StarNum;
    //获得名称
    public UILabel AwardName;
    public PanelEffect PanelEffect;
    //manager
    private HudRoyalDuel _manager;
    /// <summary>
    /// Set by the two Open methods and read by ClosePanel to choose which claim request to send.
    /// </summary>
    private bool IsRank;
    //宽度
    public float Wight = 80f;
    public void Init(HudRoyalDuel manager)
    {
        _manager = manager;
    }
    public void UpdateUI()
    {
        //排名奖励
        RoyalDuelRankAwardData rankAward = DataManager.GetRoyalDuelYesterDayRewards(Singleton<ProxyRoyalDuel>.Instance.RoyalDuelRank.myrank);
        // Returns before any label is written when no row exists for this rank or the award string
        // does not parse, so the panel keeps whatever text it had.
        if (rankAward == null) return;
        string[] items = Util.GetStringArrayFromString(rankAward.AwardItem, '|');
        if (items == null) return;
        RankLbl.text = "上次排名：" + Singleton<ProxyRoyalDuel>.Instance.RoyalDuelRank.myrank;
        // The wave count shown is the most recent entry of HistoryInfo; an empty history shows 0
        // instead of indexing the list.
        if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.HistoryInfo.Count != 0)
            DefanseCount.text = string.Format("守卫皇宫{0}波，获得", Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.HistoryInfo[Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.HistoryInfo.Count - 1]);
        else
            DefanseCount.text = string.Format("守卫皇宫{0}波，获得", 0);
        StarNum.text = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.LastDayStarsNum.ToString();
        AwardName.text = "获得守卫奖励";
        for (int i = 0; i < items.Length; i++)
        {
            // Each entry must parse to exactly two integers, item id then count, or it gets no
            // icon; the layout still uses the full items.Length and the index i, so a skipped
            // entry leaves its position unused.
            int[] arrayArray = Util.GetIntArrayFromString(items[i], ';');
            if (arrayArray == null || arrayArray.Length != 2)
                continue;
            NewItem item = UnityEngine.Object.Instantiate(PrefabLoader.Instance.NewItemPrefab);
            item.m_alignment = AlignMentType.OnlyPicAndNum;
            item.Init(arrayArray[0], arrayArray[1], false, true, false);
            item.transform.parent = ItemsRoot;
            item.transform.localScale = Vector3.one * 1.5f;
            //控制位置
            if (items.Length % 2 == 0)
            {
                // Even count: odd indices go right at ((i+1)/2)*Wight with integer division, even
                // indices go left at -(i+1)*Wight; with two items and Wight 80, i=0 lands at -80
                // and i=1 at 80.
                if ((i + 1) % 2 == 0)
                    item.transform.localPosition = new Vector3((i + 1) / 2 * Wight, 0, 0);
                else
                    item.transform.localPosition = new Vector3(-(i + 1) * Wight, 0, 0);
            }
            else
            {
                // Odd count: even indices go right at (i/2)*Wight, odd indices go left at
                // -i*Wight; with three items and Wight 80 this gives 0, -80 and 80.
                if ((i + 1) % 2 == 0)
                    item.transform.localPosition = new Vector3(-i * Wight, 0, 0);
                else
                    item.transform.localPosition = new Vector3((i / 2) * Wight, 0, 0);
            }
        }
    }

    /// <summary>
    /// 额外奖励面板
    /// </summary>
    public void UpdateExtraUI()
    {
        // All four labels get fixed or saved values here, and no rank data is read, unlike
        // UpdateUI.
        RankLbl.text = "上次排名：8000名开外";
        DefanseCount.text = "昨日尚无战功，获得";
        StarNum.text = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.LastDayStarsNum.ToString();
        AwardName.text = "岳将军送来的奖赏";
        //排名奖励
        string _awards = string.Empty;
        // Tiers are checked from highest to lowest, so only the best passing one counts: Default3
        // reads achievement row 5, Default2 row 3 and Default row 1; if no check passes, the award
        // string stays empty.
        if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo, RoyalAchieveType.Default3))
            _awards = DataManager.RoyalDuelAchievementData.GetObject(5).UnlockRewardS;
        else if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo, RoyalAchieveType.Default2))
            _awards = DataManager.RoyalDuelAchievementData.GetObject(3).UnlockRewardS;
        else if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo, RoyalAchieveType.Default))
            _awards = DataManager.RoyalDuelAchievementData.GetObject(1).UnlockRewardS;
        // From here the parsing and icon placement match UpdateUI, including the same index-based
        // positions.
        string[] items = Util.GetStringArrayFromString(_awards, '|');
        if (items == null) return;
        for (int i = 0; i < items.Length; i++)
        {
            int[] arrayArray = Util.GetIntArrayFromString(items[i], ';');
            if (arrayArray == null || arrayArray.Length != 2)
                continue;
            NewItem item = UnityEngine.Object.Instantiate(PrefabLoader.Instance.NewItemPrefab);
            item.m_alignment = AlignMentType.OnlyPicAndNum;
            item.Init(arrayArray[0], arrayArray[1], false, true, false);
            item.transform.parent = ItemsRoot;
            item.transform.localScale = Vector3.one * 1.5f;
            //控制位置
            if (items.Length % 2 == 0)
            {
                if ((i + 1) % 2 == 0)
                    item.transform.localPosition = new Vector3((i + 1) / 2 * Wight, 0, 0);
                else
                    item.transform.localPosition = new Vector3(-(i + 1) * Wight, 0, 0);
            }
            else
            {
                if ((i + 1) % 2 == 0)
                    item.transform.localPosition = new Vector3(-i * Wight, 0, 0);
                else
                    item.transform.localPosition = new Vector3((i / 2) * Wight, 0, 0);
            }
        }
    }
    /// <summary>
    /// If RoyalDuelRank is null, the method returns after playing the effect and storing the
    /// callback and mode, without showing or filling the panel.
    /// </summary>
    public void OpenRankPanel(Callback callback = null)
    {
        PanelEffect.Do();
        CloseCallback = callback;
        IsRank = true;
        if (Singleton<ProxyRoyalDuel>.Instance.RoyalDuelRank == null)
        {
            return;
        }
        gameObject.SetActive(true);
        UpdateUI();
    }
    public void OpenExtraPanel(Callback callback = null)
    {
        PanelEffect.Do();
        CloseCallback = callback;
        IsRank = false;
        gameObject.SetActive(true);
        UpdateExtraUI();
    }
    /// <summary>
    /// Completion callback for the extra-reward claim: clears NeedPopExtraReawrdUI on both save
    /// copies so this popup is not queued again, then sets SaveLoginMsgPerFrame.
    /// </summary>
    public void GetAwardsCallback()
    {
        //一点表现都没有
        Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.NeedPopExtraReawrdUI = false;
        Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.NeedPopExtraReawrdUI = false;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }
    /// <summary>
    /// Completion callback for the rank claim: marks yesterday's reward as taken and clears the
    /// rank popup flag on both the local and web save info.
    /// </summary>
    public void GetRankAwardsCallback()
    {
        //一点表现都没有
        //取得奖励表示已经领取
        Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.HasGetYesterDayReward = true;
        Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.HasGetYesterDayReward = true;
        Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.NeedPopRankUI = false;
        Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.NeedPopRankUI = false;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }
    /// <summary>
    /// Hides the panel, sends the claim that matches IsRank, then runs the caller's callback and
    /// sets NeedPopNext on the manager; the rank branch reads RoyalDuelRank.myrank again at this
    /// point.
    /// </summary>
    public void ClosePanel()
    {
        gameObject.SetActive(false);
        if (IsRank)
            Singleton<ProxyRoyalDuel>.Instance.ReqGetYesterDayRewards(Singleton<ProxyRoyalDuel>.Instance.RoyalDuelRank.myrank, new Callback(GetRankAwardsCallback));
        else
            Singleton<ProxyRoyalDuel>.Instance.ReqGetExtraRewards(new Callback(GetAwardsCallback));
        if (CloseCallback != null) CloseCallback();
        _manager.NeedPopNext = true;
    }

}
