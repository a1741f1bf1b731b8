public enum SuitType
{
    /// <summary>
    /// Numbering starts at 1 and then counts up implicitly, reaching ZhiBao4 at 7.
    /// </summary>
    PuTong = 1,	                    //普通
	XiYou,                          //稀有
    JueShi,						    //绝世

	ZhiBao1,					    //至宝1
	ZhiBao2,					    //至宝2
	ZhiBao3,					    //至宝3
	ZhiBao4,					    //至宝4
}
