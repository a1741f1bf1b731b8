using System;
/// <summary>
/// 身份框id信息，非物品
/// </summary>
public class IdentityFrame : IClassInit<IdentityFrame>
{
	/// <summary>
	/// 配置id
	/// </summary>
	private int _ID;
	/// <summary>
	/// 图标id（物品表对应
	/// </summary>
	private int _ItemId;
	/// <summary>
	/// 头像的图片名称
	/// </summary>
	private string _HeadPicName;
	/// <summary>
	/// 图片路径
	/// </summary>
	private string _Path;
	/// <summary>
	/// VIP头像获取路径
	/// </summary>
	private string _GetPath;
	/// <summary>
	/// 参数（ 以后如果有特殊的处理；就在这里赋值，然后在创建身份框代码里面做操作
	/// </summary>
	private string _Param;
	/// <summary>
	/// 解锁条件类型
	/// </summary>
	private int _UnlockType;
	/// <summary>
	/// 解锁数量
	/// </summary>
	private int _UnlockNum;
	/// <summary>
	/// 解锁条件描述
	/// </summary>
	private string _UnlockConditionDescribe;
	/// <summary>
	/// 固定攻击力加成
	/// </summary>
	private string _AttackAddAttr;
	/// <summary>
	/// 固定武功加成
	/// </summary>
	private string _DefenceAddAttr;
	/// <summary>
	/// 固定生命加成
	/// </summary>
	private string _HealthAddAttr;
	/// <summary>
	/// 固定伤害加成
	/// </summary>
	private string _DamageAddAttr;
	/// <summary>
	/// 伤害减额
	/// </summary>
	private string _DamageReduceAttr;
	/// <summary>
	/// 必杀率
	/// </summary>
	private string _CriticalAttr;


	public IdentityFrame(){}
	
	/// <summary>
	/// 配置id
	/// </summary>
	public int ID
	{
		get{return this._ID;}
		set{this._ID = value;}
	}
	
	/// <summary>
	/// 图标id（物品表对应
	/// </summary>
	public int ItemId
	{
		get{return this._ItemId;}
		set{this._ItemId = value;}
	}
	
	/// <summary>
	/// 头像的图片名称
	/// </summary>
	public string HeadPicName
	{
		get{return this._HeadPicName;}
		set{this._HeadPicName = value;}
	}
	
	/// <summary>
	/// 图片路径
	/// </summary>
	public string Path
	{
		get{return this._Path;}
		set{this._Path = value;}
	}
	
	/// <summary>
	/// VIP头像获取路径
	/// </summary>
	public string GetPath
	{
		get{return this._GetPath;}
		set{this._GetPath = value;}
	}
	
	/// <summary>
	/// 参数（ 以后如果有特殊的处理；就在这里赋值，然后在创建身份框代码里面做操作
	/// </summary>
	public string Param
	{
		get{return this._Param;}
		set{this._Param = value;}
	}
	
	/// <summary>
	/// 解锁条件类型
	/// </summary>
	public int UnlockType
	{
		get{return this._UnlockType;}
		set{this._UnlockType = value;}
	}
	
	/// <summary>
	/// 解锁数量
	/// </summary>
	public int UnlockNum
	{
		get{return this._UnlockNum;}
		set{this._UnlockNum = value;}
	}
	
	/// <summary>
	/// 解锁条件描述
	/// </summary>
	public string UnlockConditionDescribe
	{
		get{return this._UnlockConditionDescribe;}
		set{this._UnlockConditionDescribe = value;}
	}
	
	/// <summary>
	/// 固定攻击力加成
	/// </summary>
	public string AttackAddAttr
	{
		get{return this._AttackAddAttr;}
		set{this._AttackAddAttr = value;}
	}
	
	/// <summary>
	/// 固定武功加成
	/// </summary>
	public string DefenceAddAttr
	{
		get{return this._DefenceAddAttr;}
		set{this._DefenceAddAttr = value;}
	}
	
	/// <summary>
	/// 固定生命加成
	/// </summary>
	public string HealthAddAttr
	{
		get{return this._HealthAddAttr;}
		set{this._HealthAddAttr = value;}
	}
	
	/// <summary>
	/// 固定伤害加成
	/// </summary>
	public string DamageAddAttr
	{
		get{return this._DamageAddAttr;}
		set{this._DamageAddAttr = value;}
	}
	
	/// <summary>
	/// 伤害减额
	/// </summary>
	public string DamageReduceAttr
	{
		get{return this._DamageReduceAttr;}
		set{this._DamageReduceAttr = value;}
	}
	
	/// <summary>
	/// 必杀率
	/// </summary>
	public string CriticalAttr
	{
		get{return this._CriticalAttr;}
		set{this._CriticalAttr = value;}
	}
	
	/// <summary>
	/// 初始化, 格式:char[]{','}
	/// </summary>
	public IdentityFrame Init(string _param)
	{
		// The row must hold at least 15 columns in this order. Only the first two and the unlock
		// columns are numeric.
		string[] param = _param.Split(',');
	  	
		// An empty id column leaves the field unchanged. Non-numeric text throws a
		// FormatException.
		if (!string.IsNullOrEmpty(param[0])) _ID = int.Parse(param[0]);
	  	
		if (!string.IsNullOrEmpty(param[1])) _ItemId = int.Parse(param[1]);
	  	
		_HeadPicName = param[2];
	  	
		_Path = param[3];
	  	
		_GetPath = param[4];
	  	
		// Param is kept as free text for special handling elsewhere, and it cannot contain a
		// comma.
		_Param = param[5];
	  	
		if (!string.IsNullOrEmpty(param[6])) _UnlockType = int.Parse(param[6]);
	  	
		if (!string.IsNullOrEmpty(param[7])) _UnlockNum = int.Parse(param[7]);
	  	
		_UnlockConditionDescribe = param[8];
	  	
		// The attribute bonuses are stored as unparsed strings, so any number format inside them
		// is read by other code and must not use commas.
		_AttackAddAttr = param[9];
	  	
		_DefenceAddAttr = param[10];
	  	
		_HealthAddAttr = param[11];
	  	
		_DamageAddAttr = param[12];
	  	
		_DamageReduceAttr = param[13];
	  	
		_CriticalAttr = param[14];
	  	
	  	return this;
	}
	
	/// <summary>
	/// 以特定格式输出类成员值, 通过Init函数可直接转为此类
	/// </summary>
	public override string ToString()
	{
		// The output has the same column order as Init, so it round-trips when no text field
		// contains a comma.
		return  ID+","+ItemId+","+HeadPicName+","+Path+","+GetPath+","+Param+","+UnlockType+","+UnlockNum+","+UnlockConditionDescribe+","+AttackAddAttr+","+DefenceAddAttr+","+HealthAddAttr+","+DamageAddAttr+","+DamageReduceAttr+","+CriticalAttr;
	}
	
	/// <summary>
	/// 以可读格式输出类成员值
	/// </summary>
	public string GetString()
	{
		// This tab-separated form is for reading only and is not accepted by Init.
		return ID + "\t" + ItemId + "\t" + HeadPicName + "\t" + Path + "\t" + GetPath + "\t" + Param + "\t" + UnlockType + "\t" + UnlockNum + "\t" + UnlockConditionDescribe + "\t" + AttackAddAttr + "\t" + DefenceAddAttr + "\t" + HealthAddAttr + "\t" + DamageAddAttr + "\t" + DamageReduceAttr + "\t" + CriticalAttr;
	}
}
