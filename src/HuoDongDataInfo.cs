/*
 * Defines the client-side data for server-configured activities, the request and reply pairs
 * exchanged with the web server, and ReqWebBase, which sends those requests. Each Req class sets
 * its WEB_MSG_TYPE in HttpRequest and then calls base.HttpRequest. The base drops a request whose
 * type is already in flight; otherwise it either rebroadcasts the request locally or builds a POST
 * through CreateRequest, signs the fields with an MD5 hash and sends it. Subclass CreateRequest
 * overrides call the base first and then append their own fields, so every request carries the
 * common identity fields. Replies come back through OnRequestFinished, which strips a length
 * prefix, deserializes the body, applies returned items, broadcasts the result under the
 * message-type name and runs the success or failure callback. The activity classes decide
 * visibility in FilterActivity from server-control state and the time window, and report red-point
 * state in CheckRedPoint.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Reflection;
using System.Linq;
using System.Collections;
using PG;

/// <summary>
/// Holds a gift id and a gold threshold as a pair chosen once, at construction, from
/// ConfigManager's NotNetworkAlsoExcited flag; changing the flag later does not affect an existing
/// instance.
/// </summary>
public class GiftPack
{
    public int NotEnoughGold;
    public int GiftId;

    public GiftPack()
    {
        // With the flag set, both values are fixed literals; otherwise the gift id is taken from
        // Common.NoControlBigGiftBagId.
        if (ConfigManager.Instance.NotNetworkAlsoExcited)
        {
            NotEnoughGold = 15;
            GiftId = 100;
        }
        else
        {
            NotEnoughGold = 17;
            GiftId = Common.NoControlBigGiftBagId;
        }
    }
}

/// <summary>
/// 活动活动配置结构体
/// 2017.3.23
/// </summary>
public class HuoDong
{
    /// <summary>
    /// 活动Id
    /// </summary>
    public int Id;

    /// <summary>
    /// 活动类型，支持网页/跳转到UI
    /// </summary>
    public string ActivityType;

    /// <summary>
    /// 开始时间
    /// </summary>
    public string StartTime;

    /// <summary>
    /// 结束时间
    /// </summary>
    public string EndTime;
    
    /// <summary>
    /// 展示的图片
    /// </summary>
    public string BgImg;

    /// <summary>
    /// 活动跳转界面
    /// </summary>
    public string JumpToUI;

    /// <summary>
    /// 活动跳转界面触发区域
    /// </summary>
    public string UITriggerArea;

    /// <summary>
    /// 如果是网页，加载的网页路径
    /// </summary>
    public string WebUrl;

    /// <summary>
    /// 活动列表标题
    /// </summary>
    public string Title;

    /// <summary>
    /// 活动描述
    /// </summary>
    public string Description;

    /// <summary>
    /// 活动在主界面的弹窗逻辑
    /// </summary>
    public int PopType;

    /// <summary>
    /// 弹窗，为登录界面控制
    /// </summary>
    public int PopIndex;

    /// <summary>
    /// 这个字段预留，两个标题页签暂时按优先级走
    /// </summary>
    public bool isSingleTab;

    /// <summary>
    /// 活动展示风格，如果是界面入口，影响在大厅选择标题的展示位置
    /// 1(默认)表示界面图标类型
    /// 2表示跳转Web的大图类型
    /// </summary>
    public int HuoDongStyle;

    /// <summary>
    /// 活动Cli读取的Id
    /// </summary>
    public int CliID;
}

/// <summary>
/// ServerStatus starts at 1 through its initializer, so an instance whose field is never assigned
/// reads as status 1.
/// </summary>
public class UserTag
{    
    /// <summary>
    /// 为1这个角色存在被封禁情况
    /// </summary>
    public int BlackListType;

    /// <summary>
    /// 设备改变标签
    /// 0为默认，设备没有改变
    /// 1为设备改变
    /// </summary>
    public int DeviceChanged;

    /// <summary>
    /// 设备改变后的合服fastLogin登陆密码
    /// </summary>
    public string Pwd;

    /// <summary>
    /// 用户服务器id
    /// </summary>
    public int ServerID;

    /// <summary>
    /// 玩家所属服务器名称
    /// </summary>
    public string ServerName;

    /// <summary>
    /// 服务器状态：0维护，1开服，2满员，3新服
    /// </summary>
    public int ServerStatus = 1;

    public UserTag()
    {
        BlackListType = 0;
        DeviceChanged = 0;
    }
}
#region 累积充值活动

/// <summary>
/// 历史累积充值类型活动
/// 2017.3.24
/// </summary>
public class AccumulateChargeActitivy : ActivityBase
{
    /// <summary>
    /// 奖励列表
    /// </summary>
    public List<AccumulateChargeActivityAwards> Awards = new List<AccumulateChargeActivityAwards>();

    public AccumulateChargeActitivy()
    {
    }

    /// <summary>
    /// Returns true to hide the activity when server control has not been received or requested
    /// yet, when the configured Id is 0, or when HuoDongManager.IsActivityInTime says the current
    /// time is outside StartTime to EndTime. Only an activity that passes all of these checks
    /// returns false. The same test is repeated in SingleChargeActivity, LotteryActivity,
    /// NewLotteryActivity and BigLiBaoActivity, so a change to the rule must be made in each of
    /// them.
    /// </summary>
    public override bool FilterActivity()
    {
        if (ProxyUser.Instance.RecServerControl == null || !ProxyUser.Instance.HasReqServerControl || ActivityInfo.Id == 0)
        {
            return true;
        }
        if (!Singleton<HuoDongManager>.Instance.IsActivityInTime(ActivityInfo.StartTime, ActivityInfo.EndTime, true))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Red-point state is the daily-task check for ChongZhiTask, keyed by CliID as a decimal
    /// string; for example, CliID 12 passes "12".
    /// </summary>
    public override bool CheckRedPoint()
    {
        return RedPointMonitor.DailyTask(DailyTaskType.ChongZhiTask, ActivityInfo.CliID.ToString());
    }
}

#endregion

#region 单笔充值活动
/// <summary>
/// One row of a single-charge activity. Rewards and Description stay as raw strings.
/// </summary>
public class SingleChargeItemInfo
{
    public int ID;
    public int BuyDataID;
    public int TotalChargeCount;

    public string Rewards;
    public string Description;
}

public class SingleChargeActivity : ActivityBase
{
    /// <summary>
    /// This list is not initialized here, so it stays null until deserialization or a caller fills
    /// it.
    /// </summary>
    public List<SingleChargeItemInfo> SingleChargeList;
    public SingleChargeActivity()
    {
        
    }

    /// <summary>
    /// Uses the same hide rule as AccumulateChargeActitivy: true means the activity is not shown.
    /// </summary>
    public override bool FilterActivity()
    {
        if (ProxyUser.Instance.RecServerControl == null || !ProxyUser.Instance.HasReqServerControl || ActivityInfo.Id == 0)
        {
            return true;
        }
        if (!Singleton<HuoDongManager>.Instance.IsActivityInTime(ActivityInfo.StartTime, ActivityInfo.EndTime, true))
        {
            return true;
        }
        return false;
    }

    public override bool CheckRedPoint()
    {
        // Red-point state comes entirely from RedPointMonitor.HuoDongSingleCharge and does not
        // read SingleChargeList.
        return RedPointMonitor.HuoDongSingleCharge();
    }
}

#endregion

#region 每日可调整活动
/// <summary>
/// Pairs one daily activity's settings with its award list. Both fields start null.
/// </summary>
public class AdjustableDailyActivity
{
    /// <summary>
    /// 活动信息
    /// </summary>
    public DailyActivityInfo ActivityInfo;

    /// <summary>
    /// 每日活动奖励
    /// </summary>
    public List<DailyActivityAwards> Awards;
}

/// <summary>
/// One reward tier. ChargeNum is a float threshold and Awards is an unparsed string.
/// </summary>
public class AccumulateChargeActivityAwards
{
    /// <summary>
    /// id
    /// </summary>
    public int Id;

    /// <summary>
    /// 充值数
    /// </summary>
    public float ChargeNum;

    /// <summary>
    /// 奖励
    /// </summary>
    public string Awards;

    public AccumulateChargeActivityAwards()
    {
    }
}

/// <summary>
/// ST and ET hold the start and end times as strings rather than DateTime values, unlike
/// RecShakeRankList.
/// </summary>
public class DailyActivityInfo
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;

    /// <summary>
    /// 开始时间
    /// </summary>
    public string ST;

    /// <summary>
    /// 结束时间
    /// </summary>
    public string ET;

    /// <summary>
    /// 使用英雄
    /// </summary>
    public DailyActivityUseCharacters Character;

    /// <summary>
    /// 活动模式
    /// </summary>
    public DailyActivityMode GameMode;

    public DailyActivityInfo()
    {
        
    }
}

public class DailyActivityAwards
{
    /// <summary>
    /// 奖励Id
    /// </summary>
    public int Id;

    /// <summary>
    /// 次数
    /// </summary>
    public int Modenum;

    /// <summary>
    /// 奖励详情
    /// </summary>
    public string Awards;

    public DailyActivityAwards()
    {
        
    }
}
#endregion

#region 点金之手

/// <summary>
/// 点金之手活动
/// 2017.4.3
/// </summary>
public class LotteryActivity : ActivityBase
{
    /// <summary>
    /// 活动属性描述
    /// </summary>
    public string ActivityTitle;

    /// <summary>
    /// Prize rows for the draw, each carrying its own Weight. The list is null until assigned.
    /// </summary>
    public List<LotteryInfoItem> LotteryInfoItems;

    public List<LotteryIntegralRewardItem> LotteryIntegralRewardItems;

    /// <summary>
    /// Uses the shared hide rule. This class does not override CheckRedPoint, unlike the other
    /// activity classes here.
    /// </summary>
    public override bool FilterActivity()
    {
        if (ProxyUser.Instance.RecServerControl == null || !ProxyUser.Instance.HasReqServerControl || ActivityInfo.Id == 0)
        {
            return true;
        }
        if (!Singleton<HuoDongManager>.Instance.IsActivityInTime(ActivityInfo.StartTime, ActivityInfo.EndTime, true))
        {
            return true;
        }
        return false;
    }
}

public class LotteryInfoItem
{
    public int Id;

    public string Rewards;

    public int Weight;

    /// <summary>
    /// There is no parameterless constructor, so every instance is created with a weight; Id and
    /// Rewards keep their defaults until set.
    /// </summary>
    public LotteryInfoItem(int weight)
    {
        Weight = weight;
    }
}

public class LotteryIntegralRewardItem
{
    public int Id;

    public int Integral;

    public string Rewards;
}

#endregion 点金之手

#region 元宵（新·点金之手）
/// <summary>
/// 元宵查活动
/// </summary>
public class NewLotteryActivity : ActivityBase
{
    /// <summary>
    /// 活动属性描述
    /// </summary>
    public string ActivityTitle;

    /// <summary>
    /// Holds NewLotteryRewardItem rows, not LotteryIntegralRewardItem rows, even though the field
    /// has the same name as in LotteryActivity.
    /// </summary>
    public List<NewLotteryRewardItem> LotteryIntegralRewardItems;
    /// <summary>
    /// 过滤
    /// </summary>
    /// <returns><c>true</c> if this instance filter activity; otherwise, <c>false</c>.</returns>
    public override bool FilterActivity()
    {
        if (ProxyUser.Instance.RecServerControl == null || !ProxyUser.Instance.HasReqServerControl || ActivityInfo.Id == 0)
        {
            return true;
        }
        if (!Singleton<HuoDongManager>.Instance.IsActivityInTime(ActivityInfo.StartTime, ActivityInfo.EndTime, true))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 红点检查
    /// </summary>
    /// <returns><c>true</c> if this instance check red point; otherwise, <c>false</c>.</returns>
    public override bool CheckRedPoint()
    {
        // Red-point state comes from RedPointMonitor.ZhaoMuHandle rather than from a check on this
        // instance's data.
        return RedPointMonitor.ZhaoMuHandle();
    }
}

public class NewLotteryRewardItem
{
    public int Id;

    public int Count;

    public string Rewards;
}
#endregion 元宵（新·点金之手）
#region 大礼包

/// <summary>
/// 大礼包活动
/// </summary>
public class BigLiBaoActivity : ActivityBase
{
    /// <summary>
    /// 活动属性描述
    /// </summary>
    public string ActivityTitle;

    /// <summary>
    /// Null until assigned. Each item carries a BuyId and a type alongside its reward string.
    /// </summary>
    public List<BigLiBaoRewardItem> BigLiBaoRewardItems;

    public override bool FilterActivity()
    {
        if (ProxyUser.Instance.RecServerControl == null || !ProxyUser.Instance.HasReqServerControl || ActivityInfo.Id == 0)
        {
            return true;
        }
        if (!Singleton<HuoDongManager>.Instance.IsActivityInTime(ActivityInfo.StartTime, ActivityInfo.EndTime, true))
        {
            return true;
        }
        return false;
    }

    public override bool CheckRedPoint()
    {
        // Red-point state is delegated wholly to RedPointMonitor.BigLiBao.
        return RedPointMonitor.BigLiBao();
    }
}

/// <summary>
/// A plain time window with string times. Nothing in this class keeps IsStart consistent with
/// StartTime and EndTime.
/// </summary>
public class SevenDayCeleActivity
{
    public int Id;

    public string StartTime;

    public string EndTime;

    public bool IsStart;
}

/// <summary>
/// Same shape as SevenDayCeleActivity, but without the IsStart flag.
/// </summary>
public class NewYearCeleActivity
{
    public int Id;

    public string StartTime;

    public string EndTime;
}

#endregion 大礼包

public class BigLiBaoRewardItem
{
    public int Id;

    public int type;

    public int Count;

    public int BuyId;

    public string Rewards;

    public string Description;
}

/// <summary>
/// 摇一摇活动
/// </summary>

#region class - ReqShakeFree

public class ReqShakeFree : ReqWebBase
{
    /// <summary>
    /// Stored as a float although the constructor takes an int, so ToString yields the float's
    /// text; for example, 500 is sent as "500".
    /// </summary>
    public float getSilver;

    public ReqShakeFree(int _getSilver)
    {
        getSilver = _getSilver;
    }

    /// <summary>
    /// The message type must be set before base.HttpRequest, because the base uses it for the
    /// in-flight check and the opc field. MustWebServer stays false here, so when the web-server
    /// monitor is on, this request is rebroadcast locally instead of sent over HTTP.
    /// </summary>
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_SHAKEDATA_FREE;
        base.HttpRequest();
    }

    /// <summary>
    /// Base fields are added first, then getSilver. The hash is computed after CreateRequest
    /// returns, so it covers this field too.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        request.AddField("getSilver", getSilver.ToString());
        return request;
    }
}

#endregion

#region class - RecShakeFree

public class RecShakeFree : RecWebBase
{
}

#endregion

#region class - ReqOpenShakeTree

public class ReqOpenShakeTree : ReqWebBase
{
    public ReqOpenShakeTree()
    {
    }

    public override void HttpRequest()
    {
        // MustWebServer forces the real HTTP path even when the web-server monitor is enabled.
        MustWebServer = true;
        WebMsgType = WEB_MSG_TYPE.REQ_OPEN_SHAKETREE;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // Adds the client version and the channel from CallJavaManager.GetTDAppChannel to the base
        // fields.
        request.AddField("version", ConfigManager.Instance.Version);
        request.AddField("ch", CallJavaManager.Instance.GetTDAppChannel());
        return request;
    }
}

#endregion

#region class - RecOpenShakeTree

/// <summary>
/// Reply for opening the shake tree. RateMap is keyed by int and stays null if the reply omits it.
/// </summary>
public class RecOpenShakeTree : RecWebBase
{
    /// <summary>
    /// 是否开启排行榜
    /// </summary>
    public bool CanOpenRank;

    /// <summary>
    /// 折扣.暂没用
    /// </summary>
    public float Discount;

    /// <summary>
    /// 摇树倍数 c. 
    ///  x= 24398567+ 13 *c，计算得到的结果就是摇树银币获得量（金币数量也可以用这个公式计算，前提是获得的金币数量<=4秒钟客户端计算器数值差额（包括暴击倍数和各种技能倍数），如果超过则按照4秒计算器时间差额结算）
    /// </summary>
    public float Rate;

    /// <summary>
    /// 前十次倍数
    /// </summary>
    public Dictionary<int, float> RateMap;

    public int ActivityId;

    public RecOpenShakeTree()
    {
    }
}

#endregion

#region class - ReqShakeExpend

public class ReqShakeExpend : ReqWebBase
{
    public int shakeNumber;
    public float getSilver;
    public float expendGold;

    public ReqShakeExpend(int _shakeNumber, float _getSilver, float _expendGold)
    {
        shakeNumber = _shakeNumber;
        getSilver = _getSilver;
        expendGold = _expendGold;
    }

    public override void HttpRequest()
    {
        // With both flags set, the request always takes the HTTP path, and ForceReq sends it even
        // while another REQ_SEND_SHAKEDATA is in flight, so several shake submissions can overlap.
        MustWebServer = true;
        ForceReq = true;
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_SHAKEDATA;
        base.HttpRequest();
    }

    /// <summary>
    /// Each number is converted with ToString before AddField, and the version is appended after
    /// the three shake values.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        request.AddField("shakeNumber", shakeNumber.ToString());
        request.AddField("getSilver", getSilver.ToString());
        request.AddField("expendGold", expendGold.ToString());
        request.AddField("version", ConfigManager.Instance.Version);
        return request;
    }
}

#endregion

#region class - RecShakeExpend

public class RecShakeExpend : RecWebBase
{
    /// <summary>
    /// 上次摇树的次数
    /// </summary>
    public int ShakeCnt;

    public RecShakeExpend()
    {
    }
}

#endregion

#region class - ReqFinishShakeTreeBoxFlag

/// <summary>
/// Set AwardBoxId before calling HttpRequest; it defaults to 0 and is sent as "awardBoxId".
/// </summary>
public class ReqFinishShakeTreeBoxFlag : ReqWebBase
{
    public int AwardBoxId;

    public ReqFinishShakeTreeBoxFlag()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_FINISH_SHAKE_TREE_BOX_FLAG;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        request.AddField("awardBoxId", AwardBoxId.ToString());
        return request;
    }
}

#endregion

#region class - RecFinishShakeTreeBoxFlag

public class RecFinishShakeTreeBoxFlag : RecWebBase
{
}

#endregion

#region class - ReqFinishShakeTreeLevelBoxFlag

/// <summary>
/// Same shape as ReqFinishShakeTreeBoxFlag but with its own message type, so one request of each
/// kind can be in flight at the same time.
/// </summary>
public class ReqFinishShakeTreeLevelBoxFlag : ReqWebBase
{
    public int AwardBoxId;

    public ReqFinishShakeTreeLevelBoxFlag()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_FINISH_SHAKE_TREE_LEVELBOX_FLAG;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        request.AddField("awardBoxId", AwardBoxId.ToString());
        return request;
    }
}

#endregion

#region class - RecFinishShakeTreeLevelBoxFlag

public class RecFinishShakeTreeLevelBoxFlag : RecWebBase
{
}

#endregion

#region class - ReqShakeUseZhaoCaiTie

/// <summary>
/// Set ItemTypeId before sending; it goes out as "itemTypeId".
/// </summary>
public class ReqShakeUseZhaoCaiTie : ReqWebBase
{
    public int ItemTypeId;

    public ReqShakeUseZhaoCaiTie()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_USE_ZHAOCAITIE;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        request.AddField("itemTypeId", ItemTypeId.ToString());
        return request;
    }
}

#endregion

#region class - RecShakeUseZhaoCaiTie

public class RecShakeUseZhaoCaiTie : RecWebBase
{
    public int ItemTypeId;

    public RecShakeUseZhaoCaiTie()
    {
    }
}

#endregion

#region class - ReqShakeRankList

/// <summary>
/// ActivityId is sent under the short field name "acid".
/// </summary>
public class ReqShakeRankList : ReqWebBase
{
    /// <summary>
    /// 活动Id
    /// </summary>
    public int ActivityId;

    public ReqShakeRankList()
    {
    }

    public override void HttpRequest()
    {
        // Always sent over HTTP, even when the web-server monitor is on.
        MustWebServer = true;
        WebMsgType = WEB_MSG_TYPE.REQ_SHAKETREE_RANK_LIST;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        request.AddField("acid", ActivityId.ToString());
        return request;
    }
}

#endregion

#region class - ShakeRandInfo

public class ShakeRandInfo
{
    /// <summary>
    /// 玩家Id
    /// </summary>
    public int uid;

    /// <summary>
    /// 玩家排名
    /// </summary>
    public int UserRank;

    /// <summary>
    /// 排行用户名
    /// </summary>
    public string UserName;

    /// <summary>
    /// 玩家获得银币
    /// </summary>
    public int GetSilver;

    /// <summary>
    /// The constructor does not take uid, so uid stays 0 unless it is set afterwards.
    /// </summary>
    public ShakeRandInfo(int _rank, string _name, int _getSilver)
    {
        UserRank = _rank;
        UserName = _name;
        GetSilver = _getSilver;
    }
}

#endregion

#region class - ShakeAwardInfo

public class ShakeAwardInfo
{
    /// <summary>
    /// 排名
    /// </summary>
    public string AwardRank;

    /// <summary>
    /// 奖励
    /// </summary>
    public string RankReward;
}

#endregion

#region class - RecShakeRankList

/// <summary>
/// StartTime and EndTime are DateTime values here, unlike the string times used by the activity
/// classes. RankList and AwardList stay null if the reply omits them.
/// </summary>
public class RecShakeRankList : RecWebBase
{
    public int UserRank;
    public int UserGetSilver;
    public DateTime StartTime;
    public DateTime EndTime;

    public int NeedSilver;

    public List<ShakeRandInfo> RankList;

    public List<ShakeAwardInfo> AwardList;
}

#endregion

#region class - ReqSingleChangeMember

/// <summary>
/// The three card ids are sent as curcard1, curcard2 and curcard3.
/// </summary>
public class ReqSingleChangeMember : ReqWebBase
{
    public int CurCard1;
    public int CurCard2;
    public int CurCard3;

    public ReqSingleChangeMember()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SINGLEGAME_CHANGEMEMBER;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        request.AddField("curcard1", CurCard1.ToString());
        request.AddField("curcard2", CurCard2.ToString());
        request.AddField("curcard3", CurCard3.ToString());
        return request;
    }
}

#endregion

#region class - RecSingleChangeMember

public class RecSingleChangeMember : RecWebBase
{
}

#endregion

#region class ReqResourceLevelInfo
public class ReqResourceLevelInfo : ReqWebBase
{
    public ReqResourceLevelInfo()
    {
    }
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO;
        base.HttpRequest();
    }
    /// <summary>
    /// Adds nothing beyond the common base fields.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        
        return request;
    }
}
#endregion
#region RecResourceLevelInfo
public class RecResourceLevelInfo : RecWebBase, ICloneable
    
{
    public List<RescouceLevelInfo> info;
    public RecResourceLevelInfo()
    {
    }
    /// <summary>
    /// The explicit ICloneable implementation forwards to the typed Clone, so a caller holding the
    /// concrete type gets a RecResourceLevelInfo without a cast.
    /// </summary>
    object ICloneable.Clone()
    {
        return this.Clone();
    }

    public RecResourceLevelInfo Clone()
    {
        // MemberwiseClone makes a shallow copy: the clone shares the same info list, so changes
        // made through one object are visible through the other.
        return (RecResourceLevelInfo)this.MemberwiseClone();
    }
}
public class RescouceLevelInfo
{
    public int type;//1.金币探宝 2.钻石探宝3.昊天塔体力上限+1 4.领主觉醒扫荡3次
    public string lasttime;//金币探宝 stageType = 2领主觉醒 = 3昊天塔体力上限+1 = 4钻石探宝 = 5猎妖记     
    public int leftnum;
}
#endregion RecResourceLevelInfo

#region class - RqeResetStageNum

public class ReqResetStageNum : ReqWebBase
{
    /// <summary>
    /// 关卡id
    /// </summary>
    public int StageId;

    public int CostGold;

    public ReqResetStageNum()
    {
        
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_RESET_STAGE_NUM;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // StageId and CostGold are sent as stageid and costgold.
        request.AddField("stageid", StageId.ToString());
        request.AddField("costgold", CostGold.ToString());
        return request;
    }
}

#endregion

public class RecResetStageNum : RecWebBase
{
    
}

/// <summary>
/// 更新竞技场请求和返回
/// </summary>
#region class - ReqStartPvp

public class ReqStartPvp : ReqWebBase
{
    public bool MatchReal;

    public ReqStartPvp()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_START_PVP;
		MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // bool.ToString gives "True" or "False", and that text is what the matchreal field
        // carries.
        request.AddField("matchreal", MatchReal.ToString());
        request.AddField("version", ConfigManager.Instance.Version);
        // In PRD the value is the ServerName of the object obtained through Ex.GetObject;
        // otherwise a fixed literal is sent.
        request.AddField("photonapplication", ConfigManager.Instance.PRD ? Ex.GetObject(DataManager.NetworkData, 1).ServerName : "CondorHeroesDev");

        return request;
    }
}

#endregion

#region class - RecStartPvp

/// <summary>
/// PvpServer and joinroomdata are filled by deserialization and stay null when the reply omits
/// them.
/// </summary>
public class RecStartPvp : RecWebBase
{
    public PvpServerInfo PvpServer;

    public string joinroomdata;
}

public class PvpServerInfo
{
    public PvpServerInfo()
    {
    }

    /// <summary>
    ///     真正的roomId
    /// </summary>
    public string SessionId { get; set; }

    /// <summary>
    ///     远程结果
    /// </summary>
    public int OpResult { get; set; }

    /// <summary>
    ///     服务器IP
    /// </summary>
    public string RoomIp { get; set; }
}

#endregion

#region class - ReqUnPickHunShi

public class ReqUnPickHunShi : ReqWebBase
{
    public int Id;

    public ReqUnPickHunShi()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_HUNSHI_UN_PICK;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // Id is sent under the field name "id".
        request.AddField("id", Id.ToString());
        return request;
    }
}

#endregion

#region class - RecUnPickHunShi

public class RecUnPickHunShi : RecWebBase
{
}

#endregion

#region class - ReqUnlockBaoYiCard

public class ReqUnlockBaoYiCard : ReqWebBase
{
    public int UnlockCardId;
    public int CostItemId;
    public int NeedNum;

    public ReqUnlockBaoYiCard()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_UNLOCK_BAOYI_CARD;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // The unlock target, the cost item and the required count are sent as three separate
        // fields.
        request.AddField("unlockcardid", UnlockCardId.ToString());
        request.AddField("costitemid", CostItemId.ToString());
        request.AddField("neednum", NeedNum.ToString());
        return request;
    }
}

#endregion

#region class - RecUnlockBaoYiCard

public class RecUnlockBaoYiCard : RecWebBase
{
}

#endregion

#region class - ReqUnlockLover

public class ReqUnlockLover : ReqWebBase
{
    public int LoverId;

    public ReqUnlockLover()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_UNLOCK_LOVER;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // The field name "loveid" differs from the member name LoverId.
        request.AddField("loveid", LoverId.ToString());
        return request;
    }
}

#endregion

#region class - RecUnlockLover

public class RecUnlockLover : RecWebBase
{
}

#endregion

#region class - ReqUseTiLi

public class ReqUseTiLi : ReqWebBase
{
    public int TiLi;

    public ReqUseTiLi()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_USE_TILI;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // TiLi is sent as the "tili" field.
        request.AddField("tili", TiLi.ToString());
        return request;
    }
}

#endregion

#region class - RecUseTiLi

public class RecUseTiLi : RecWebBase
{
}

#endregion

#region class - ReqBuyVipGiftBag

public class ReqBuyVipGiftBag : ReqWebBase
{
    public int vipGiftBagID;

    public ReqBuyVipGiftBag()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_BUY_VIP_GIFT_BAG;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // The gift bag id is sent as "vipgiftbagid".
        request.AddField("vipgiftbagid", vipGiftBagID.ToString());
        return request;
    }
}

#endregion

#region class - RecBuyVipGiftBag

public class RecBuyVipGiftBag : RecWebBase
{
}

#endregion

#region class - ReqUpdateVipResetCount

/// <summary>
/// Does not override CreateRequest, so only the common base fields and the hash are sent.
/// </summary>
public class ReqUpdateVipResetCount : ReqWebBase
{
    public ReqUpdateVipResetCount()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_UPDATE_VIP_RESET_COUNT;
        base.HttpRequest();
    }
}

#endregion

#region class - RecUpdateVipResetCount

public class RecUpdateVipResetCount : RecWebBase
{
}

#endregion

#region ReqBecomeVip

/// <summary>
/// Overrides neither HttpRequest nor CreateRequest, so sending it uses the base behaviour
/// unchanged.
/// </summary>
public class ReqBecomeVip : ReqWebBase
{
    public int VipType;
}

#endregion

#region RecBecomeVip

public class RecBecomeVip : RecWebBase
{
}

#endregion


// 聚和网络相关的。
// 访问web的基类
/// <summary>
/// 请求基类
/// </summary>

public class ReqWebBase
{
    //正在请求中的请求

    public static List<WEB_MSG_TYPE> RequestingMsgTypes = new List<WEB_MSG_TYPE>();

    /// <summary>
    /// Static and shared by every request, so only the timer of the most recently started HTTP
    /// request is tracked.
    /// </summary>
    public static int TimeOutIndex = 0;

    /// <summary>
    ///     协议
    /// </summary>
    public WEB_MSG_TYPE WebMsgType;

    /// <summary>
    ///     gamedat
    /// </summary>
    public string gamedata = string.Empty;

    /// <summary>
    ///     userId
    /// </summary>
    public int UserId;

    /// <summary>
    ///     服务器ID
    /// </summary>
    public int ServerID;

    /// <summary>
    ///     强制请求
    /// </summary>
    public bool ForceReq;

    /// <summary>
    ///     成功回调
    /// </summary>
    public Callback ReqSuccessCallback;

    /// <summary>
    /// 失败回调、将请求失败的状态码抛出
    /// </summary>
    public Action<int> ReqFailedCallback;

    /// <summary>
    ///     必要请求Web
    /// </summary>
    public bool MustWebServer;

    /// <summary>
    ///     初始化时userId为0
    /// </summary>
    public bool InitUserId;

    /// <summary>
    /// The last request built by HttpRequest, kept so that ReqFailed can abort and dispose it.
    /// CreateRequest uses a local variable with the same name.
    /// </summary>
    private BestHTTP.HTTPRequest request;

    /// <summary>
    /// The URL chosen by the most recent CreateRequest call.
    /// </summary>
    private string _tempPath;

    /// <summary>
    ///     发送请求
    /// </summary>
    public virtual void HttpRequest()
    {
        //判断是否该协议在请求中
        if (RequestingMsgTypes.Contains(WebMsgType) && !ForceReq)
        {
            // A second request of the same type, sent while one is pending, returns here with no
            // callback unless ForceReq is set.
            return;
        }
        else
        {
            // A forced request can arrive with its type already listed; this check keeps a single
            // entry, so the first reply of that type clears the entry for all of them.
            if (!RequestingMsgTypes.Contains(WebMsgType))
            {
                RequestingMsgTypes.Add(WebMsgType);
            }
        }

        ServerID = ProxyUser.Instance.ServerId;

        // With the monitor on and the request not pinned to the web server, no HTTP call is made.
        // The request is broadcast as "Web_" plus the type name, for example "Web_REQ_USE_TILI".
        // UserId is filled here because CreateRequest, which normally sets it, is skipped on this
        // path.
        if (ConfigManager.Instance.WebServerMonitor && !MustWebServer)
        {
            if (!InitUserId)
            {
                UserId = ProxyUser.Instance.UserId;
            }
            else
            {
                UserId = -1;
            }
            global::Broadcast.BroadcastMsg.Instance.Broadcast<ReqWebBase>("Web_" + WebMsgType.ToString(), this);
        }
        else
        {
            //如果请求失败，则计时器在6秒后直接返回失败
            GameRunningData.Instance.RemoveTimer(TimeOutIndex);
            // A 6-second game timer calls TimeOut, which goes through OnRequestFinished(null,
            // null) and ends in ReqFailed(0). BestHTTP's own timeouts are 10 seconds, so this
            // timer normally fires first. The previous index is removed first, leaving one pending
            // timeout at a time.
            TimeOutIndex = GameRunningData.Instance.Timer(6f, new Callback(TimeOut), false);
         
            request = this.CreateRequest();

            // Hashing runs after CreateRequest so it covers both base and subclass fields. Any
            // field added after this point would not be part of the hash.
            _calcMd5Field(ref request);
            
            // CreateRequest returns null when no URL is configured; nothing is then sent, and the
            // timer becomes the only route to completion.
            if (request != null)
            {
                request.Send();
            }
        }
    }

    /// <summary>
    /// Adds a "hash" field computed over the values of all current fields, ordered by field name.
    /// </summary>
    void _calcMd5Field(ref BestHTTP.HTTPRequest request)
    {
        if (request == null)
        {
            return;
        }
        
        BestHTTP.Forms.HTTPFormBase fieldList = request.GetFields();
        if (fieldList == null)
        {
            return;
        }

        // SortedList orders the fields by name with the default string comparer, which makes the
        // hash independent of the order of AddField calls. A repeated field name makes Add throw.
        SortedList<string, string> sortDicFieldList = new SortedList<string, string>();
        for (int i = 0; i < fieldList.Fields.Count; i++)
        {
            sortDicFieldList.Add(fieldList.Fields[i].Name, fieldList.Fields[i].Text);
        }

        string md5Str = string.Empty;
        foreach (var keyItem in sortDicFieldList)
        {
            // Only values are concatenated, not names. For example, fields opc=12 and userid=7
            // sort as opc, userid and give "127" before the key is appended.
            md5Str += keyItem.Value;
        }

        // Constant.SECRET_KEY is appended to the concatenated values before hashing with the
        // Md5Hash extension.
        string md5Out = (md5Str + Constant.SECRET_KEY).Md5Hash();
        
        request.AddField("hash", md5Out);
    }

    /// <summary>
    ///     Web请求完成
    /// </summary>
    /// <param name="rec"></param>
    public virtual void OnRequestFinished(RecWebBase rec)
    {
        //移除超时计时
        GameRunningData.Instance.RemoveTimer(TimeOutIndex);

        //确保web的回调执行的时候，发送请求的协议都被从sendingProtocol中移除出去

        if (RequestingMsgTypes.Contains(WebMsgType))
        {
            // The in-flight entry is cleared before any callback runs, so a callback can issue
            // another request of the same type without it being dropped as a duplicate.
            RequestingMsgTypes.Remove(WebMsgType);
        }

        //服务器返回的Item，自动发送消息更新
        if (rec.Attach != null && rec.Attach.Count != 0)
        {
            // Attach maps item id to count. Ids of 0 or below are skipped, and each remaining pair
            // goes to Common.UpdateItemNumber.
            foreach (KeyValuePair<int, int> keypair in rec.Attach)
            {
                if (keypair.Key > 0)
                {
                    Common.UpdateItemNumber(keypair.Key, keypair.Value);
                }
            }
        }

        //服务器返回的有时限性限制类型的物品，自动发送消息更新
        if (rec.LimitsAttach != null && rec.LimitsAttach.Count != 0)
        {
            // Limited-time goods are applied per key in the same way, passing the whole key and
            // list pair.
            foreach (KeyValuePair<int, List<LimitedGoods>> keypair in rec.LimitsAttach)
            {
                if (keypair.Key > 0)
                {
                    Common.UpdateItemNumber(keypair);
                }
            }
        }

        // Listeners receive the reply under the plain type name, for example "REQ_UNLOCK_LOVER",
        // before the callbacks run, whether Result is 0 or not.
        Broadcast(rec);

        //Web回调
        if (ReqSuccessCallback != null && rec.Result == 0)
        {
            // A Result of 0 counts as success. The callback is cleared after it runs, so a later
            // reply cannot fire it again.
            ReqSuccessCallback();
            ReqSuccessCallback = null;
        }
        else
        {
            if (ReqSuccessCallback != null)
            {
                // A non-zero Result reaches ReqFailed only when a success callback was registered;
                // without one, the failure callback is not invoked from here.
                this.ReqFailed(rec.Result);
            }
        }
        
        // Red points are refreshed after every parsed reply, whether it succeeded or failed.
        global::Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
    }

    /// <summary>
    ///     3.18重构 用于统一www请求处理，由服务器替代
    /// </summary>
    /// <param name="request"></param>
    /// <param name="response"></param>
    public virtual void OnRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        //移除超时计时
        GameRunningData.Instance.RemoveTimer(TimeOutIndex);

        //确保web的回调执行的时候，发送请求的协议都被从sendingProtocol中移除出去

        if (RequestingMsgTypes.Contains(WebMsgType))
        {
            RequestingMsgTypes.Remove(WebMsgType);
        }

        //网络请求异常
        if(request == null || Util.hasException(request, response))
        {
            // A null request comes from TimeOut. Timeouts, transport errors and parse exceptions
            // all call ReqFailed(0), so failure callbacks see code 0 for each of them.
            ReqFailed(0);
            return;
        }

        //剥离长度前缀
        var dataStr = Split(response.DataAsText);
        if (string.IsNullOrEmpty(dataStr))
        {
            // An empty body, or one with no '|', is logged and then returns without calling either
            // callback.
            PGDebug.LogError(WebMsgType + "字符不合法，为空");
            return;
        }

        if(ConfigManager.Instance.LogWebInfo)
        {
            // Echoes every raw reply to the Unity log when LogWebInfo is on.
            UnityEngine.Debug.LogError(string.Format("{0}:\t{1}", WebMsgType.ToString(), dataStr));
        }
        try
        {
            PGDebug.LogError(WebMsgType + ";" + dataStr
                + "");

            // Deserialization is delegated together with the message type, so the concrete Rec
            // type can depend on the type.
            RecWebBase rec = DeserializeObject(WebMsgType, dataStr);

            if (rec == null)
            {
                // A null result reports a network error and skips the broadcast and both
                // callbacks.
                Util.NetWorkError();
            }
            else
            {
                //回调含有反序列化数据
                OnRequestFinished(rec);
            }
        }
        catch (Exception e)
        {
            PGDebug.LogError(WebMsgType + " : web端解析异常:" + e);

            // Any exception thrown inside the try block lands here, including one from a broadcast
            // listener or the success callback run by OnRequestFinished(rec).
            ReqFailed(0);
        }
    }

    /// <summary>
    /// 如果请求失败
    /// </summary>
    /// <param name="errorResult"></param>
    public void ReqFailed(int errorResult)
    {
        if (ReqFailedCallback != null)
        {
            // The failure callback runs at most once; it is cleared immediately after it is
            // invoked.
            ReqFailedCallback(errorResult);
            ReqFailedCallback = null;
        }

        if (request != null)
        {
            // Abort and Dispose act on the stored request from HttpRequest, if there is one.
            request.Abort();
            request.Dispose();
        }
    }
    
    /// <summary>
    /// 创建请求
    /// </summary>
    public virtual BestHTTP.HTTPRequest CreateRequest()
    {
        // REQ_SERVER_CONTROL uses its own URL template, filled with the version and "prd" or
        // "dev"; every other type posts to ConfigManager.HttpPath.
        if (WebMsgType == WEB_MSG_TYPE.REQ_SERVER_CONTROL)
        {
            _tempPath = string.Format(Singleton<ServerPathTool>.Instance.GetServerUrl(ServerUrlType.SERVER_CONTROL),
                ConfigManager.Instance.Version, ConfigManager.Instance.PRD ? "prd" : "dev");
        }
        else
        {
            _tempPath = ConfigManager.Instance.HttpPath;
        }
        // An empty path returns null, and both HttpRequest and _calcMd5Field accept a null
        // request.
        if (string.IsNullOrEmpty(_tempPath))
        {
            return null;
        }
        // The two-argument OnRequestFinished is bound as BestHTTP's callback, so it is the entry
        // point for every reply.
        var request = new BestHTTP.HTTPRequest(
            new Uri(_tempPath),
            BestHTTP.HTTPMethods.Post,
            OnRequestFinished
            );

        request.Timeout = TimeSpan.FromSeconds(10);
        request.ConnectTimeout = TimeSpan.FromSeconds(10);//连接超时时间
        
        // UserId is set here even if HttpRequest did not set it; when InitUserId is set, the
        // request sends -1 instead of the proxy's UserId.
        if (!InitUserId)
            UserId = ProxyUser.Instance.UserId;
        else
            UserId = -1;

        request.AddField("idg", Constant.IDG);
         
        // opc carries the enum's integer value, so renumbering WEB_MSG_TYPE changes what the
        // server receives.
        request.AddField("opc", ((int)WebMsgType).ToString());
        request.AddField("userid", UserId.ToString());
        request.AddField("sid", ServerID.ToString());
        request.AddField("pv", ConfigManager.Instance.WebProtocolVersion);

                // env is chosen from the same PRD flag that selects "prd" or "dev" for the
                // server-control URL.
                if (ConfigManager.Instance.PRD)
                    {
                        request.AddField("env", Constant.PRD);
                    }
                    else
                    {
                        request.AddField("env", Constant.DEV);
                    }

        return request;
    }
    
    /// <summary>
    /// Strips a length prefix by returning everything after the first '|'. For example,
    /// "15|{\"Result\":0}" gives "{\"Result\":0}", and any later '|' characters stay in the result.
    /// With no '|' at all, the method returns null.
    /// </summary>
    public string Split(string str)
    {
        string[] strs = str.Split('|');
        string length = string.Empty;
        string ret = string.Empty;
        if (strs != null && strs.Length > 1)
        {
            length = strs[0];
            // The start index is one past the prefix so the separator itself is skipped.
            ret = str.Substring(length.Length + 1,
                str.Length - length.Length - 1);
            return ret;
        }
        return null;
    }
    
    /// <summary>
    /// 这个方法重载，可以用webId来广播也可以用协议自带的协议类型广播
    /// </summary>
    /// <param name="rec"></param>
    // 向ui发送web收到的返回数据。协议name以及集体的反序列化
    public virtual void Broadcast(RecWebBase rec)
    {
        // Virtual so that a subclass can broadcast under another key; the default key is the
        // message type's name.
        global::Broadcast.BroadcastMsg.Instance.Broadcast<RecWebBase>(WebMsgType.ToString(), rec);
    }
    
    /// <summary>
    /// 接受超时
    /// </summary>
    private void TimeOut()
    {
        PGDebug.LogError("超时请求: " + WebMsgType.ToString());
        // Passing two nulls routes into the failure branch of the reply handler, which clears the
        // in-flight entry and then calls ReqFailed(0).
        OnRequestFinished(null, null);
    }

    /// <summary>
    /// 反序列化返回数据
    /// </summary>
    /// <param name="webMsgType"></param>
    /// <param name="str"></param>
    /// <returns></returns>
    public RecWebBase DeserializeObject(WEB_MSG_TYPE webMsgType, string str)
    {
        // Forwards to the ReqWebDeserialize singleton with both arguments unchanged.
        return Singleton<ReqWebDeserialize>.Instance.DeserializeObject(webMsgType, str);
    }
}
