/*
 * Requests a paid reset of bought gift bags. CreateRequest sends the gold cost together with the
 * chosen bag types, which are converted to ints and serialized as a JSON array.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 花金币重置某些类型的已购礼包
/// </summary>
public class ReqResetSoldGiftBags : ReqWebBase
{
    public int CostGold;
    /// <summary>
    ///     要重置的礼包类型
    /// </summary>
    public List<GiftBagType> ResetSoldGiftBagsType = new List<GiftBagType>();

    public ReqResetSoldGiftBags()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_RESET_SOLD_GIFTBAGS;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        request.AddField("costgold", CostGold.ToString());
        // For example, two types with values 1 and 3 are sent as "[1,3]"; an empty list is sent as
        // "[]".
        request.AddField("resettypes", JsonConvert.SerializeObject(ResetSoldGiftBagsType.ConvertAll(t => (int)t)));
        return request;
    }
}
