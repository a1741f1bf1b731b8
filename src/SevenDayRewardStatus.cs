/// <summary>
/// 七日奖励领取状态
/// </summary>
public enum SevenDayRewardStatus
{
    /**
     *  未达成
     **/
    UnFinish = 0,

    /**
     *  已领取
     **/
    Finish,

    /**
     *  可领取
     **/
    CanGet
};
