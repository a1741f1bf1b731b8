/// <summary>
/// Ten path kinds valued 0 through 9 without gaps.
/// </summary>
public enum GetFashionPathType
{
	ByHuoDong_NoOpen = 0,
	ByHuoDong_Open = 1,
	ByTaoZhuang = 2,
	HasGet=3,
	HasEquip=4,
	NoGet = 5,
    ByHuoDong = 6,  // 通过不限时间活动获得
    BySpecialTip = 7,   // 获得时有特殊提示
    ByZhuJian = 8,  // 通过抽到专属柱道具获得
    NeedDirectBuy = 9,
}
