/*
 * Drives the left side of the 3v3 ready screen: two reward tip widgets, a season-number label, a
 * rule popup, and buttons that open award HUDs or slide in the competition panel. Init must run
 * first, because it stores the manager that OpenDuelingCompetition uses. AddListener and
 * ReleaseListener work as a pair: they subscribe and unsubscribe RefreshMrtData on the
 * PVPMRT_UPDATA broadcast and forward the same call to both tips. UpdateUI refreshes both tips and
 * then the season label.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BattleReadyLeftPanel : MonoBehaviour
{
    public GameObject RulePanel;
    Hud3vs3Ready _manager;
    public PvpRewardTip DailyPvpRewardTip;

    public PvpRewardTip WeekPvpRewardTip;

    /// <summary>
    /// These are the keys copied from the rank list. _seasonIndex points at the last one, or is -1
    /// when the list is empty.
    /// </summary>
    private List<int> _seasonIds = new List<int>();
    private int _seasonIndex = -1;
    public UILabel SeasonCountLbl;
    public void Init(Hud3vs3Ready manager)
    {
        _manager = manager;

        RulePanel.SetActive(false);
    }

    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.PVPMRT_UPDATA.ToString(), RefreshMrtData);

        DailyPvpRewardTip.AddListener();

        WeekPvpRewardTip.AddListener();
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.PVPMRT_UPDATA.ToString(), RefreshMrtData);

        DailyPvpRewardTip.ReleaseListener();

        WeekPvpRewardTip.ReleaseListener();
    }
    public void UpdateUI()
    {
        DailyPvpRewardTip.UpdateUI();

        WeekPvpRewardTip.UpdateUI();

        RefreshMrtData();
    }

    void RefreshMrtData()
    {
        // Both the record and its ranklist must be present; otherwise the ids and the label keep
        // their previous values.
        if (null != ProxyUser.Instance.RecGetMrtData && null != ProxyUser.Instance.RecGetMrtData.ranklist)
        {
            _seasonIds.Clear();

            foreach (var item in ProxyUser.Instance.RecGetMrtData.ranklist)
            {
                _seasonIds.Add(item.Key);
            }
            // The label uses the last key in enumeration order, shown one-based: key 4 is
            // displayed as season 5.
            _seasonIndex = _seasonIds.Count - 1;
            if (_seasonIndex >= 0)
            {
                SeasonCountLbl.text = "(" + "第" + (_seasonIds[_seasonIndex] + 1) + "赛季" + ")";
            }
        }
    }

    public void UpdateWeekRewardTipsDisplay()
    {
        var flags = ProxyUser.Instance.RecPVPInfo.pvpinfo.flag;
    }

    public void OpenDailyAwards()
    {
        // Daily and weekly awards open the same HUD and differ only in the award type passed to
        // SetData.
        var hud = HudManager.Instance.OpenHud(HudType.HudPvpAward, true) as HudPvpAward;
        hud.SetData(PVP_AWARD_TYPE.Daily);
    }
    public void OpenWeekAwards()
    {
        var hud = HudManager.Instance.OpenHud(HudType.HudPvpAward, true) as HudPvpAward;
        hud.SetData(PVP_AWARD_TYPE.Week);
    }

    /// <summary>
    /// 打开本赛季奖励与排名界面
    /// </summary>
    public void OpenDuelingCompetition()
    {
        _manager.HudDuelingCompetition.gameObject.SetActive(true);
        _manager.HudDuelingCompetition.OpenSeasonAwardPanel();

        // The 3v3 root slides left to x = -1200 over 0.3 s. The competition panel starts 0.1 s
        // later and moves to x = 0, so the two slides overlap.
        _manager.Battle3vs3Root.transform.DOLocalMoveX(-1200, 0.3f);
        _manager.HudDuelingCompetition.transform.DOLocalMoveX(0, 0.3f).SetDelay(0.1f);
    }

    public void OpenRuleInstruction()
    {
        RulePanel.SetActive(true);
        // Scale is reset to zero first, so every opening replays the OutBack pop-in, which
        // overshoots slightly before settling at full size.
        RulePanel.transform.localScale = new Vector3(0, 0, 0);
        RulePanel.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public void CloseRuleInstruction()
    {
        // Closing hides the popup at once, with no tween.
        RulePanel.SetActive(false);
    }
}
