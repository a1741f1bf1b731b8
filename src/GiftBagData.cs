using System;
using System.Globalization;
/// <summary>
/// 礼包数据
/// </summary>
public class GiftBagData : IClassInit<GiftBagData>
{
	/// <summary>
	/// iD,主键
	/// </summary>
	private int _Id;
	/// <summary>
	/// 类型
	/// </summary>
	private GiftBagType _GiftBagType;
	/// <summary>
	/// 名字
	/// </summary>
	private string _Name;
	/// <summary>
	/// 名字,非IP版本
	/// </summary>
	private string _NameNoIp;
	/// <summary>
	/// 描述
	/// </summary>
	private string _Descript;
	/// <summary>
	/// 图片
	/// </summary>
	private string _Pic;
	/// <summary>
	/// 立绘
	/// </summary>
	private string _CG;
	/// <summary>
	/// 立绘,非IP版本
	/// </summary>
	private string _CGNoIp;
	/// <summary>
	/// 名字精灵名
	/// </summary>
	private string _NameSprite;
	/// <summary>
	/// 名字精灵名(非IP)
	/// </summary>
	private string _NameNoIpSprite;
	/// <summary>
	/// 名字精灵位置
	/// </summary>
	private string _NameSpritePos;
	/// <summary>
	/// 奖品id
	/// </summary>
	private string _Reward;
	/// <summary>
	/// 礼包折扣
	/// </summary>
	private float _Discount;
	/// <summary>
	/// 首次双倍
	/// </summary>
	private bool _DoubleByFirst;
	/// <summary>
	/// 首充礼包单独奖励
	/// </summary>
	private string _FirstBuyRewards;
	/// <summary>
	/// 普通的奖品
	/// </summary>
	private string _NormalBuyRewards;
	/// <summary>
	/// 角色卡级别
	/// </summary>
	private CARD_LEVEL _Level;
	/// <summary>
	/// 每天是否只能买一个
	/// </summary>
	private bool _OnlyBuyOnceEveryDay;
	/// <summary>
	/// 对应的充值id
	/// </summary>
	private int _BuyId;
	/// <summary>
	/// 购买按钮相对位置
	/// </summary>
	private string _ButtonPos;
	/// <summary>
	/// 右上角关闭按钮相对位置
	/// </summary>
	private string _CloseBtnPos;
	/// <summary>
	/// 是否是合作方礼包
	/// </summary>
	private bool _IsBridaNo;
	/// <summary>
	/// 0：不解锁　武功　1：富二代　2：鹅鹅鹅
	/// </summary>
	private int _AutoUnlockWuGong;
	/// <summary>
	/// CG图左右位置
	/// </summary>
	private int _CGPosX;
	/// <summary>
	/// CG图上下位置
	/// </summary>
	private float _CGPosY;
	/// <summary>
	/// CG图缩放比
	/// </summary>
	private float _CGScale;


	public GiftBagData(){}
	
	/// <summary>
	/// iD,主键
	/// </summary>
	public int Id
	{
		get{return this._Id;}
		set{this._Id = value;}
	}
	
	/// <summary>
	/// 类型
	/// </summary>
	public GiftBagType GiftBagType
	{
		get{return this._GiftBagType;}
		set{this._GiftBagType = value;}
	}
	
	/// <summary>
	/// 名字
	/// </summary>
	public string Name
	{
		get{return this._Name;}
		set{this._Name = value;}
	}
	
	/// <summary>
	/// 名字,非IP版本
	/// </summary>
	public string NameNoIp
	{
		get{return this._NameNoIp;}
		set{this._NameNoIp = value;}
	}
	
	/// <summary>
	/// 描述
	/// </summary>
	public string Descript
	{
		get{return this._Descript;}
		set{this._Descript = value;}
	}
	
	/// <summary>
	/// 图片
	/// </summary>
	public string Pic
	{
		get{return this._Pic;}
		set{this._Pic = value;}
	}
	
	/// <summary>
	/// 立绘
	/// </summary>
	public string CG
	{
		get{return this._CG;}
		set{this._CG = value;}
	}
	
	/// <summary>
	/// 立绘,非IP版本
	/// </summary>
	public string CGNoIp
	{
		get{return this._CGNoIp;}
		set{this._CGNoIp = value;}
	}
	
	/// <summary>
	/// 名字精灵名
	/// </summary>
	public string NameSprite
	{
		get{return this._NameSprite;}
		set{this._NameSprite = value;}
	}
	
	/// <summary>
	/// 名字精灵名(非IP)
	/// </summary>
	public string NameNoIpSprite
	{
		get{return this._NameNoIpSprite;}
		set{this._NameNoIpSprite = value;}
	}
	
	/// <summary>
	/// 名字精灵位置
	/// </summary>
	public string NameSpritePos
	{
		get{return this._NameSpritePos;}
		set{this._NameSpritePos = value;}
	}
	
	/// <summary>
	/// 奖品id
	/// </summary>
	public string Reward
	{
		get{return this._Reward;}
		set{this._Reward = value;}
	}
	
	/// <summary>
	/// 礼包折扣
	/// </summary>
	public float Discount
	{
		get{return this._Discount;}
		set{this._Discount = value;}
	}
	
	/// <summary>
	/// 首次双倍
	/// </summary>
	public bool DoubleByFirst
	{
		get{return this._DoubleByFirst;}
		set{this._DoubleByFirst = value;}
	}
	
	/// <summary>
	/// 首充礼包单独奖励
	/// </summary>
	public string FirstBuyRewards
	{
		get{return this._FirstBuyRewards;}
		set{this._FirstBuyRewards = value;}
	}
	
	/// <summary>
	/// 普通的奖品
	/// </summary>
	public string NormalBuyRewards
	{
		get{return this._NormalBuyRewards;}
		set{this._NormalBuyRewards = value;}
	}
	
	/// <summary>
	/// 角色卡级别
	/// </summary>
	public CARD_LEVEL Level
	{
		get{return this._Level;}
		set{this._Level = value;}
	}
	
	/// <summary>
	/// 每天是否只能买一个
	/// </summary>
	public bool OnlyBuyOnceEveryDay
	{
		get{return this._OnlyBuyOnceEveryDay;}
		set{this._OnlyBuyOnceEveryDay = value;}
	}
	
	/// <summary>
	/// 对应的充值id
	/// </summary>
	public int BuyId
	{
		get{return this._BuyId;}
		set{this._BuyId = value;}
	}
	
	/// <summary>
	/// 购买按钮相对位置
	/// </summary>
	public string ButtonPos
	{
		get{return this._ButtonPos;}
		set{this._ButtonPos = value;}
	}
	
	/// <summary>
	/// 右上角关闭按钮相对位置
	/// </summary>
	public string CloseBtnPos
	{
		get{return this._CloseBtnPos;}
		set{this._CloseBtnPos = value;}
	}
	
	/// <summary>
	/// 是否是合作方礼包
	/// </summary>
	public bool IsBridaNo
	{
		get{return this._IsBridaNo;}
		set{this._IsBridaNo = value;}
	}
	
	/// <summary>
	/// 0：不解锁　武功　1：富二代　2：鹅鹅鹅
	/// </summary>
	public int AutoUnlockWuGong
	{
		get{return this._AutoUnlockWuGong;}
		set{this._AutoUnlockWuGong = value;}
	}
	
	/// <summary>
	/// CG图左右位置
	/// </summary>
	public int CGPosX
	{
		get{return this._CGPosX;}
		set{this._CGPosX = value;}
	}
	
	/// <summary>
	/// CG图上下位置
	/// </summary>
	public float CGPosY
	{
		get{return this._CGPosY;}
		set{this._CGPosY = value;}
	}
	
	/// <summary>
	/// CG图缩放比
	/// </summary>
	public float CGScale
	{
		get{return this._CGScale;}
		set{this._CGScale = value;}
	}
	
	/// <summary>
	/// 是否稀有（抽奖时按卡牌等级设定，不在表中）
	/// </summary>
	public bool IsXiYou
	{
		get;
		set;
	}
	
	/// <summary>
	/// 初始化, 格式:char[]{','}
	/// </summary>
	public GiftBagData Init(string _param)
	{
		// The row must hold at least 26 columns in exactly this order. Reward and position texts
		// are stored raw, so any inner separator they use cannot be a comma.
		string[] param = _param.Split(',');
	  	
		if (!string.IsNullOrEmpty(param[0])) _Id = int.Parse(param[0]);
	  	
		// The type column is converted by name or value through Convert2EnumType. An empty column
		// leaves the type at its default enum value.
		if (!string.IsNullOrEmpty(param[1])) _GiftBagType = param[1].Convert2EnumType<GiftBagType>();
	  	
		_Name = param[2];
	  	
		_NameNoIp = param[3];
	  	
		_Descript = param[4];
	  	
		_Pic = param[5];
	  	
		_CG = param[6];
	  	
		_CGNoIp = param[7];
	  	
		_NameSprite = param[8];
	  	
		_NameNoIpSprite = param[9];
	  	
		// The position is stored as raw text. It is split into coordinates elsewhere, so it must
		// use a separator other than a comma.
		_NameSpritePos = param[10];
	  	
		_Reward = param[11];
	  	
		// The discount is parsed with the invariant culture, so "0.8" reads the same on every
		// device.
		if (!string.IsNullOrEmpty(param[12])) _Discount = float.Parse(param[12], CultureInfo.InvariantCulture);
	  	
		// Only "True" or "False" in any letter case are accepted. Other text throws.
		if (!string.IsNullOrEmpty(param[13])) _DoubleByFirst = bool.Parse(param[13]);
	  	
		_FirstBuyRewards = param[14];
	  	
		_NormalBuyRewards = param[15];
	  	
		// An empty card level column leaves the default enum value in place.
		if (!string.IsNullOrEmpty(param[16])) _Level = param[16].Convert2EnumType<CARD_LEVEL>();
	  	
		if (!string.IsNullOrEmpty(param[17])) _OnlyBuyOnceEveryDay = bool.Parse(param[17]);
	  	
		if (!string.IsNullOrEmpty(param[18])) _BuyId = int.Parse(param[18]);
	  	
		_ButtonPos = param[19];
	  	
		_CloseBtnPos = param[20];
	  	
		if (!string.IsNullOrEmpty(param[21])) _IsBridaNo = bool.Parse(param[21]);
	  	
		// This column is a plain int code. Per the field note, 0 means no skill is unlocked.
		if (!string.IsNullOrEmpty(param[22])) _AutoUnlockWuGong = int.Parse(param[22]);
	  	
		// CGPosX is parsed as an int, so a column like "12.5" throws, while CGPosY and CGScale
		// accept decimals.
		if (!string.IsNullOrEmpty(param[23])) _CGPosX = int.Parse(param[23]);
	  	
		if (!string.IsNullOrEmpty(param[24])) _CGPosY = float.Parse(param[24], CultureInfo.InvariantCulture);
	  	
		if (!string.IsNullOrEmpty(param[25])) _CGScale = float.Parse(param[25], CultureInfo.InvariantCulture);
	  	
	  	// Empty numeric, bool and enum columns keep their previous values. Text columns always
	  	// take the column text.
	  	return this;
	}
	
	/// <summary>
	/// 以特定格式输出类成员值, 通过Init函数可直接转为此类
	/// </summary>
	public override string ToString()
	{
		// Enums print by name here, so Convert2EnumType must accept names for the output to parse
		// back through Init.
		return  Id+","+GiftBagType+","+Name+","+NameNoIp+","+Descript+","+Pic+","+CG+","+CGNoIp+","+NameSprite+","+NameNoIpSprite+","+NameSpritePos+","+Reward+","+Discount+","+DoubleByFirst+","+FirstBuyRewards+","+NormalBuyRewards+","+Level+","+OnlyBuyOnceEveryDay+","+BuyId+","+ButtonPos+","+CloseBtnPos+","+IsBridaNo+","+AutoUnlockWuGong+","+CGPosX+","+CGPosY+","+CGScale;
	}
	
	/// <summary>
	/// 以可读格式输出类成员值
	/// </summary>
	public string GetString()
	{
		return Id + "\t" + GiftBagType + "\t" + Name + "\t" + NameNoIp + "\t" + Descript + "\t" + Pic + "\t" + CG + "\t" + CGNoIp + "\t" + NameSprite + "\t" + NameNoIpSprite + "\t" + NameSpritePos + "\t" + Reward + "\t" + Discount + "\t" + DoubleByFirst + "\t" + FirstBuyRewards + "\t" + NormalBuyRewards + "\t" + Level + "\t" + OnlyBuyOnceEveryDay + "\t" + BuyId + "\t" + ButtonPos + "\t" + CloseBtnPos + "\t" + IsBridaNo + "\t" + AutoUnlockWuGong + "\t" + CGPosX + "\t" + CGPosY + "\t" + CGScale;
	}
}
