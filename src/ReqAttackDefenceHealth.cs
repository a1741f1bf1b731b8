/*
 * Reports aggregate stats and combat power. Attack, Defence and Health are not stored: each getter
 * runs ParseToMeasurements over AttrDic and takes one component. CreateRequest therefore computes
 * the measurements three times, and AttrDic must be set before the request is built. The raw
 * dictionary is also sent as JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 上报攻守血（总属性）与战力。是否走服务器由调用方设置MustWebServer
/// </summary>
public class ReqAttackDefenceHealth : ReqWebBase
{
    /// <summary>
    ///     总属性
    /// </summary>
    public Dictionary<AttrType, float> AttrDic;

    /// <summary>
    ///     战力
    /// </summary>
    public int CombatPower;

    public int Lv;

    /// <summary>
    ///     攻击（由AttrDic算出）
    /// </summary>
    public int Attack
    {
        // The (int) cast truncates toward zero; for example, 123.9 becomes 123.
        get { return (int)Singleton<ProxyAttr>.Instance.ParseToMeasurements(AttrDic).x; }
    }

    /// <summary>
    ///     防御（由AttrDic算出）
    /// </summary>
    public int Defence
    {
        get { return (int)Singleton<ProxyAttr>.Instance.ParseToMeasurements(AttrDic).y; }
    }

    /// <summary>
    ///     气血（由AttrDic算出）
    /// </summary>
    public int Health
    {
        get { return (int)Singleton<ProxyAttr>.Instance.ParseToMeasurements(AttrDic).z; }
    }

    public ReqAttackDefenceHealth()
    {
    }

    public override void HttpRequest()
    {
        // MustWebServer is not touched here, so the caller's setting stays in force.
        WebMsgType = WEB_MSG_TYPE.REQ_ATTACK_DEFENCE_HEALTH;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        request.AddField("attack", Attack.ToString());
        request.AddField("defence", Defence.ToString());
        request.AddField("health", Health.ToString());
        request.AddField("cp", CombatPower.ToString());
        request.AddField("lv", Lv.ToString());
        request.AddField("attr", JsonConvert.SerializeObject(AttrDic));
        return request;
    }
}
