// メンテナンスよろしくお願いします( ー`дー´)キリッ (100%の確率でバグが塩食ってくるがな（ ・´ー・｀）=3　エロゲ脳脱却してこの心をっ) [AwardOnlyShowData.cs]

using System; // Stringクラスを扱うために必要

/// <summary>
/// @explain 報酬Excelデータスクリプト
/// </summary>
public class AwardOnlyShowData : AwardData, IClassInit<AwardOnlyShowData> 
{
	#region (関数)
	/// <summary>
	/// コンストラクタ
	/// </summary> 
	public AwardOnlyShowData() { }	

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="_param">対象文字列</param>
	/// <returns>初期化後のデータ</returns>
	public new AwardOnlyShowData Init(string _param)
	{
		// base.Init returns this, which is the AwardOnlyShowData instance itself, so the cast
		// cannot yield null; parsing is identical to AwardData.
		return base.Init(_param) as AwardOnlyShowData;
	}
	#endregion
}
