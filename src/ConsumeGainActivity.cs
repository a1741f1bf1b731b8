/*
 * Describes a consume-and-gain activity: a title and entries that pair a consume string with a
 * gain string. FilterActivity returns true, which filters the activity out, when server control
 * data is missing or not yet requested, the Id is zero, or the server's ConsumeGainActivity list
 * is null or empty.
 */
using System.Collections.Generic;
public class ConsumeGainActivity : ActivityBase
{
    public string ActivityTitle;
    public List<ConsumeGainItem> ConsumeGainItem;
    public override bool FilterActivity()
    {
        if (ProxyUser.Instance.RecServerControl == null || !ProxyUser.Instance.HasReqServerControl || ActivityInfo.Id==0)
        {
            return true;
        }
        if (ProxyUser.Instance.RecServerControl.ConsumeGainActivity == null ||
            ProxyUser.Instance.RecServerControl.ConsumeGainActivity.Count == 0)
        {
            return true;
        }
        return false;
    }
    public override bool CheckRedPoint()
    {
        return RedPointMonitor.HuoDongXiaoHao();
    }
}
public class ConsumeGainItem
{
    public int ID;
    public string ConsumeItem;
    public string GainItem;
}
