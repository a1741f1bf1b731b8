using System;
/// <summary>
/// 每日任务成就奖励
/// </summary>
public class DailyTaskAchieveValueData : IClassInit<DailyTaskAchieveValueData>
{
	/// <summary>
	/// 数据库id
	/// </summary>
	private int _Id;
	/// <summary>
	/// 需求积累活跃度
	/// </summary>
	private EncryptInt _NeedValue;
	/// <summary>
	/// 道具1Id
	/// </summary>
	private EncryptInt _RewardItemId1;
	/// <summary>
	/// 道具1数量
	/// </summary>
	private EncryptInt _RewardItemNum1;
	/// <summary>
	/// 道具2Id
	/// </summary>
	private EncryptInt _RewardItemId2;
	/// <summary>
	/// 道具2数量
	/// </summary>
	private EncryptInt _RewardItemNum2;
	/// <summary>
	/// 道具3id
	/// </summary>
	private EncryptInt _RewardItemId3;
	/// <summary>
	/// 道具3数量
	/// </summary>
	private EncryptInt _RewardItemNum3;


	public DailyTaskAchieveValueData(){}
	
	/// <summary>
	/// 数据库id
	/// </summary>
	public int Id
	{
		get{return this._Id;}
		set{this._Id = value;}
	}
	
	/// <summary>
	/// 需求积累活跃度
	/// </summary>
	public int NeedValue
	{
		get{return this._NeedValue;}
		set{this._NeedValue = value;}
	}
	
	/// <summary>
	/// 道具1Id
	/// </summary>
	public int RewardItemId1
	{
		get{return this._RewardItemId1;}
		set{this._RewardItemId1 = value;}
	}
	
	/// <summary>
	/// 道具1数量
	/// </summary>
	public int RewardItemNum1
	{
		get{return this._RewardItemNum1;}
		set{this._RewardItemNum1 = value;}
	}
	
	/// <summary>
	/// 道具2Id
	/// </summary>
	public int RewardItemId2
	{
		get{return this._RewardItemId2;}
		set{this._RewardItemId2 = value;}
	}
	
	/// <summary>
	/// 道具2数量
	/// </summary>
	public int RewardItemNum2
	{
		get{return this._RewardItemNum2;}
		set{this._RewardItemNum2 = value;}
	}
	
	/// <summary>
	/// 道具3id
	/// </summary>
	public int RewardItemId3
	{
		get{return this._RewardItemId3;}
		set{this._RewardItemId3 = value;}
	}
	
	/// <summary>
	/// 道具3数量
	/// </summary>
	public int RewardItemNum3
	{
		get{return this._RewardItemNum3;}
		set{this._RewardItemNum3 = value;}
	}
	
	/// <summary>
	/// 初始化, 格式:char[]{','}
	/// </summary>
	public DailyTaskAchieveValueData Init(string _param)
	{
		// The row must hold at least 8 columns in this order: id, needed activity value, then
		// three pairs of reward item id and count.
		string[] param = _param.Split(',');
	  	
		// An empty column leaves the field unchanged. Non-numeric text throws a FormatException.
		if (!string.IsNullOrEmpty(param[0])) _Id = int.Parse(param[0]);
	  	
		// The parsed int is assigned directly to the EncryptInt field, in the same way the
		// property setter below assigns it.
		if (!string.IsNullOrEmpty(param[1])) _NeedValue = int.Parse(param[1]);
	  	
		if (!string.IsNullOrEmpty(param[2])) _RewardItemId1 = int.Parse(param[2]);
	  	
		if (!string.IsNullOrEmpty(param[3])) _RewardItemNum1 = int.Parse(param[3]);
	  	
		if (!string.IsNullOrEmpty(param[4])) _RewardItemId2 = int.Parse(param[4]);
	  	
		if (!string.IsNullOrEmpty(param[5])) _RewardItemNum2 = int.Parse(param[5]);
	  	
		if (!string.IsNullOrEmpty(param[6])) _RewardItemId3 = int.Parse(param[6]);
	  	
		if (!string.IsNullOrEmpty(param[7])) _RewardItemNum3 = int.Parse(param[7]);
	  	
	  	return this;
	}
	
	/// <summary>
	/// 以特定格式输出类成员值
	/// </summary>
	public override string ToString()
	{
		// Fields are separated by tabs, not commas, so this output cannot be passed back to Init.
		return Id+"\t"+NeedValue+"\t"+RewardItemId1+"\t"+RewardItemNum1+"\t"+RewardItemId2+"\t"+RewardItemNum2+"\t"+RewardItemId3+"\t"+RewardItemNum3;
	}
}
