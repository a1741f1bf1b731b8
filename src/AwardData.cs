// メンテナンスよろしくお願いします( ー`дー´)キリッ (100%の確率でバグが塩食ってくるがな（ ・´ー・｀）=3　エロゲ脳脱却してこの心をっ) [AwardData.cs]

using System; // Stringクラスを扱うために必要

/// <summary>
/// @explain 報酬Excelデータスクリプト
/// </summary>
public class AwardData : IClassInit<AwardData>
{
	#region (Member)
	private int _Id;					//ID
	private string _Name;				// 名前
	private EncryptInt _ItemID1;		// アイテムID
	private EncryptInt _ItemNum1;		// アイテム数
	private EncryptInt _ItemID2;		// アイテムID
	private EncryptInt _ItemNum2;		// アイテム数
	private EncryptInt _ItemID3;		// アイテムID
	private EncryptInt _ItemNum3;		// アイテム数


	#endregion

	#region (関数)
	/// <summary>
	/// コンストラクタ
	/// </summary> 
	public AwardData() { }

	/// <summary>
	/// IDを取得・設定
	/// </summary>
	public int Id
	{
		get { return _Id; }
		set { _Id = value; } 
	}
	/// <summary>
	/// Nameを取得・設定
	/// </summary>
	public string Name
	{
		get { return _Name; }
		set { _Name = value; } 
	}
	/// <summary>
	/// アイテムIDを取得・設定
	/// </summary>
	public int ItemID1
	{
		get { return _ItemID1; }
		set { _ItemID1 = value; } 
	}
	/// <summary>
	/// アイテム数を取得・設定
	/// </summary>
	public int ItemNum1
	{
		get { return _ItemNum1; }
		set { _ItemNum1 = value; } 
	}
	/// <summary>
	/// アイテムIDを取得・設定
	/// </summary>
	public int ItemID2
	{
		get { return _ItemID2; }
		set { _ItemID2 = value; } 
	}
	/// <summary>
	/// アイテム数を取得・設定
	/// </summary>
	public int ItemNum2
	{
		get { return _ItemNum2; }
		set { _ItemNum2 = value; } 
	}
	/// <summary>
	/// アイテムIDを取得・設定
	/// </summary>
	public int ItemID3
	{
		get { return _ItemID3; }
		set { _ItemID3 = value; } 
	}
	/// <summary>
	/// アイテム数を取得・設定
	/// </summary>
	public int ItemNum3
	{
		get { return _ItemNum3; }
		set { _ItemNum3 = value; } 
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="_param">対象文字列</param>
	/// <returns>初期化後のデータ</returns>
	public AwardData Init(string _param)
	{
		// Needs at least eight fields; a shorter line throws on indexing. The name must not
		// contain a comma or every later column shifts.
		var strData = _param.Split(','); // 「_param」から「','」で言葉を区切る

		if(!String.IsNullOrEmpty(strData[0])) _Id = int.Parse(strData[0]);
		_Name = strData[1];
		// Parsed ints are stored through EncryptInt, relying on its conversion from int; reads
		// convert back the same way.
		if(!String.IsNullOrEmpty(strData[2])) _ItemID1 = int.Parse(strData[2]);
		// An empty count keeps the earlier value, so unused item slots can be left blank in the
		// table.
		if(!String.IsNullOrEmpty(strData[3])) _ItemNum1 = int.Parse(strData[3]);
		if(!String.IsNullOrEmpty(strData[4])) _ItemID2 = int.Parse(strData[4]);
		if(!String.IsNullOrEmpty(strData[5])) _ItemNum2 = int.Parse(strData[5]);
		if(!String.IsNullOrEmpty(strData[6])) _ItemID3 = int.Parse(strData[6]);
		if(!String.IsNullOrEmpty(strData[7])) _ItemNum3 = int.Parse(strData[7]);

		return this;
	}

	/// <summary>
	/// 文字列として出力
	/// </summary>
	/// <returns>文字列</returns>
	public override string ToString()
	{
		// Round-trips with Init only while Name has no comma; a name such as "a,b" would split
		// into two fields on reload.
		return Id + "," + Name + "," + ItemID1 + "," + ItemNum1 + "," + ItemID2 + "," + ItemNum2 + "," + ItemID3 + "," + ItemNum3;
	}

	/// <summary>
	/// 文字列として出力（見やすいように）
	/// </summary>
	/// <returns>文字列</returns>
	public string GetString()
	{
		// Tab form is for display and is not accepted by Init.
		return Id + "\t" + Name + "\t" + ItemID1 + "\t" + ItemNum1 + "\t" + ItemID2 + "\t" + ItemNum2 + "\t" + ItemID3 + "\t" + ItemNum3;
	}
	#endregion
}
