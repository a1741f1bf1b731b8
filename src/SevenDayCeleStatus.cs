/// <summary>
/// 七日活动状态
/// </summary>
public enum SevenDayCeleStatus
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
