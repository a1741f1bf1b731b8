using System.Collections.Generic;

/// <summary>
/// There are two windows. The activity window decides whether it is shown, and DropStartTime to
/// DropEndTime limits when level drops happen.
/// </summary>
public class LevelFesDropActivity : ActivityBase
{
    /// <summary>
    /// 入口按钮文本
    /// </summary>
    public string EntranceBtnName;
    /// <summary>
    /// 活动掉落开始时间
    /// </summary>
    public string DropStartTime;
    /// <summary>
    /// 活动掉落结束时间
    /// </summary>
    public string DropEndTime;
    /// <summary>
    /// 兑换物品ID
    /// </summary>
    public int ExchangeItemID;
    /// <summary>
    /// 不同玩法的掉落信息
    /// </summary>
    public List<FesDropItemInfo> FesDropInfoLst;
    /// <summary>
    /// 兑换商店信息
    /// </summary>
    public FesDropShopInfo ShopInfo;
    /// <summary>
    /// Filtering is handed to HuoDongManager alone.
    /// </summary>
    public override bool FilterActivity()
    {
        if (HuoDongManager.Instance.FilterActivity(this))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// This also passes the manager filter first, and then adds the drop time window check.
    /// </summary>
    public bool FilterActivityWithDropTime()
    {
        if (HuoDongManager.Instance.FilterActivity(this))
        {
            return true;
        }
        //不在活动掉落时间
        if (!HuoDongManager.Instance.IsActivityInTime(DropStartTime, DropEndTime, true))
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Drop settings for one type of level.
/// </summary>
public class FesDropItemInfo
{
    public int LevelSystemType;
    public string ShowRewards;
    /// <summary>
    /// 字符串数组实例 "1;2"
    /// </summary>
    public List<string> FesRewardsLst;

}

/// <summary>
/// The exchange shop shown while the festival is on.
/// </summary>
public class FesDropShopInfo
{
    /// <summary>
    /// 是否开启商店兑换
    /// </summary>
    public bool IsOpen;
    /// <summary>
    /// 兑换列表
    /// </summary>
    public List<FesDropShopItemInfo> ShopItemLst;
}
/// <summary>
/// 兑换商店信息
/// </summary>
public class FesDropShopItemInfo
{
    /// <summary>
    /// 兑换获得的奖品类似星星宝箱的奖励 ：类型 数量 （-1当前兑换的是材料兑换）
    /// </summary>
    public string RewardStr;
    public int CostNum;

    /// <summary>
    /// A parameterless constructor, kept for deserialization.
    /// </summary>
    public FesDropShopItemInfo()
    {

    }

    public FesDropShopItemInfo(string rewardsStr,int costNum)
    {
        RewardStr = rewardsStr;
        CostNum = costNum;
    }

}
