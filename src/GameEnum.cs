/// <summary>
/// None is -1, so World is 0 and ViewportToWorld is 1. Max ends up as 2, the count of real position
/// kinds, and stays last.
/// </summary>
public enum POS_TYPE
{
    None = -1,
    World,
    ViewportToWorld,
    Max,
}

/// <summary>
/// Members have no explicit values, so inserting one anywhere shifts the number of every member
/// after it.
/// </summary>
public enum WpState
{
    None,
    Polish,
    PolishQueue,
    Active,
    Forg,
    ForgQueue,
}

public enum BatteryName
{
    /// <summary>
    /// Counting from 0 gives the last member, powerViolet, the value 14; add new cards at the end.
    /// </summary>
    mediumRed = 0,// 中红色电卡  2
    darkRed,// 深红色电卡，3
    mediumBlue,//中蓝色电卡，5
    darkBlue,// 深蓝色电卡，6
    darkViolet,// 深紫色电卡，8
    shinyGold,// 闪金色电卡，11
    sRedBallInside,//红心电卡，3
    sBlueBallinside,// 蓝心电卡，6
    pvbGold,// (暂时没用，2016年11月07日14:27:47) 玩家vs boss 金色电卡，玩家 VS boss PVB（血量统计） ，注意：只限新手关卡使用！玩家vsboss 新手关卡无电池机制
    pvpRedBallInside,// 红心电卡 (暂时没用，2016年11月07日14:27:51)玩家vs胜负制 
    shinyBlackGold,// 闪金黑卡，暗黑色，11   (暂时没用，2016年11月07日14:28:01)
    noPowerRed,// 无电红卡
    noPowerBlue,//无电蓝卡
    noPowerFinal,//无电终结卡（金卡）
    powerViolet

}
