// メンテナンスよろしくお願いします( ー`дー´)キリッ (100%の確率でバグが塩食ってくるがな（ ・´ー・｀）=3　エロゲ脳脱却してこの心をっ) [BroadcastData.cs]

using System; // Stringクラスを扱うために必要

/// <summary>
/// @explain 全服広播Excelデータスクリプト
/// </summary>
public class BroadcastData : IClassInit<BroadcastData>
{
	#region (Member)
	private int _Id;			// ID
	private bool _IsOpen;		// 是否开启
	private string _Content;	// 广播内容
	private bool _IsAllServer;	// 是否全服
	private int _ShowTimes;		// 播放次数
	private int _IntervalTime;	// 播放时间间隔


	#endregion

	#region (関数)
	/// <summary>
	/// コンストラクタ
	/// </summary> 
	public BroadcastData() { }

	/// <summary>
	/// IDを取得・設定
	/// </summary>
	public int Id
	{
		get { return _Id; }
		set { _Id = value; } 
	}
	/// <summary>
	/// 是否开启を取得・設定
	/// </summary>
	public bool IsOpen
	{
		get { return _IsOpen; }
		set { _IsOpen = value; } 
	}
	/// <summary>
	/// 广播内容を取得・設定
	/// </summary>
	public string Content
	{
		get { return _Content; }
		set { _Content = value; } 
	}
	/// <summary>
	/// 是否全服を取得・設定
	/// </summary>
	public bool IsAllServer
	{
		get { return _IsAllServer; }
		set { _IsAllServer = value; } 
	}
	/// <summary>
	/// 播放次数を取得・設定
	/// </summary>
	public int ShowTimes
	{
		get { return _ShowTimes; }
		set { _ShowTimes = value; } 
	}
	/// <summary>
	/// 播放时间间隔を取得・設定
	/// </summary>
	public int IntervalTime
	{
		get { return _IntervalTime; }
		set { _IntervalTime = value; } 
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="_param">対象文字列</param>
	/// <returns>初期化後のデータ</returns>
	public BroadcastData Init(string _param)
	{
		// Needs at least six fields. Content cannot contain a comma, so announcement text with
		// commas breaks the column layout.
		var strData = _param.Split(','); // 「_param」から「','」で言葉を区切る

		if(!String.IsNullOrEmpty(strData[0])) _Id = int.Parse(strData[0]);
		// bool.Parse accepts only "True" or "False" in any case with surrounding whitespace; "1"
		// or "yes" throws.
		if(!String.IsNullOrEmpty(strData[1])) _IsOpen = bool.Parse(strData[1]);
		_Content = strData[2];
		if(!String.IsNullOrEmpty(strData[3])) _IsAllServer = bool.Parse(strData[3]);
		// Empty counts and intervals keep their earlier value, zero on a fresh object.
		if(!String.IsNullOrEmpty(strData[4])) _ShowTimes = int.Parse(strData[4]);
		if(!String.IsNullOrEmpty(strData[5])) _IntervalTime = int.Parse(strData[5]);

		return this;
	}

	/// <summary>
	/// 文字列として出力
	/// </summary>
	/// <returns>文字列</returns>
	public override string ToString()
	{
		// Unlike the other tables, ToString here is tab-separated, so its output cannot be fed
		// back into Init, which splits on commas.
		return Id + "\t" + IsOpen + "\t" + Content + "\t" + IsAllServer + "\t" + ShowTimes + "\t" + IntervalTime;
	}
	#endregion
}
