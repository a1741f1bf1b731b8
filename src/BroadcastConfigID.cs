/// <summary>
/// These values act as config IDs and start at 1.
/// </summary>
public enum BroadcastConfigID
{
    DrawDiaoMei = 1,    // 抽到黄容奖励
    BuyGuoXiang = 2,    // 购买国庆包
    GetSkin = 3,   // 获得时装
    ShiLianChou = 4,     // 使用99抽
}
