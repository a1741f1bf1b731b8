using System;
/// <summary>
/// 首次充值数据
/// </summary>
public class FirstChargeData : IClassInit<FirstChargeData>
{
	/// <summary>
	/// iD,主键
	/// </summary>
	private int _Id;
	/// <summary>
	/// 主键
	/// </summary>
	private int _GiftBagId;
	/// <summary>
	/// 礼包名
	/// </summary>
	private string _Name;
	/// <summary>
	/// 礼包名(IP关闭）
	/// </summary>
	private string _NameNoIP;
	/// <summary>
	/// 描述
	/// </summary>
	private string _Describe;
	/// <summary>
	/// 描述(IP关闭）
	/// </summary>
	private string _DescribeNoIP;
	/// <summary>
	/// 首次奖励
	/// </summary>
	private string _Reward1;
	/// <summary>
	/// 奖励
	/// </summary>
	private string _Reward2;
	/// <summary>
	/// 星级
	/// </summary>
	private int _StarLevel;
	/// <summary>
	/// 角色预制体
	/// </summary>
	private string _CharacterPath;


	public FirstChargeData(){}
	
	/// <summary>
	/// iD,主键
	/// </summary>
	public int Id
	{
		get{return this._Id;}
		set{this._Id = value;}
	}
	
	/// <summary>
	/// 主键
	/// </summary>
	public int GiftBagId
	{
		get{return this._GiftBagId;}
		set{this._GiftBagId = value;}
	}
	
	/// <summary>
	/// 礼包名
	/// </summary>
	public string Name
	{
		get{return this._Name;}
		set{this._Name = value;}
	}
	
	/// <summary>
	/// 礼包名(IP关闭）
	/// </summary>
	public string NameNoIP
	{
		get{return this._NameNoIP;}
		set{this._NameNoIP = value;}
	}
	
	/// <summary>
	/// 描述
	/// </summary>
	public string Describe
	{
		get{return this._Describe;}
		set{this._Describe = value;}
	}
	
	/// <summary>
	/// 描述(IP关闭）
	/// </summary>
	public string DescribeNoIP
	{
		get{return this._DescribeNoIP;}
		set{this._DescribeNoIP = value;}
	}
	
	/// <summary>
	/// 首次奖励
	/// </summary>
	public string Reward1
	{
		get{return this._Reward1;}
		set{this._Reward1 = value;}
	}
	
	/// <summary>
	/// 奖励
	/// </summary>
	public string Reward2
	{
		get{return this._Reward2;}
		set{this._Reward2 = value;}
	}
	
	/// <summary>
	/// 星级
	/// </summary>
	public int StarLevel
	{
		get{return this._StarLevel;}
		set{this._StarLevel = value;}
	}
	
	/// <summary>
	/// 角色预制体
	/// </summary>
	public string CharacterPath
	{
		get{return this._CharacterPath;}
		set{this._CharacterPath = value;}
	}
	
	/// <summary>
	/// 初始化, 格式:char[]{','}
	/// </summary>
	public FirstChargeData Init(string _param)
	{
		// The row must hold at least 10 columns in this order. The name, description and reward
		// texts cannot contain commas, because they would split into extra columns.
		string[] param = _param.Split(',');
	  	
		// An empty id column leaves the field unchanged. Non-numeric text throws a
		// FormatException.
		if (!string.IsNullOrEmpty(param[0])) _Id = int.Parse(param[0]);
	  	
		if (!string.IsNullOrEmpty(param[1])) _GiftBagId = int.Parse(param[1]);
	  	
		_Name = param[2];
	  	
		_NameNoIP = param[3];
	  	
		_Describe = param[4];
	  	
		_DescribeNoIP = param[5];
	  	
		// Both reward columns are kept as raw strings. Any inner format is read elsewhere, so it
		// must avoid commas.
		_Reward1 = param[6];
	  	
		_Reward2 = param[7];
	  	
		if (!string.IsNullOrEmpty(param[8])) _StarLevel = int.Parse(param[8]);
	  	
		_CharacterPath = param[9];
	  	
	  	return this;
	}
	
	/// <summary>
	/// 以特定格式输出类成员值, 通过Init函数可直接转为此类
	/// </summary>
	public override string ToString()
	{
		// The output has the same column order as Init, so it round-trips when the text fields
		// contain no commas.
		return  Id+","+GiftBagId+","+Name+","+NameNoIP+","+Describe+","+DescribeNoIP+","+Reward1+","+Reward2+","+StarLevel+","+CharacterPath;
	}
	
	/// <summary>
	/// 以可读格式输出类成员值
	/// </summary>
	public string GetString()
	{
		return Id + "\t" + GiftBagId + "\t" + Name + "\t" + NameNoIP + "\t" + Describe + "\t" + DescribeNoIP + "\t" + Reward1 + "\t" + Reward2 + "\t" + StarLevel + "\t" + CharacterPath;
	}
}
