/*
 * Describes a fund activity with a title, a reward-claim end time string and a list of fund items.
 * The activity is filtered out when server control data is missing or not yet requested, the Id is
 * zero, or HuoDongFundManager reports this fund as not open. The red point and the reported real
 * end time both come from lookups keyed by activity Id.
 */
using System.Collections.Generic;
public class FundActivity : ActivityBase
{
    public string ActivityTitle;
    public string GetRewardEndTime;
    public List<FundItem> FundItemList;
    public override bool FilterActivity()
    {
        if (ProxyUser.Instance.RecServerControl == null || !ProxyUser.Instance.HasReqServerControl || ActivityInfo.Id==0)
        {
            return true;
        }
        if (!HuoDongFundManager.Instance.IsFundActivityOpen(ActivityInfo.Id))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 检测红点
    /// </summary>
    /// <returns></returns>
    public override bool CheckRedPoint()
    {
        return RedPointMonitor.FundActivityTab(ActivityInfo.Id);
    }
    public override string ActRealEndTime()
    {
        return HuoDongFundManager.Instance.GetFundRewardEndTime(ActivityInfo.Id);
    }
}
public class FundItem
{
    public int ID;
    public int VipType;
    public int OriginalPriceTotalItem;
    public int GainItemNum;
    public int TotalDays;
}
