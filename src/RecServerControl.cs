using System.Collections.Generic;

/// <summary>
/// The server's reply to ReqServerControl. It carries every activity, switch and announcement that
/// the client gates on.
/// </summary>
public class RecServerControl : RecWebBase
{
    /// <summary>
    /// 公告
    /// </summary>
    public Announcement Announcement;
    /// <summary>
    /// 兑换活动列表
    /// </summary>
    public List<ExchangeActivity> ExchangeActivityList;
    /// <summary>
    /// 投资基金活动列表
    /// </summary>
    public List<FundActivity> FundActivityList;
    /// <summary>
    /// 多天登录活动
    /// </summary>
    public MultiDayLoginActivity MultiDayLoginActivity;
    /// <summary>
    /// 消费获得活动
    /// </summary>
    public List<ConsumeGainActivity> ConsumeGainActivity;
    /// <summary>
    /// 连续充值活动
    /// </summary>
    public List<ContinueChargeActivity> ContinueChargeActivityList;
    /// <summary>
    /// 累计充值活动
    /// </summary>
    public List<AccumulateChargeActitivy> AccumulateChargeList;
    /// <summary>
    /// 福利-抽奖活动 - 1.0
    /// </summary>
    public LotteryActivity LotteryActivity;
    /// <summary>
    /// 关卡掉落节日活动
    /// </summary>
    public LevelFesDropActivity FesDropActivity;
    /// <summary>
    /// 单笔充值活动
    /// </summary>
    public SingleChargeActivity SingleChargeActivity;

    /// <summary>
    /// 福利-抽奖活动-2.0
    /// </summary>
    public NewLotteryActivity NewLotteryActivity ;

 
    /// <summary>
    /// 每个用户一天只有一次机会
    /// </summary>
    public GiftPack GiftPack = new GiftPack();
    /// 可以无限领取
    public List<HuoDong> HuoDong = new List<HuoDong>();
    /// <summary>
    /// 是否可以无限登录
    /// </summary>
    [System.Obsolete("use SwitchControl.CouldLogin instead")]
    public int CouldLogin = 1;   
    /// <summary>
    /// 开关控制
    /// </summary>
    public SwitchControl SwitchControl = new SwitchControl();
    /// <summary>
    /// tag设置
    /// </summary>
    public UserTag UserTag = new UserTag();
    /// <summary>
    /// 活动限时折扣
    /// </summary>
    public List<RedPacket> RedPacket = new List<RedPacket>();
    /// <summary>
    /// 活动-DLC秘境
    /// </summary>
    public BigLiBaoActivity BigLiBaoActivity;

    /// <summary>
    /// 活动-新年登录活动
    /// </summary>
    public NewYearCeleActivity SevenDayCeleActivity;
}
