using System;
using System.Globalization;
/// <summary>
/// 武功
/// </summary>
public class WuGongData : IClassInit<WuGongData>
{
	/// <summary>
	/// icon的简称 例 icon/fuzahuohe ==》 fuzahuohe
	/// </summary>
	private string _shortIconName;
	/// <summary>
	/// iD,主键
	/// </summary>
	private int _Id;
	/// <summary>
	/// 阶段
	/// </summary>
	private int _Step;
	/// <summary>
	/// 品质
	/// </summary>
	private int _Quality;
	/// <summary>
	/// 用于底边显示的品质
	/// </summary>
	private int _ShowQuality;
	/// <summary>
	/// 名称
	/// </summary>
	private string _Name;
	/// <summary>
	/// icon
	/// </summary>
	private string _Icon;
	/// <summary>
	/// 描述
	/// </summary>
	private string _Descript;
	/// <summary>
	/// 升阶材料
	/// </summary>
	private int _UpgradeStepItemId1;
	/// <summary>
	/// 升阶材料
	/// </summary>
	private int _UpgradeStepItemNumber1;
	/// <summary>
	/// 升阶材料
	/// </summary>
	private int _UpgradeStepItemId2;
	/// <summary>
	/// 升阶材料
	/// </summary>
	private int _UpgradeStepItemNumber2;
	/// <summary>
	/// 是否是武功阶段最大
	/// </summary>
	private bool _IsMax;
	/// <summary>
	/// 攻击倍率
	/// </summary>
	private float _AttackRate;
	/// <summary>
	/// T技能的伤害提升为攻击力的百分比
	/// </summary>
	private float _SkillDamageAdd;
	/// <summary>
	/// 升级的buff加成
	/// </summary>
	private float _UpgradeBuffAdd;
	/// <summary>
	/// 固定攻击力加成
	/// </summary>
	private int _AttackAdd;
	/// <summary>
	/// 升级效果
	/// </summary>
	private string _UpgradeDescript;
	/// <summary>
	/// T武功对应的技能id
	/// </summary>
	private int _SkillId;
	/// <summary>
	/// 武功等级带来的攻击加成
	/// </summary>
	private float _LevelAttackAddRate;
	/// <summary>
	/// 武功等级带来的 智力 加成
	/// </summary>
	private float _LevelDefenceAddRate;
	/// <summary>
	/// 武功等级带来的生命加成
	/// </summary>
	private float _LevelHealthAddRate;
	/// <summary>
	/// 升级上限
	/// </summary>
	private int _UpgradeLvLimit;
	/// <summary>
	/// 技能名音效
	/// </summary>
	private string _NameSound;
	/// <summary>
	/// 激活武功所需道具ID
	/// </summary>
	private int _ItemId;
	/// <summary>
	/// 显示顺序
	/// </summary>
	private int _ShowIndex;


	public WuGongData(){}
	
	public string ShortIconName
	{
		get
		{
			// The short name is computed on first read and cached, so setting Icon afterwards does
			// not change it. An empty result is not cached and is recomputed on each read.
			if (string.IsNullOrEmpty(_shortIconName))
			{
				// A null Icon throws here. An Icon with no '/' is used whole as the short name.
				if (Icon.LastIndexOf('/') == -1)
				{
					_shortIconName = Icon;					
				}
				else
				{
					// Only the text after the last '/' is kept. For example, "ui/icon/fuzahuohe"
					// gives "fuzahuohe", and "icon/" gives an empty string.
					_shortIconName = Icon.Substring(Icon.LastIndexOf('/') + 1);
				}
			}
			return _shortIconName;
		}
	}
	/// <summary>
	/// iD,主键
	/// </summary>
	public int Id
	{
		get{return this._Id;}
		set{this._Id = value;}
	}
	
	/// <summary>
	/// 阶段
	/// </summary>
	public int Step
	{
		get{return this._Step;}
		set{this._Step = value;}
	}
	
	/// <summary>
	/// 品质
	/// </summary>
	public int Quality
	{
		get{return this._Quality;}
		set{this._Quality = value;}
	}
	
	/// <summary>
	/// 用于底边显示的品質
	/// </summary>
	public int ShowQuality
	{
		get{return this._ShowQuality;}
		set{this._ShowQuality = value;}
	}
	
	/// <summary>
	/// 名称
	/// </summary>
	public string Name
	{
		get{return this._Name;}
		set{this._Name = value;}
	}
	
	/// <summary>
	/// icon
	/// </summary>
	public string Icon
	{
		get{return this._Icon;}
		set{this._Icon = value;}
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
	/// 升阶材料
	/// </summary>
	public int UpgradeStepItemId1
	{
		get{return this._UpgradeStepItemId1;}
		set{this._UpgradeStepItemId1 = value;}
	}
	
	/// <summary>
	/// 升阶材料
	/// </summary>
	public int UpgradeStepItemNumber1
	{
		get{return this._UpgradeStepItemNumber1;}
		set{this._UpgradeStepItemNumber1 = value;}
	}
	
	/// <summary>
	/// 升阶材料
	/// </summary>
	public int UpgradeStepItemId2
	{
		get{return this._UpgradeStepItemId2;}
		set{this._UpgradeStepItemId2 = value;}
	}
	
	/// <summary>
	/// 升阶材料
	/// </summary>
	public int UpgradeStepItemNumber2
	{
		get{return this._UpgradeStepItemNumber2;}
		set{this._UpgradeStepItemNumber2 = value;}
	}
	
	/// <summary>
	/// 是否是武功阶段最大
	/// </summary>
	public bool IsMax
	{
		get{return this._IsMax;}
		set{this._IsMax = value;}
	}
	
	/// <summary>
	/// 攻击倍率
	/// </summary>
	public float AttackRate
	{
		get{return this._AttackRate;}
		set{this._AttackRate = value;}
	}
	
	/// <summary>
	/// T技能的伤害提升为攻击力的百分比
	/// </summary>
	public float SkillDamageAdd
	{
		get{return this._SkillDamageAdd;}
		set{this._SkillDamageAdd = value;}
	}
	
	/// <summary>
	/// 升级的buff加成
	/// </summary>
	public float UpgradeBuffAdd
	{
		get{return this._UpgradeBuffAdd;}
		set{this._UpgradeBuffAdd = value;}
	}
	
	/// <summary>
	/// 固定攻击力加成
	/// </summary>
	public int AttackAdd
	{
		get{return this._AttackAdd;}
		set{this._AttackAdd = value;}
	}
	
	/// <summary>
	/// 升级效果
	/// </summary>
	public string UpgradeDescript
	{
		get{return this._UpgradeDescript;}
		set{this._UpgradeDescript = value;}
	}
	
	/// <summary>
	/// T武功对应的技能id
	/// </summary>
	public int SkillId
	{
		get{return this._SkillId;}
		set{this._SkillId = value;}
	}
	
	/// <summary>
	/// 武功等级带来的攻击加成
	/// </summary>
	public float LevelAttackAddRate
	{
		get{return this._LevelAttackAddRate;}
		set{this._LevelAttackAddRate = value;}
	}
	
	/// <summary>
	/// 武功等级带来的 智力 加成
	/// </summary>
	public float LevelDefenceAddRate
	{
		get{return this._LevelDefenceAddRate;}
		set{this._LevelDefenceAddRate = value;}
	}
	
	/// <summary>
	/// 武功等级带来的生命加成
	/// </summary>
	public float LevelHealthAddRate
	{
		get{return this._LevelHealthAddRate;}
		set{this._LevelHealthAddRate = value;}
	}
	
	/// <summary>
	/// 升级上限
	/// </summary>
	public int UpgradeLvLimit
	{
		get{return this._UpgradeLvLimit;}
		set{this._UpgradeLvLimit = value;}
	}
	
	/// <summary>
	/// 技能名音效
	/// </summary>
	public string NameSound
	{
		get{return this._NameSound;}
		set{this._NameSound = value;}
	}
	
	/// <summary>
	/// 激活武功所需道具ID
	/// </summary>
	public int ItemId
	{
		get{return this._ItemId;}
		set{this._ItemId = value;}
	}
	
	/// <summary>
	/// 显示顺序
	/// </summary>
	public int ShowIndex
	{
		get{return this._ShowIndex;}
		set{this._ShowIndex = value;}
	}
	
	/// <summary>
	/// 初始化, 格式:char[]{','}
	/// </summary>
	public WuGongData Init(string _param)
	{
		// The row must hold at least 25 comma-separated columns in exactly this order, or indexing
		// throws. Text columns cannot contain commas, because each comma starts a new column.
		string[] param = _param.Split(',');
	  	
		// An empty numeric column leaves the field unchanged: 0 on a fresh instance, or the
		// earlier value if Init is called again on the same object. A non-empty column that is not
		// a number throws a FormatException.
		if (!string.IsNullOrEmpty(param[0])) _Id = int.Parse(param[0]);
	  	
		if (!string.IsNullOrEmpty(param[1])) _Step = int.Parse(param[1]);
	  	
		if (!string.IsNullOrEmpty(param[2])) _Quality = int.Parse(param[2]);
	  	
		if (!string.IsNullOrEmpty(param[3])) _ShowQuality = int.Parse(param[3]);
	  	
		// Text columns are copied as they are, so an empty column gives an empty string, never
		// null.
		_Name = param[4];
	  	
		_Icon = param[5];
	  	
		_Descript = param[6];
	  	
		if (!string.IsNullOrEmpty(param[7])) _UpgradeStepItemId1 = int.Parse(param[7]);
	  	
		if (!string.IsNullOrEmpty(param[8])) _UpgradeStepItemNumber1 = int.Parse(param[8]);
	  	
		if (!string.IsNullOrEmpty(param[9])) _UpgradeStepItemId2 = int.Parse(param[9]);
	  	
		if (!string.IsNullOrEmpty(param[10])) _UpgradeStepItemNumber2 = int.Parse(param[10]);
	  	
		// bool.Parse accepts only "True" or "False", in any letter case. A value such as "1" or
		// "yes" throws.
		if (!string.IsNullOrEmpty(param[11])) _IsMax = bool.Parse(param[11]);
	  	
		// float.Parse uses the invariant culture, so the decimal separator is a dot on every
		// device.
		if (!string.IsNullOrEmpty(param[12])) _AttackRate = float.Parse(param[12], CultureInfo.InvariantCulture);
	  	
		if (!string.IsNullOrEmpty(param[13])) _SkillDamageAdd = float.Parse(param[13], CultureInfo.InvariantCulture);
	  	
		if (!string.IsNullOrEmpty(param[14])) _UpgradeBuffAdd = float.Parse(param[14], CultureInfo.InvariantCulture);
	  	
		if (!string.IsNullOrEmpty(param[15])) _AttackAdd = int.Parse(param[15]);
	  	
		_UpgradeDescript = param[16];
	  	
		if (!string.IsNullOrEmpty(param[17])) _SkillId = int.Parse(param[17]);
	  	
		if (!string.IsNullOrEmpty(param[18])) _LevelAttackAddRate = float.Parse(param[18], CultureInfo.InvariantCulture);
	  	
		if (!string.IsNullOrEmpty(param[19])) _LevelDefenceAddRate = float.Parse(param[19], CultureInfo.InvariantCulture);
	  	
		if (!string.IsNullOrEmpty(param[20])) _LevelHealthAddRate = float.Parse(param[20], CultureInfo.InvariantCulture);
	  	
		if (!string.IsNullOrEmpty(param[21])) _UpgradeLvLimit = int.Parse(param[21]);
	  	
		_NameSound = param[22];
	  	
		if (!string.IsNullOrEmpty(param[23])) _ItemId = int.Parse(param[23]);
	  	
		if (!string.IsNullOrEmpty(param[24])) _ShowIndex = int.Parse(param[24]);
	  	
	  	// Init returns the same instance, so a new record can be built and filled in one
	  	// expression.
	  	return this;
	}
	
	/// <summary>
	/// 以特定格式输出类成员值, 通过Init函数可直接转为此类
	/// </summary>
	public override string ToString()
	{
		// The output has the same column order as Init, so it can be parsed back. Bools print as
		// "True" or "False", which bool.Parse reads back, and floats print in the current culture.
		return  Id+","+Step+","+Quality+","+ShowQuality+","+Name+","+Icon+","+Descript+","+UpgradeStepItemId1+","+UpgradeStepItemNumber1+","+UpgradeStepItemId2+","+UpgradeStepItemNumber2+","+IsMax+","+AttackRate+","+SkillDamageAdd+","+UpgradeBuffAdd+","+AttackAdd+","+UpgradeDescript+","+SkillId+","+LevelAttackAddRate+","+LevelDefenceAddRate+","+LevelHealthAddRate+","+UpgradeLvLimit+","+NameSound+","+ItemId+","+ShowIndex;
	}
	
	/// <summary>
	/// 以可读格式输出类成员值
	/// </summary>
	public string GetString()
	{
		// The same fields, separated by tabs for reading, in the same order as the comma form.
		return Id + "\t" + Step + "\t" + Quality + "\t" + ShowQuality + "\t" + Name + "\t" + Icon + "\t" + Descript + "\t" + UpgradeStepItemId1 + "\t" + UpgradeStepItemNumber1 + "\t" + UpgradeStepItemId2 + "\t" + UpgradeStepItemNumber2 + "\t" + IsMax + "\t" + AttackRate + "\t" + SkillDamageAdd + "\t" + UpgradeBuffAdd + "\t" + AttackAdd + "\t" + UpgradeDescript + "\t" + SkillId + "\t" + LevelAttackAddRate + "\t" + LevelDefenceAddRate + "\t" + LevelHealthAddRate + "\t" + UpgradeLvLimit + "\t" + NameSound + "\t" + ItemId + "\t" + ShowIndex;
	}
}
