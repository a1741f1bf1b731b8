/// <summary>
/// Item ids that are player values rather than bag items (as ItemType numbers them).
/// </summary>
public enum IdSpecialType
{
    人民币 = (int)ItemType.Gold,
    银两 = (int)ItemType.Silver,
    体力 = (int)ItemType.PhysicalValues,
    经验 = (int)ItemType.Exp,
    活跃值 = (int)ItemType.ActiveValue,
    月卡 = (int)ItemType.MonthCard,
    圣器币 = (int)ItemType.WeaponCoin,
    仙器币 = (int)ItemType.SkinCoin,
    飞仙币 = (int)ItemType.CaveRushMopCoin,
    三生石 = (int)ItemType.SanShengShi,
    VIP经验 = (int)ItemType.VipExp,
    武魂币 = (int)ItemType.WuMuCoin,
    工会贡献 = (int)ItemType.FesDropContributionValue,
}
