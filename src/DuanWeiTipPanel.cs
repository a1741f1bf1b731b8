/*
 * Shows a rank-change reward tip and, when it is closed, passes the collected reward list on to
 * the multi-award panel. OpenPanel copies the given items into RewardDatas and, when a tip record
 * is supplied, fills the award icon, the tinted name icon and three labels from it. Invoke_Close
 * hides the panel, finds or opens the awards HUD and hands it RewardDatas, so it relies on
 * RewardDatas having been set, as OpenPanel does.
 */
using UnityEngine;
using System.Collections.Generic;

public class DuanWeiTipPanel : MonoBehaviour
{
    public AwardPanelParamas AwardParamas;
    private AwardTipStruct _data;
    private List<NewItemStruct> _rewardDatas;
    public List<NewItemStruct> RewardDatas
    {
        get { return _rewardDatas; }
        set { _rewardDatas = value; }
    }

    public void OpenPanel(List<NewItemStruct> items, AwardTipStruct awardtip = null)
    {
        // A fresh list is built on each call, so later appends to the caller's list
        // (HudIntegralMatch keeps adding to its own) do not change what this panel later passes
        // on; a null items list throws here.
        RewardDatas = new List<NewItemStruct>();
        for (int i = 0; i < items.Count; i++)
        {
            RewardDatas.Add(items[i]);
        }
        this._data = awardtip;
        // The tip root is shown even when awardtip is null; in that case the icons and labels keep
        // whatever an earlier call set.
        AwardParamas.AwardTips.SetActive(true);
        if (_data != null)
        {
            //奖励图标
            AwardParamas.AwardIcon.sprite2D = this._data.AwardIconSprite;
            AwardParamas.AwardIcon.MakePixelPerfect();

            //名称图标
            AwardParamas.AwardNameIcon.sprite2D = this._data.AwardNameIconSprite;
            // The name icon is tinted by a colour looked up from the tip's DuanWeiIndex.
            AwardParamas.AwardNameIcon.color = Common.SetIntegralDuanWeiLevelColor(this._data.DuanWeiIndex);
            AwardParamas.AwardNameIcon.MakePixelPerfect();

            //奖励头标题
            AwardParamas.AwardTitleLabel.text = this._data.TitleName;

            //奖励等级名称
            AwardParamas.AwardLevelLabel.text = this._data.AwardLevelName;

            //奖励等级提示
            AwardParamas.AwardTipLabel.text = this._data.Tip;
        }
        gameObject.SetActive(true);
    }

    public void Invoke_Close()
    {
        gameObject.SetActive(false);
        // An already open awards HUD is reused; only if none is found is one opened, and if that
        // also yields null nothing is shown.
        HudAwardsPanel hudAwardPanel = HudManager.Instance.GetHud(HudType.HudAwardsPanel) as HudAwardsPanel;
        if (hudAwardPanel == null)
        {
            hudAwardPanel = HudManager.Instance.OpenHud(HudType.HudAwardsPanel, false) as HudAwardsPanel;
        }
        if (hudAwardPanel != null)
        {
            hudAwardPanel.OpenMultiplyAwardsPanel(RewardDatas, 1, null, false);
        }
    }
}
