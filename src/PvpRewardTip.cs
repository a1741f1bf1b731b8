/*
 * Shows a hint for one PVP award type: either that an award can be claimed, or how many more
 * matches or wins the next award needs. The hint is hidden when nothing remains. UpdateUI
 * recomputes it from RecPVPInfo and the award table whenever the PVPAWARD_TYPE message arrives
 * between AddListener and ReleaseListener.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Broadcast;

public class PvpRewardTip : MonoBehaviour
{
    public GameObject Root;
    public UILabel Lbl;
    public UI2DSprite KuangSprite;
    public PVP_AWARD_TYPE _pvpAwardType;

    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.PVPAWARD_TYPE.ToString(), UpdateUI);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.PVPAWARD_TYPE.ToString(), UpdateUI);
    }

    public void UpdateUI()
    {
        PVPInfo pvpInfo = ProxyUser.Instance.RecPVPInfo.pvpinfo;
        IList<PVPAwardsData> PVPAwardsDataList = DataManager.PVPAwardsData;
        PvpAwardsNumType pvpAwardsNumType =  PvpAwardsNumType.Join;
        int val = -1;
        // Rows of this type are checked in table order. A reached but unclaimed row (flag missing
        // or 0) gives val 0 and stops the scan; an unreached row gives the remaining count and
        // stops; a reached and claimed row is skipped. Example: Num 3 is claimed, Num 5 is next,
        // and there are 4 fights, so val is 1.
        for (int i = 0; i < PVPAwardsDataList.Count; i++)
        {
            if (PVPAwardsDataList[i].AwardType == (int)this._pvpAwardType)
            {
                pvpAwardsNumType = PVPAwardsDataList[i].PvpAwardsNumType;
                if (pvpInfo.HasFightCount(this._pvpAwardType) >= PVPAwardsDataList[i].Num)
                {
                    if (pvpInfo.flag.ContainsKey(PVPAwardsDataList[i].Id) == false || pvpInfo.flag[PVPAwardsDataList[i].Id] == 0)
                    {
                        val = 0;
                        break;
                    }
                }

                if (pvpInfo.HasFightCount(this._pvpAwardType) < PVPAwardsDataList[i].Num)
                {
                    val = PVPAwardsDataList[i].Num - pvpInfo.HasFightCount(this._pvpAwardType);
                    break;
                }
            }
        }

        // val stays -1 when no row matched or when every matching row is reached and claimed.
        if (val == -1)
        {
            this.Root.SetActive(false);
        }
        else
        {
            this.Root.SetActive(true);
            if (val == 0)
            {
                this.Lbl.text = "点击领取奖励";
                this.KuangSprite.width = 120;
            }
            else
            {
                // The wording comes from the last row examined: Join counts matches played, and
                // any other type counts wins.
                if (pvpAwardsNumType == PvpAwardsNumType.Join)
                {
                    this.Lbl.text = string.Format("再打{0}场可领奖", val);
                }
                else
                {
                    this.Lbl.text = string.Format("再胜{0}场可领奖", val);
                }
                this.KuangSprite.width = 120;
            }
        }
    }
}
