/*
 * Defines client request and response message pairs for beauty cultivation, shop and challenge
 * purchases, card upgrades, the cave tower mode, equipment and fashion, item exchange and festival
 * ranking, all sent through BestHTTP. Every Req class overrides HttpRequest to set WebMsgType, and
 * in a few cases MustWebServer, and only then calls ReqWebBase.HttpRequest, so the base runs with
 * those values already set. Req classes that carry data also override CreateRequest. They take the
 * HTTPRequest built by ReqWebBase and append form fields, writing numbers and flags as text and
 * collections as serialized strings. The Rec classes derive from RecWebBase and mostly add
 * nothing; RecBuyIntegralShopItem, RecBuyChallengeNum and RecFesDropRankList declare fields, and
 * the last one uses RankListInfo and RankRewardInfo.
 */
using System.Collections.Generic;
using System;
using BestHTTP;

/// <summary>
/// 美人修炼
/// </summary>
public class ReqBeautyShuangxiu : ReqWebBase
{
    /// <summary>
    /// Posted as the "beautyid" form field, the same key that ReqBeautyGive and
    /// ReqBeautyReceiveHappinessAward use for their beauty id.
    /// </summary>
    public int BeautyId;
    /// <summary>
    /// Posted as decimal text under "count", for example 3 becomes "3"; nothing here checks the
    /// range, so zero or negative values reach the form unchanged.
    /// </summary>
    public int Count;
    public ReqBeautyShuangxiu()
	{
	}

    /// <summary>
    /// WebMsgType is assigned before the base call, so ReqWebBase.HttpRequest runs with
    /// REQ_BEAUTY_SHUANGXIU in place; if the two lines were swapped, the base would run with
    /// whatever value the field held before.
    /// </summary>
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_BEAUTY_SHUANGXIU;
        base.HttpRequest();
    }

    /// <summary>
    /// Keeps whatever the base request already holds and appends two fields; BeautyId 12 and Count
    /// 3 add beautyid=12 and count=3.
    /// </summary>
    public override HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("beautyid", BeautyId.ToString());
        request.AddField("count", Count.ToString());
        return request;
    }
}

/// <summary>
/// Adds nothing to RecWebBase, so a reply to this request exposes only the members the base class
/// declares; the other member-less Rec classes below follow the same pattern.
/// </summary>
public class RecBeautyShuangxiu : RecWebBase
{
    public RecBeautyShuangxiu()
    {
    }
}

/// <summary>
/// 赠送美人礼物
/// </summary>
public class ReqBeautyGive : ReqWebBase
{
    public int Coin;
    public int Liking;
    public int BeautyId;
    public int SpecialCost;

    public ReqBeautyGive()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_BEAUTY_GIVE;
        base.HttpRequest();
    }

    /// <summary>
    /// All four numbers are posted, zeros included: Coin 0, Liking 5, BeautyId 7 and SpecialCost 0
    /// give coin=0, liking=5, beautyid=7 and specialcost=0.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest request = base.CreateRequest();
        request.AddField("beautyid", BeautyId.ToString());
        request.AddField("coin", Coin.ToString());
        request.AddField("liking", Liking.ToString());
        request.AddField("specialcost", SpecialCost.ToString());
        return request;
    }
}

public class RecBeautyGive : RecWebBase
{
    public RecBeautyGive()
    {
    }
}
public class ReqBeautyReciiveTiLi : ReqWebBase
{
    public int Index;
    public int Gold;
    public int TiLi;

    public ReqBeautyReciiveTiLi()
    {
    }

    public override void HttpRequest()
    {
        // Uses the message type REQ_BEAUTY_RECEIVE_TILI, whose spelling differs from the class
        // name ReqBeautyReciiveTiLi; search by the enum value when tracing this request.
        WebMsgType = WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_TILI;
        base.HttpRequest();
    }

    /// <summary>
    /// Appends gold and then tili to the base request, for example Gold 20 and TiLi 60 become
    /// gold=20 and tili=60.
    /// </summary>
    public override HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("gold", Gold.ToString());
        request.AddField("tili", TiLi.ToString());
        return request;
    }
}

public class RecBeautyReciiveTiLi : RecWebBase
{
    public RecBeautyReciiveTiLi()
    {
    }
}
public class ReqBeautyReceiveHappinessAward : ReqWebBase
{
    public int BeautyId;
    public int AwardId;

    public ReqBeautyReceiveHappinessAward()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_HAPPINESS_AWARD;
        base.HttpRequest();
    }

    /// <summary>
    /// The award key is spelled "awardID" with capitals, while beautyid is lower case; renaming
    /// either key changes the name the receiving side sees.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("beautyid", BeautyId.ToString());
        request.AddField("awardID", AwardId.ToString());
        return request;
    }
}

public class RecBeautyReceiveHappinessAward : RecWebBase
{
    public RecBeautyReceiveHappinessAward()
    {
    }
}

public class ReqBeautyAddShuangXiuCnt : ReqWebBase
{
    public int AddNumber;
    /// <summary>
    /// Defaults to true, so a request built without touching this flag posts isautoadd as "True".
    /// </summary>
    public bool IsAutoAdd = true;

    public ReqBeautyAddShuangXiuCnt()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_BEAUTY_ADDSHUANGXIUCNT;
        base.HttpRequest();
    }

    /// <summary>
    /// bool.ToString gives "True" or "False" with a capital first letter, so the form carries that
    /// text rather than 1/0 or lower-case true/false.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("addnumber", AddNumber.ToString());
        request.AddField("isautoadd", IsAutoAdd.ToString());
        return request;
    }
}

public class RecBeautyAddShuangXiuCnt : RecWebBase
{
    public RecBeautyAddShuangXiuCnt()
    {
    }
}

public class ReqResetShuangXiuCnt : ReqWebBase
{
    /// <summary>
    /// The gold amount is worked out by the caller and only passed through; this class does no
    /// pricing of its own.
    /// </summary>
    public int CostGold;

    public ReqResetShuangXiuCnt()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_BEAUTY_RESETSHUANGXIUCNT;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("costgold", CostGold.ToString());
        return request;
    }
}

public class RecResetShuangXiuCnt : RecWebBase
{
    public RecResetShuangXiuCnt()
    {
    }
}


public class ReqBuyIntegralShopItem : ReqWebBase
{
    /// <summary>
    /// 要购买的物品的ID
    /// </summary>
    public int ShopItemId;

    /// <summary>
    /// 扣除顶顶数
    /// </summary>
    public int CostMetal;

    public ReqBuyIntegralShopItem()
    {
    }

    public override void HttpRequest()
    {
        // MustWebServer is set before the base call so the base sees it; ReqBuyChallengeNum and
        // the festival requests below set it the same way.
        MustWebServer = true;
        WebMsgType = WEB_MSG_TYPE.REQ_BUY_INTEGRAL_ITEM;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        // The form keys differ from the field names: ShopItemId goes out as "awid" and CostMetal
        // as "metalnum", for example 305 and 40 give awid=305 and metalnum=40.
        request.AddField("awid", ShopItemId.ToString());
        request.AddField("metalnum", CostMetal.ToString());
        return request;
    }
}

public class RecBuyIntegralShopItem : RecWebBase
{
    public string id;
    public bool appr;
    public RecBuyIntegralShopItem()
    {
    }
}

public class ReqBuyChallengeNum : ReqWebBase
{
    public int BuyNum;

    public ReqBuyChallengeNum()
    {
    }

    public override void HttpRequest()
    {
        MustWebServer = true;
        WebMsgType = WEB_MSG_TYPE.REQ_BUY_CHANNENGE_NUM;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        // BuyNum is posted under the key "addnum", not under a key named after the field.
        request.AddField("addnum", BuyNum.ToString());
        return request;
    }
}

public class RecBuyChallengeNum : RecWebBase
{
    public int CurNum;
    public RecBuyChallengeNum()
    {
    }
}
public class ReqCardUpgradeStar : ReqWebBase
{
    public int CardId;

    public bool Free;

    /// <summary>
    /// 神将、战神升星时指定的将星
    /// </summary>
    public int AppointCardStar;

    public ReqCardUpgradeStar()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CARD_UPGRADE_STAR;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        // Builds on the base request and adds the card id under "cardid".
        HTTPRequest request = base.CreateRequest();
        request.AddField("cardid", CardId.ToString());
        return request;
    }
}

public class RecCardUpgradeStar : RecWebBase
{

    public RecCardUpgradeStar()
    {
    }
}
public class ReqCardStep : ReqWebBase
{
    public int CardId;
    public int Level;

    public ReqCardStep()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CARD_STEP;
        base.HttpRequest();
    }

    /// <summary>
    /// Sends the card and the target value together; CardId 88 and Level 5 give cardid=88 and
    /// level=5.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("cardid", CardId.ToString());
        request.AddField("level", Level.ToString());
        return request;
    }
}
public class RecCardStep : RecWebBase
{
    public RecCardStep()
    {
    }
}
/*洞府通天塔相关*/
public class ReqCaveRushChangeBattleMember : ReqWebBase
{
    public int oldCardID;
    public int newCardID;
    /// <summary>
    /// Has no initializer, so it stays null unless assigned before CreateRequest serializes it.
    /// </summary>
    public List<CaveRushXiaKeData> battleList;

    public ReqCaveRushChangeBattleMember()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_BATTLE_MEMBER;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        // The lineup list is serialized first, and then the three fields go in as oldcardid,
        // newcardid and battleList; the whole list travels as one form value whose length grows
        // with its entries.
        string liststr = ProxyGameStaticData.Serialize<List<CaveRushXiaKeData>>(battleList);
        HTTPRequest request = base.CreateRequest();
        request.AddField("oldcardid", oldCardID.ToString());
        request.AddField("newcardid", newCardID.ToString());
        request.AddField("battleList", liststr);
        return request;
    }
}
public class RecCaveRushChangeBattleMember : RecWebBase
{
    public RecCaveRushChangeBattleMember()
    {
    }
}

public class ReqCaveRushConfirmBattleMember : ReqWebBase
{
    /// <summary>
    /// Like the change request above, the lineup is posted as one serialized field, but this
    /// request carries no separate card ids.
    /// </summary>
    public List<CaveRushXiaKeData> battleList;


    public ReqCaveRushConfirmBattleMember()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_CONFIRM_BATTLE_MEMBER;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        // Produces a single battleList field from ProxyGameStaticData.Serialize; the form has no
        // other custom fields.
        string liststr = ProxyGameStaticData.Serialize<List<CaveRushXiaKeData>>(battleList);
        HTTPRequest request = base.CreateRequest();
        request.AddField("battleList", liststr);

        return request;
    }
}
public class RecCaveRushConfirmBattleMember : RecWebBase
{
    public RecCaveRushConfirmBattleMember()
    {
    }
}

public class ReqCaveRushChangeOnBattleXiaKe : ReqWebBase
{
    /// <summary>
    /// Holds integer ids only, unlike the lineup requests, which send full CaveRushXiaKeData
    /// records.
    /// </summary>
    public List<int> onBattleXiaKeIDList;

    public ReqCaveRushChangeOnBattleXiaKe()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_ON_BATTLE_MEMBER;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        // The id list is serialized into one string and posted under "onbattlexiakeidList", whose
        // mixed-case key differs from the other cave keys.
        string liststr = ProxyGameStaticData.Serialize<List<int>>(onBattleXiaKeIDList);
        HTTPRequest request = base.CreateRequest();
        request.AddField("onbattlexiakeidList", liststr);
        return request;
    }
}
public class RecCavcRushChangeOnBattleXiaKe : RecWebBase
{
    public RecCavcRushChangeOnBattleXiaKe()
    {
    }
}

public class ReqCaveRushReset : ReqWebBase
{
    public ReqCaveRushReset()
    {
    }

    /// <summary>
    /// Only HttpRequest is overridden, so the body comes straight from ReqWebBase.CreateRequest
    /// with no fields added here; the go-to-next-layer, mop-coin, battle-list, HP-percent and
    /// exchange save-info requests work the same way.
    /// </summary>
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_RESET;
        base.HttpRequest();
    }


}
public class RecCaveRushReset : RecWebBase
{
    public RecCaveRushReset()
    {
    }
}

public class ReqCaveRushExploreDoor : ReqWebBase
{
    public int pathIndex;


    public ReqCaveRushExploreDoor()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_EXPLORE_DOOR;
        base.HttpRequest();
    }

    /// <summary>
    /// The key "pathIndex" keeps its camel case here and in the open-box and mop-battle requests,
    /// while ReqCaveRushSaveLevelBattleInfo posts its path index as lower-case "pathindex".
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("pathIndex", pathIndex.ToString());
        return request;
    }
}
public class RecCaveRushExploreDoor : RecWebBase
{
    public RecCaveRushExploreDoor()
    {
    }
}

public class ReqCaveRushGotoNextLayer : ReqWebBase
{
    public ReqCaveRushGotoNextLayer()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_GO_TO_NEXT_LAYER;
        base.HttpRequest();
    }

}
public class RecCaveRushGotoNextLayer : RecWebBase
{
    public RecCaveRushGotoNextLayer()
    {
    }
}

public class ReqCaveRushChangeHP : ReqWebBase
{
    /// <summary>
    /// A signed amount rather than an absolute HP value; a negative change such as -150 is posted
    /// as "-150".
    /// </summary>
    public int deltaHP;

    public ReqCaveRushChangeHP()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_HP;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        // The key "deltaHP" keeps mixed case, so the receiving side must read that exact name.
        request.AddField("deltaHP", deltaHP.ToString());
        return request;
    }
}
public class RecCaveRushChangeHP : RecWebBase
{
    public RecCaveRushChangeHP()
    {
    }
}
public class ReqCaveRushOpenBox : ReqWebBase
{
    public int pathIndex;

    public ReqCaveRushOpenBox()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_OPEN_BOX;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("pathIndex", pathIndex.ToString());
        return request;
    }
}
public class RecCaveRushOpenBox : RecWebBase
{
    public RecCaveRushOpenBox()
    {
    }
}

/// <summary>
/// 洞府通天塔扫荡
/// </summary>
public class ReqCaveRushMopBattle : ReqWebBase
{
    public int pathIndex;
    /// <summary>
    /// A whole enemy record, serialized into text before posting, in contrast to the plain integers
    /// beside it.
    /// </summary>
    public CaveRushEnemyData enemyData;
    public int battleXiaKeID;

    public ReqCaveRushMopBattle()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_MOP_BATTLE;
        base.HttpRequest();
    }

    /// <summary>
    /// The base request is built before enemyData is serialized. The three fields are then appended
    /// as pathIndex, enemyData and battleXiaKeID, with the enemy record sent as one serialized
    /// string.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        string strEnemyData = ProxyGameStaticData.Serialize<CaveRushEnemyData>(enemyData);
        request.AddField("pathIndex", pathIndex.ToString());
        request.AddField("enemyData", strEnemyData);
        request.AddField("battleXiaKeID", battleXiaKeID.ToString());
        return request;
    }
}
public class RecCaveRushMopBattle : RecWebBase
{
    public RecCaveRushMopBattle()
    {
    }
}

public class ReqCaveRushSelectLevel : ReqWebBase
{
    public int levelID;// 选择的层ID;
    public ReqCaveRushSelectLevel()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_SELECT_LEVEL;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        // The id of the selected level goes out under the lower-case key "levelid".
        request.AddField("levelid", levelID.ToString());
        return request;
    }
}
public class RecCaveRushSelectLevel : RecWebBase
{
    public RecCaveRushSelectLevel()
    {
    }
}


public class ReqCaveRushGetPackageRewards : ReqWebBase
{
    /// <summary>
    /// The only fractional input in this request; it is posted as float text rather than scaled to
    /// an integer.
    /// </summary>
    public float discount;
    public ReqCaveRushGetPackageRewards()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_GET_PACKAGE_REWARDS;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        // The float goes through its default ToString, so the exact text depends on how float
        // formatting behaves in the running environment.
        request.AddField("discount", discount.ToString());
        return request;
    }
}
public class RecCaveRushGetPackageRewards : RecWebBase
{
    public RecCaveRushGetPackageRewards()
    {
    }
}

public class ReqCaveRushUseMopCoin : ReqWebBase
{
    public ReqCaveRushUseMopCoin()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_USE_MOP_COIN;
        base.HttpRequest();
    }
}
public class RecCaveRushUseMopCoin : RecWebBase
{
    public RecCaveRushUseMopCoin()
    {
    }
}

public class ReqCaveRushSaveLevelBattleInfo : ReqWebBase
{
    public int battleXiaKeID;
    public int pathIndex;
    /// <summary>
    /// A float percentage posted as text, while the enemy side uses an absolute HP count.
    /// </summary>
    public float curXiaKeHPPercent;
    /// <summary>
    /// Declared as long so that enemy HP above the int range, for example 3000000000, is posted
    /// without overflow.
    /// </summary>
    public long curEnemyHP;

    public ReqCaveRushSaveLevelBattleInfo()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_SAVE_BATTLE_INFO;
        base.HttpRequest();
    }

    /// <summary>
    /// Appends four fields in the order battlexiakeid, pathindex, curxiakehppercent and curenemyhp;
    /// all keys here are lower case, unlike the camel-case pathIndex in the explore and open-box
    /// requests.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("battlexiakeid", battleXiaKeID.ToString());
        request.AddField("pathindex", pathIndex.ToString());
        request.AddField("curxiakehppercent", curXiaKeHPPercent.ToString());
        request.AddField("curenemyhp", curEnemyHP.ToString());
        return request;
    }
}
public class RecCaveRushSaveLevelBattleInfo : RecWebBase
{
    public RecCaveRushSaveLevelBattleInfo()
    {
    }
}

public class ReqCaveRushAddResetCount : ReqWebBase
{
    public int costGold;
    public int addCount;

    public ReqCaveRushAddResetCount()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_ADD_RESET_COUNT;
        base.HttpRequest();
    }

    /// <summary>
    /// Posts the gold to spend together with the number of resets to add, for example 50 and 1 give
    /// costgold=50 and addcount=1.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("costgold",costGold.ToString());
        request.AddField("addcount",addCount.ToString());
        return request;
    }
}
public class RecCaveRushAddResetCount : RecWebBase
{
    public RecCaveRushAddResetCount()
    {
    }
}

public class ReqCaveRushAddRewards : ReqWebBase
{
    public int layerID;
    public ReqCaveRushAddRewards()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_ADD_REWARDS;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        // Sends the layer id as "layerid"; ReqCaveRushFloorReward below sends its own id under
        // "floorid".
        request.AddField("layerid", layerID.ToString());
        return request;
    }
}
public class RecCaveRushAddRewards : RecWebBase
{
    public RecCaveRushAddRewards()
    {
    }
}

public class ReqCaveRushFloorReward : ReqWebBase
{
    public int floorID;
    public ReqCaveRushFloorReward()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_FLOOR_REWARD;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        // One integer field, "floorid", is appended to the base request.
        request.AddField("floorid", floorID.ToString());
        return request;
    }
}
public class RecCaveRushFloorReward : RecWebBase
{
    public RecCaveRushFloorReward()
    {
    }
}

public class ReqCaveRushUpdateBattleList : ReqWebBase
{
    public ReqCaveRushUpdateBattleList()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_UPDATE_BATTLE_LIST;
        base.HttpRequest();
    }
}
public class RecCaveRushUpdateBattleList : RecWebBase
{
    public RecCaveRushUpdateBattleList()
    {
    }
}


public class ReqCaveRushConvertToHPPercent : ReqWebBase
{
    public ReqCaveRushConvertToHPPercent()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_CONVERT_TO_HP_PERCENT;
        base.HttpRequest();
    }
}
public class RecCaveRushConvertToHPPercent : RecWebBase
{
    public RecCaveRushConvertToHPPercent()
    {
    }
}

public class ReqCaveRushGetMessExtraReward : ReqWebBase
{
    public int rewardID;
    public ReqCaveRushGetMessExtraReward()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CAVE_RUSH_GET_MESSBATTLE_REWARD;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        // Posts the chosen reward id as "rewardid" for the message type
        // REQ_CAVE_RUSH_GET_MESSBATTLE_REWARD.
        request.AddField("rewardid", rewardID.ToString());
        return request;
    }
}

public class RecCaveRushGetMessExtraReward : RecWebBase
{
    public RecCaveRushGetMessExtraReward()
    {
    }
}

/*结束*/

/// <summary>
/// 改变战将
/// </summary>
public class ReqChangeBattleCards : ReqWebBase
{
    /// <summary>
    /// 战将ID
    /// </summary>
    public int CardId;
    /// <summary>
    /// 是否装备
    /// </summary>
    public bool IsEquip;

    public ReqChangeBattleCards()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CHANGE_BATTLE_CARDS;
        base.HttpRequest();
    }

    /// <summary>
    /// One request type covers both directions, chosen by IsEquip, which is posted as "True" or
    /// "False" next to cardid.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("cardid", CardId.ToString());
        request.AddField("isequip", IsEquip.ToString());
        return request;
    }
}

public class RecChangeBattleCards : RecWebBase
{
    public RecChangeBattleCards()
    {
    }
}

/// <summary>
/// 更换武功
/// </summary>
public class ReqChangeWuGong : ReqWebBase
{
    /// <summary>
    /// 武功ID
    /// </summary>
    public int WuGongId;
    /// <summary>
    /// 是否装备
    /// </summary>
    public bool IsEquip;
    public ReqChangeWuGong()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CHANGE_WUGONG;
        base.HttpRequest();
    }

    /// <summary>
    /// Works like ReqChangeBattleCards: wugongid plus an isequip flag in bool.ToString form.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("wugongid", WuGongId.ToString());
        request.AddField("isequip", IsEquip.ToString());
        return request;
    }
}
public class RecChangeWuGong : RecWebBase
{
    public RecChangeWuGong()
    {
    }
}
public class ReqAddItems : ReqWebBase
{
    /// <summary>
    /// Both dictionaries start empty rather than null, so CreateRequest has something to serialize
    /// even if the caller adds no entries.
    /// </summary>
    public Dictionary<int, int> Items = new Dictionary<int, int>();
    /// <summary>
    /// Maps an integer key to a list of LimitedGoods, which is serialized as a nested structure
    /// into the limitItems field.
    /// </summary>
    public Dictionary<int, List<LimitedGoods>> LimitItems = new Dictionary<int, List<LimitedGoods>>();

    public ReqAddItems()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_ADD_ITEMS;
        base.HttpRequest();
    }

    /// <summary>
    /// Both maps are serialized before the base request exists, and both fields are always
    /// appended, even when a dictionary has no entries.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        string listStr = ProxyGameStaticData.Serialize<Dictionary<int, int>>(Items);
        string limitStr = ProxyGameStaticData.Serialize<Dictionary<int, List<LimitedGoods>>>(LimitItems);
        HTTPRequest request = base.CreateRequest();
        request.AddField("items", listStr);
        request.AddField("limitItems", limitStr);
        return request;
    }
}
public class RecAddItems : RecWebBase
{
    public RecAddItems()
    {
    }
}
public class ReqContinueChargeActivity : ReqWebBase
{
    public int ActIndex;

    public ReqContinueChargeActivity()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CONTINUE_CHARGE_ACHIEVE_TASK;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        // The key "ActIndex" keeps its capitals, so the receiver must read the exact name, unlike
        // the lower-case keys in most other requests.
        request.AddField("ActIndex", ActIndex.ToString());
        return request;
    }
}
public class RecContinueChargeActivity : RecWebBase
{
    public RecContinueChargeActivity()
    {
    }
}
public class ReqContinueChargeReset : ReqWebBase
{
    public ReqContinueChargeReset()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_CONTINUE_CHARGE_RESET;
        base.HttpRequest();
    }

    /// <summary>
    /// Returns the base request unchanged; the override behaves the same as inheriting
    /// CreateRequest.
    /// </summary>
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        return base.CreateRequest();
    }
}
public class RecContinueChargeReset : RecWebBase
{
    public RecContinueChargeReset()
    {
    }
}
public class ReqEquipUpgradeLevel : ReqWebBase
{
    public int EquipId;

    public ReqEquipUpgradeLevel()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_LEVEL;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        // The equipment id goes out under "equipid", the same key ReqEquipUpgradeStep uses.
        request.AddField("equipid", EquipId.ToString());
        return request;
    }
}
public class RecEquipUpgradeLevel : RecWebBase
{
    public RecEquipUpgradeLevel()
    {
    }
}

public class ReqEquipChangeFashion : ReqWebBase
{
    public Dictionary<int, int> EquipWeapons;//记录要穿的武器
    public Dictionary<int, int> EquipSkins;//记录要穿的皮肤

    public ReqEquipChangeFashion()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_EQUIP_CHANGE_FASHION;
        // MustWebServer is assigned after WebMsgType here; both still come before the base call,
        // so their order relative to each other has no effect on what the base sees.
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        // Uses Newtonsoft JsonConvert instead of ProxyGameStaticData.Serialize; a
        // Dictionary<int,int> becomes a JSON object with string keys, so an entry 3→101 is posted
        // as {"3":101}, and a null dictionary is posted as the text null.
        request.AddField("wp", Newtonsoft.Json.JsonConvert.SerializeObject(EquipWeapons));
        request.AddField("ws", Newtonsoft.Json.JsonConvert.SerializeObject(EquipSkins));
        return request;
    }
}
public class RecEquipChangeFashion : RecWebBase
{
    public RecEquipChangeFashion()
    {
    }
}

public class ReqEquipFashion : ReqWebBase
{
    public int CardId;
    public int ItemType;
    public int FashionId;
    public ReqEquipFashion()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_EQUIP_FASHION;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        // Posts the card, the item kind and the fashion id as three separate decimal fields, for
        // example cardid=88, itemtype=2 and fashionid=15.
        HTTPRequest request = base.CreateRequest();
        request.AddField("cardid", CardId.ToString());
        request.AddField("itemtype", ItemType.ToString());
        request.AddField("fashionid", FashionId.ToString());
        return request;
    }
}
public class RecEquipWeapon : RecWebBase
{
    public RecEquipWeapon()
    {
    }
}

public class ReqEquipGainFashion : ReqWebBase
{
    public int FashionId;
    public int ItemType;
    public int CostItemType;
    public int CostValue;

    public ReqEquipGainFashion()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_EQUIP_GAIN_FASHION;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        // Sends what to gain (fashionid, itemtype) together with what to pay (costitemtype,
        // costvalue); the amount is computed by the caller.
        HTTPRequest request = base.CreateRequest();
        request.AddField("fashionid", FashionId.ToString());
        request.AddField("itemtype", ItemType.ToString());
        request.AddField("costitemtype", CostItemType.ToString());
        request.AddField("costvalue", CostValue.ToString());
        return request;
    }
}
public class RecEquipGainWeapon : RecWebBase
{
    public RecEquipGainWeapon()
    {
    }
}
public class ReqEquipUpgradeStep : ReqWebBase
{
    public int EquipId;

    public ReqEquipUpgradeStep()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_STEP;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("equipid", EquipId.ToString());
        return request;
    }
}
public class RecEquipUpgradeStep : RecWebBase
{
    public RecEquipUpgradeStep()
    {
    }
}
public class ReqExchangeActivity : ReqWebBase
{
    public int ActivityID;
    public int ExchangeItemID;

    public ReqExchangeActivity()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_EXCHANGE_ACTIVITY_EXCHANGE;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        // Identifies both the activity and the item being exchanged, as activityid and
        // exchangeitemid.
        request.AddField("activityid", ActivityID.ToString());
        request.AddField("exchangeitemid", ExchangeItemID.ToString());
        return request;
    }
}
public class RecExchangeActivity : RecWebBase
{

    public RecExchangeActivity()
    {
    }
}
public class ReqUpdateExchangeSaveInfo : ReqWebBase
{

    public ReqUpdateExchangeSaveInfo()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_EXCHANGE_ACTIVITY_UPDATE_SAVE_INFO;
        base.HttpRequest();
    }
}
public class RecUpdateExchangeSaveInfo : RecWebBase
{
    public RecUpdateExchangeSaveInfo()
    {
    }
}

public class ReqExchangeItem : ReqWebBase
{
    /// <summary>
    /// 要扣除的
    /// </summary>
    public Dictionary<int, int> DeductItem;
    /// <summary>
    /// 获得的
    /// </summary>
    public Dictionary<int, int> GainItem;
    /// <summary>
    /// 置换的时候的折扣
    /// </summary>
    public float SaleRate;
    /// <summary>
    /// 获得的乘算系数
    /// </summary>
    public float GainRate;

    /// <summary>
    /// Has no initializer, like the other three maps in this class, so it is null until assigned.
    /// </summary>
    public Dictionary<int, List<LimitedGoods>> GainLimitsItem;
    public Dictionary<int, List<LimitedGoods>> LimitsDeductItem;

    public ReqExchangeItem()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_EXCHANGE_ITEM;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        // All four maps are serialized before the base request is created, so any exception from
        // serialization surfaces before a request object exists.
        string DeductItemStr = ProxyGameStaticData.Serialize<Dictionary<int, int>>(DeductItem);
        string GainItemStr = ProxyGameStaticData.Serialize<Dictionary<int, int>>(GainItem);
        string GainLimitsItemStr = ProxyGameStaticData.Serialize<Dictionary<int, List<LimitedGoods>>>(GainLimitsItem);
        string LimitsDeductItemStr = ProxyGameStaticData.Serialize<Dictionary<int, List<LimitedGoods>>>(LimitsDeductItem);
        HTTPRequest request = base.CreateRequest();
        request.AddField("deductitem", DeductItemStr);
        request.AddField("gainitem", GainItemStr);
        // The two rates are floats posted through their default ToString, in between the plain and
        // the limited item maps.
        request.AddField("salerate", SaleRate.ToString());
        request.AddField("gainrate", GainRate.ToString());

        // Calling ToString on a string returns that same string, so gainLimitsItems and
        // limitsDeductItems carry the serializer output unchanged.
        request.AddField("gainLimitsItems", GainLimitsItemStr.ToString());
        request.AddField("limitsDeductItems", LimitsDeductItemStr.ToString());

        return request;
    }
}
public class RecExchangeItem : RecWebBase
{

    public RecExchangeItem()
    {
    }
}

/// <summary>
/// 上传新的节日奇珍活动积分
/// </summary>
public class ReqUpdateFesDropIntegral : ReqWebBase
{
    public int curTotalIntegral;
    /// <summary>
    /// The total is set through the constructor, but the field stays public and can still be
    /// changed before the request is built.
    /// </summary>
    public ReqUpdateFesDropIntegral(int _curTotalIntegral)
    {
        curTotalIntegral = _curTotalIntegral;
    }
    public override void HttpRequest()
    {
        // Marked MustWebServer before the message type and the base call, the same order as the
        // shop and challenge purchase requests.
        MustWebServer = true;
        WebMsgType = WEB_MSG_TYPE.REQ_UPDATE_FESTIVAL_DROP_INTEGRAL;
        base.HttpRequest();
    }
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("curtotalintegral", curTotalIntegral.ToString());
        // Also posts ConfigManager.Instance.Version under "version", read at the moment the body
        // is built rather than when the object is constructed.
        request.AddField("version", ConfigManager.Instance.Version);
        return request;
    }
}
public class RecUpdateFesDropIntegral : RecWebBase
{
    public RecUpdateFesDropIntegral()
    {
    }
}

public class ReqFesDropRankList : ReqWebBase
{
    /// <summary>
    /// Private and set only by the constructor, so the activity id is fixed once the request object
    /// exists; it is posted as "acid".
    /// </summary>
    private int m_ActID;
    public ReqFesDropRankList(int actID)
    {
        m_ActID = actID;
    }

    public override void HttpRequest()
    {
        MustWebServer = true;
        WebMsgType = WEB_MSG_TYPE.REQ_FESTIVAL_DROP_RANK_LIST;
        base.HttpRequest();
    }
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("acid", m_ActID.ToString());
        return request;
    }
}
public class RecFesDropRankList : RecWebBase
{
    /// <summary>
    /// Declared for the ranking reply; it groups the player's own standing with the reward table
    /// and the ranked entries.
    /// </summary>
    public RankListInfo RankInfo;
    public RecFesDropRankList()
    {
    }
}

/// <summary>
/// A data holder with no logic; NeedIntegral, the time window and both lists arrive as plain
/// values, and nothing here derives one from another.
/// </summary>
public class RankListInfo
{
    public int UserRank;//玩家的排名，如果玩家的排名没有在合服排名中，那么就为0
    public int UserIntegral;//玩家的积分，如果玩家的排名没有在合服排名中，那么就为0

    public int NeedIntegral;//还需要多个积分才能得到对应的名次的奖励

    public DateTime StartTime;//活动现在开始时间
    public DateTime EndTime;//活动结束时间
    /// <summary>
    /// Each entry pairs a rank pattern with its reward text, as described on RankRewardInfo; like
    /// RankList, this list has no initializer and stays null until assigned.
    /// </summary>
    public List<RankRewardInfo> AwardList;
    public List<RankRoleInfo> RankList;
}

/// <summary>
/// 榜单奖励信息
/// </summary>
public class RankRewardInfo
{
    /// <summary>
    /// 每个排名对应的名次字段\
    /// 有如3-8,55,56,500-650之类的形式
    /// </summary>
    public string AwardRank;
    /// <summary>
    /// 对应每个名次的奖励\
    /// 如：20147,20149,20360,500#20430
    /// </summary>
    public string RankReward;
}
