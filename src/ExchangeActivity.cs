/*
 * Describes an exchange activity: a title and entries with cost, gain, offer rate, VIP type and
 * count. FilterActivity returns true when server control data is missing or not yet requested, the
 * Id is zero, or the activity is outside its start and end times. The red point is looked up by
 * activity Id.
 */
using System.Collections.Generic;
public class ExchangeActivity : ActivityBase
{
    public string ActivityTitle;
    public List<ExchangeItem> ExchangeItems;
    public override bool FilterActivity()
    {
        if (ProxyUser.Instance.RecServerControl == null || !ProxyUser.Instance.HasReqServerControl || ActivityInfo.Id==0)
        {
            return true;
        }
        if (!HuoDongManager.Instance.IsActivityInTime(ActivityInfo.StartTime,ActivityInfo.EndTime,true))
        {
            return true;
        }
        return false;
    }
    public override bool CheckRedPoint()
    {
        return RedPointMonitor.ExchangeActivityTab(ActivityInfo.Id);
    }
}

public class ExchangeItem
{
    public int ID;
    public string OfferRate;
    public string CostItem;
    public string GainItem;
    public int VipType;
    public int ExchangeCnt;
}
