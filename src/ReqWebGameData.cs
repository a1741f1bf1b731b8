/*
 * Declares further request and reply pairs for weekly rewards, XiaYuan and HunShi actions, lottery
 * points and rankings, task completion and a HuoDong gift. Each request overrides HttpRequest to
 * set its WEB_MSG_TYPE, plus MustWebServer for two lottery calls, then calls the base method.
 * CreateRequest overrides add typed values as text to the form from base.CreateRequest(). Most
 * reply classes declare nothing of their own. RecGetLotteryRankInfo carries the caller's rank and
 * a list of ranking rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;

#region AppSite Server Api
public class ReqGetWeekDailyReward : ReqWebBase
{
    public ReqGetWeekDailyReward() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_WEEK_DAILY_REWARD;
        base.HttpRequest();
    }

    /// <summary>
    /// This override adds no fields, so the form is exactly what base.CreateRequest() returns.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();

        return req;
    }
}

public class RecGetWeekDailyReward : RecWebBase
{

}

/// <summary>
/// 领取无循环的每周礼！
/// </summary>
public class ReqGetWeekNoLoopDailyReward : ReqWebBase
{
    public ReqGetWeekNoLoopDailyReward() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_WEEK_NOLOOP_DAILY_REWARD;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();

        return req;
    }
}

public class RecGetWeekNoLoopDailyReward : RecWebBase
{

}

public class ReqGetXiaYuan : ReqWebBase
{
    public int xiaYuanId;
    /// <summary>
    /// Unlike the other requests here, the id must be passed to the constructor, because this class
    /// has no parameterless one.
    /// </summary>
    public ReqGetXiaYuan(int _xiaYuanId)
    {
        xiaYuanId = _xiaYuanId;
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GETXIAYUAN_AWARD;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // The key keeps the mixed-case spelling xiaYuanId. For example, an id of 7 is sent as the
        // text 7.
        req.AddField("xiaYuanId", xiaYuanId.ToString());
        return req;
    }

}

public class RecGetXiaYuan : RecWebBase
{

}

public class ReqHunShiHeCheng : ReqWebBase
{
    public int Id;
    /// <summary>
    /// Both the keys and the values are ints. The whole map is posted as a single JSON string
    /// rather than as separate fields.
    /// </summary>
    public System.Collections.Generic.IDictionary<int, int> MatMap;

    public ReqHunShiHeCheng() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_HUNSHI_HECHENG;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("id", this.Id.ToString());
        // Json.NET writes a dictionary as a JSON object with string keys, so {3:2, 5:1} becomes
        // {"3":2,"5":1}. A null MatMap is sent as the text null.
        req.AddField("materialids", Newtonsoft.Json.JsonConvert.SerializeObject(MatMap));
        return req;
    }
}

public class RecHunShiHeCheng : RecWebBase
{

}

public class ReqHunShiXiangQian : ReqWebBase
{
    /// <summary>
    /// HunshiConfigData.HUNSHIINDEXSCHTYPE
    /// </summary>
    public int SystemType;
    /// <summary>
    /// HunshiConfigData.HUNSHIINDEXSCHTYPE
    /// </summary>
    public int SystemSmallType;
    /// <summary>
    /// HunshiConfigData.HUNSHIINDEXLYTYPE 
    /// </summary>
    public int Index;
    public int Id;
    public HunShiType HunshiType;
    public int Exp;

    public ReqHunShiXiangQian() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_HUNSHI_XIANGQIAN;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("systemtype", this.SystemType.ToString());
        req.AddField("systemsmalltype", this.SystemSmallType.ToString());
        req.AddField("index", this.Index.ToString());

        req.AddField("id", this.Id.ToString());
        // HunshiType is cast to int first, so the form carries its numeric value rather than the
        // member name that ToString() on the value itself would produce.
        req.AddField("hunshitype", ((int)this.HunshiType).ToString());
        req.AddField("exp", this.Exp.ToString());
        return req;
    }
}

public class RecHunShiXiangQian : RecWebBase
{

}
#endregion

#region Lottery
public class ReqUpdateLotteryIntegral : ReqWebBase
{
    public int curIntegral;

    public ReqUpdateLotteryIntegral() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_LOTTERY_UPDATE_INTEGRAL;
        // Among the lottery requests, only this one and the rank-list fetch set MustWebServer. The
        // _Local variant below posts the same curintegral key under a different message type and
        // without that flag.
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("curintegral", curIntegral.ToString());
        return req;
    }
}

public class RecUpdateLotteryIntegral : RecWebBase
{

}

public class ReqGetLotteryRankInfo : ReqWebBase
{
    public ReqGetLotteryRankInfo() { }

    public override void HttpRequest()
    {
        MustWebServer = true;
        WebMsgType = WEB_MSG_TYPE.REQ_LOTTERY_GET_INTEGRAL_RANK_LIST;
        base.HttpRequest();
    }
}

public class RecGetLotteryRankInfo : RecWebBase
{
    public int myRank;
    public List<LotteryIntegralRankItemData> rankList;
}

public class LotteryIntegralRankItemData
{
    public int Rank;
    public string NickName;
    public int Integral;
}

public class ReqUpdateLotteryIntegral_Local : ReqWebBase
{
    public int curIntegral;

    public ReqUpdateLotteryIntegral_Local() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_LOTTERY_UPDATE_INTEGRAL_LOCAL;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("curintegral", curIntegral.ToString());
        return req;
    }
}

public class RecUpdateLotteryIntegral_Local : RecWebBase
{

}

public class ReqGetIntegralReward : ReqWebBase
{
    public int IntegralRewardID;

    public ReqGetIntegralReward() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_LOTTERY_GET_INTEGRAL_REWARD;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("integralrewardid", IntegralRewardID.ToString());
        return req;
    }
}

public class RecGetIntegralReward : RecWebBase
{

}

public class ReqUpdateLotterySaveInfo : ReqWebBase
{
    public ReqUpdateLotterySaveInfo() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_LOTTERY_UPDATE_SAVE_INFO;
        base.HttpRequest();
    }
}

public class RecUpdateLotterySaveInfo : RecWebBase
{

}
#endregion

#region report game personal finish task
public class ReqFinishTaskFlag : ReqWebBase
{
    public int TaskId;
    public int TaskAchieveType;
    public int Param1;
    public int Param2;
    public string AdditionalKey;

    public ReqFinishTaskFlag() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_FINISH_TASK_FLAG;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("taskid", TaskId.ToString());
        // The keys mix lowercase taskid with capitalised TaskAchieveType, Param1, Param2 and
        // AdditionalKey, and are sent exactly as spelled.
        req.AddField("TaskAchieveType", TaskAchieveType.ToString());
        req.AddField("Param1", Param1.ToString());
        req.AddField("Param2", Param2.ToString());
        // AdditionalKey must be non-null here, because ToString() is called on it. A null value
        // throws NullReferenceException before the request is returned.
        req.AddField("AdditionalKey", AdditionalKey.ToString());
        return req;
    }

}

public class RecFinishTaskFlag : RecWebBase
{

}
#endregion

#region Daily
public class ReqFinishDailyTaskBoxFlag : ReqWebBase
{
    public int BoxId;

    public ReqFinishDailyTaskBoxFlag() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_FINISH_DAILY_TASK_BOX_FLAG;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("boxid", this.BoxId.ToString());
        return req;
    }

}

public class RecFinishDailyTaskBoxFlag : RecWebBase
{

}

public class ReqGainHuoDongXiaoHaoGift : ReqWebBase
{
    public int HuoDongId;
    public int ItemId;

    public ReqGainHuoDongXiaoHaoGift() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GAIN_HUODONG_XIAOHAO_GIFT;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // Both ids go out as decimal text under lowercase keys.
        req.AddField("huodongid", this.HuoDongId.ToString());
        req.AddField("itemid", this.ItemId.ToString());
        return req;
    }


}

public class RecGainHuoDongXiaoHaoGift : RecWebBase
{

}
#endregion
