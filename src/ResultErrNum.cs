/// <summary>
/// Every value here is negative and members are grouped by system: the 11000 range for equipment,
/// 1200 for martial arts, 1300 for cards, 1400 for beauties, 100 and 200 for general errors.
/// </summary>
public enum ResultErrNum
{
    /// <summary>
    /// The equipment codes are five digits, starting at -11002, unlike the four-digit groups below.
    /// </summary>
    EquipUpgradeNotEnoughItem = -11002,    // 升级时材料不够
    EquipAlreadyMaxGrade = -11003,          // 装备已经达到最大阶段
    EquipAlreadyMaxLevel = -11004,          // 装备已经达到最大等级
    EquipIdNotFound = -11005,               // 无效的装备ID

    /// <summary>
    /// WuGongNotFound at -1200 sits next to the other -120x martial-arts codes.
    /// </summary>
    WuGongNotFound = -1200,                 // 武功不存在

    WuGongAlreadyMaxLevel = -1201,          // 武功已达到最大等级
    WuGongAlreadyMaxGrade = -1202,          // 武功已达到最大阶段
    WuGongUpNotEnoughItem = -1203,          // 升级时材料不够

    /// <summary>
    /// This is a lone code from the -1100 range.
    /// </summary>
    InvalidStageStar = -1102,               // 无效的星级

    InvalidAttachHealthDefence = -104,      // 增加不了体力和防御力

    CardUpgradeStarNotEnoughItem = -1300,   // 卡牌升星时材料不够
    CardAlreadyMaxStar = -1301,             // 卡牌已经达到最大星级

    /// <summary>
    /// The stamina codes run -107 to -109, beside -104 above.
    /// </summary>
    NotEnoughTiLi = -107,                   // 体力不足
    NotValidTiLi = -108,                    // 无效的体力Value（等于0）
    /// <summary>
    /// Per the existing note, this code is returned once the stamina cap's hundredfold limit is
    /// reached.
    /// </summary>
    AlreadyMaxTiLi = -109,                  // 达到最大体力值的100倍了

    /// <summary>
    /// The gold codes sit in the -200 range.
    /// </summary>
    NotEnoughGold = -200,                  // 金币不足
    CostGoldNotValid = -201,               // 无效的金币花费(参数错误)

    InvalidStageId = -1043,                // 无效的StageId

    // 美女系统(龙女系统)
    NotValidBeautyId = -1400,              // 无效的美女Id
    NotValidCount = -1401,                 // 无效的送礼次数
    NotValidCoinNumber = -1402,            // 无效的铜板
    NotEnoughCoin = -1403,                 // 铜板不足
    NotValidLiking = -1404,                // 无效的好感度值
    AlreadyReceiveTiLi = -1405,            // 已经领取过体力了
    AlreadyReceiveHappinessAward = -1406,  // 已经领取过愉悦度满的奖励了

    // 新增的美女操作（传音，双修）
    NotEngoughShuangXiuNum = -1407,      // 没有足够的双修次数
    NotValidShuangXiuCnt = -1408,       // 无效的双修次数
    AlreadyMaxShuangXiuCnt = -1409,       // 已经达到最大双修次数

    /// <summary>
    /// -1410 is still in the beauty range but reports overflow from an add.
    /// </summary>
    AddNumberCauseOverFlow = -1410,       // addNumber导致数值溢出
    /// <summary>
    /// The codes from -111 to -121 return to the three-digit general range.
    /// </summary>
    ExchangeNotEnoughItem = -111,           // 兑换时材料不够
    NotValidAddConsumptionNum = -112,       // 无效的消费累计数值
    NotValidDrawID = -114,                  // 无效的活动ID
    NotValidGiftId = -115,                  // 无效的GiftID
    /// <summary>
    /// AlreadyRecorded shares -116 with nothing else, but InValidGiftBagId below is the separate
    /// -116001.
    /// </summary>
    AlreadyRecorded = -116,                 // 重复提交
    AlreadyZero = -120,                      // 没有礼包物品剩余
    NotFoundCSVrow = -121,                   // 找Id不到csv的数据
    /// <summary>
    /// The six-digit code stands apart from the other ranges.
    /// </summary>
    InValidGiftBagId = -116001,
    /// <summary>
    /// The -251x values cover material and card level limits.
    /// </summary>
    NotEnoughMaterial = -2511,  //材料不足
    CardMaxLevel = -2512,       //卡牌已达到最大等级
}
