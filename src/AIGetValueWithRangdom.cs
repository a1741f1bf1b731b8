using UnityEngine;

/// <summary>
/// Returns a fresh random integer on every call, using bounds parsed from "min-max". Unity's
/// integer Random.Range excludes the maximum, so "1-5" gives 1 to 4.
/// </summary>
public class AIGetValueWithRangdom : AIGetValueBase{
	private int _minNum;
	private int _maxNum;
	
	public AIGetValueWithRangdom () {
	}
	
	public override string GetResultWithString(object[] methodParams) {
		return Random.Range(this._minNum, this._maxNum).ToString();
	}
	
	public override float GetResultWithFloat(object[] methodParams) {
		return Random.Range(this._minNum, this._maxNum);
	}
	
	public override void Parse (string datats) {
		string[] strDatas = datats.Split('-');
		int index = 0;
		// A missing piece leaves that bound at 0, so "5" gives min 5 and max 0.
		if (strDatas != null && strDatas.Length > index) {
			this._minNum = int.Parse(strDatas[index++]);
		}
		if (strDatas != null && strDatas.Length > index) {
			this._maxNum = int.Parse(strDatas[index++]);
		}
	}
}
