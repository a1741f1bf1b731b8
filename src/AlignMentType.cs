public enum AlignMentType
{
    /// <summary>
    /// Explicit values keep stored layout codes stable when members are added or reordered.
    /// </summary>
    None = 0,
    Horizontal = 1,
    Vertical = 2,
    ShowName = 3,
    ShopItem = 4, // 利用新道具带名字的控件 只显示道具的价格 实例化道具需要先实例化背景图 再实例化道具
    AwardTipItem = 5, // 和ShopItem类似，只显示道具名称跟数量 
    OnlyPic = 6, // 只含图片
    OnlyPicAndNum = 7,  // 只包含图片和数量 无名字 背景图直接来自RewardPropDecConfig
    IntergralShopItem = 8,
    ShowNameAtBottom = 9, // 带名称  名称显示在下方
    BottomNameTopFirstPass = 10, // 带名称  名称显示在下方 名称有顶标
    AccessoryShowItem = 11, // 配件装备 属性展示 配件选择背包
    AccessoryEquipItem = 12,  // 配件装备 道具装备 配件选择背包
    AccessoryJingJieItem = 13, // 配件精界界面 需要有缩小跨入效果
    AccessoryRefineStone = 14, // 提炼背包选取的炼心石以及是否自动添加材料

    RoyalShopItem = 15, // 尊者商城的背景图
    HudNewLottery = 16, // 新版抽奖，奖励背景来自1456，类似material盒子除去数量

    RoyalDuelEventItem = 17,   // 比武胜场奖励

    /// <summary>
    /// New values should continue after 18 rather than reuse an existing number.
    /// </summary>
    PolishCaiLiao = 18,     // 打磨 材料

}
