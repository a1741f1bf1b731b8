// メンテナンスよろしくお願いします( ー`дー´)キリッ (100%の確率でバグが塩食ってくるがな（ ・´ー・｀）=3　エロゲ脳脱却してこの心をっ) [AttributeData.cs]

using System;

/// <summary>
/// @explain 属性Excelデータスクリプト
/// </summary>
public class AttributeData : IClassInit<AttributeData>
{
	#region (Member)
	private int _Id;					//ID
	private AttrType _AttributeType;	//属性のタイプ
	private AttrSubModType _ModuleType;	//モジュールタイプ
	private string _Name1;				//属性名1
	private string _Name2;				//属性名2
	private string _Name3;				//属性名3
	private int _ShowLevel;				//描画レベル
	private int _ShowTpye;				//描画タイプ

	#endregion

	#region (関数)
	/// <summary>
	/// コンストラクタ
	/// </summary> 
	public AttributeData() { }

	/// <summary>
	/// IDを取得・設定
	/// </summary>
	public int Id
	{
		get { return _Id; }
		set { _Id = value; } 
	}
	
	/// <summary>
	/// attributeTypeを取得・設定
	/// </summary>
	public AttrType AttributeType
	{
		get { return _AttributeType; }
		set { _AttributeType = value; } 
	}
	
	/// <summary>
	/// ModuleTypeを取得・設定
	/// </summary>
	public AttrSubModType ModuleType
	{
		get { return _ModuleType; }
		set { _ModuleType = value; } 
	}
	
	/// <summary>
	/// Name1を取得・設定
	/// </summary>
	public string Name1
	{
		get { return _Name1; }
		set { _Name1 = value; } 
	}
	
	/// <summary>
	/// Name2を取得・設定
	/// </summary>
	public string Name2
	{
		get { return _Name2; }
		set { _Name2 = value; } 
	}
	
	/// <summary>
	/// Name3を取得・設定
	/// </summary>
	public string Name3
	{
		get { return _Name3; }
		set { _Name3 = value; } 
	}
	
	/// <summary>
	/// ShowLevelを取得・設定
	/// </summary>
	public int ShowLevel
	{
		get { return _ShowLevel; }
		set { _ShowLevel = value; } 
	}
	
	/// <summary>
	/// ShowTpyeを取得・設定
	/// </summary>
	public int ShowTpye
	{
		get { return _ShowTpye; }
		set { _ShowTpye = value; } 
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="_param">対象文字列</param>
	/// <returns>初期化後のデータ</returns>
	public AttributeData Init(string _param)
	{
		// The line must hold at least eight comma-separated fields or indexing past the array
		// throws; extra fields are ignored. Names cannot contain commas, since there is no
		// quoting.
		var strData = _param.Split(','); // 「_param」から「','」で言葉を区切る

		// Empty numeric or enum fields leave the previous value (zero or the first enum member on
		// a fresh object), while non-numeric text makes int.Parse throw.
		if(!String.IsNullOrEmpty(strData[0])) _Id = int.Parse(strData[0]);
		if(!String.IsNullOrEmpty(strData[1])) _AttributeType = Ex.Convert2EnumType<AttrType>(strData[1]);
		if(!String.IsNullOrEmpty(strData[2])) _ModuleType = Ex.Convert2EnumType<AttrSubModType>(strData[2]);
		// Name fields are copied as-is, so an empty column becomes an empty string, never null.
		_Name1 = strData[3];
		_Name2 = strData[4];
		_Name3 = strData[5];
		if(!String.IsNullOrEmpty(strData[6])) _ShowLevel = int.Parse(strData[6]);
		if(!String.IsNullOrEmpty(strData[7])) _ShowTpye = int.Parse(strData[7]);

		return this;
	}

	/// <summary>
	/// 文字列として出力
	/// </summary>
	/// <returns>文字列</returns>
	public override string ToString()
	{
		// Enums print by name here, so the output stays in the shape Init reads as long as
		// Ex.Convert2EnumType accepts names.
		return Id + "," + AttributeType + "," + ModuleType + "," + Name1 + "," + Name2 + "," + Name3 + "," + ShowLevel + "," + ShowTpye;
	}

	/// <summary>
	/// 文字列として出力（見やすいように）
	/// </summary>
	/// <returns>文字列</returns>
	public string GetString()
	{
		// Same field order as ToString, tab-separated for reading; Init cannot parse this form.
		return Id + "\t" + AttributeType + "\t" + ModuleType + "\t" + Name1 + "\t" + Name2 + "\t" + Name3 + "\t" + ShowLevel + "\t" + ShowTpye;
	}
	#endregion
}
