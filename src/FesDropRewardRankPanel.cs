/*
 * A rank-reward panel whose rows use the RewardRankItem prefab and come from the award list in
 * HuoDongFesDropManager's rank info.
 */
using System.Collections.Generic;
using Broadcast;

public class FesDropRewardRankPanel : RankRewardPanelBase
{
    protected override string GetPrefabResPath()
    {
        return ResourceType.Hud.ToString() + "/$Items/RewardRankItem";
    }

    protected override IList<RankRewardInfo> RankRewardData
    {
        get
        {
            return HuoDongFesDropManager.Instance.FesDropRankInfo.RankInfo.AwardList;
        }
    }
}
