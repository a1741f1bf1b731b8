/*
 * Holds one constant parsed with float.Parse at Init; both result methods return it and ignore the
 * parameters.
 */
using PG;
using UnityEngine;

public class AIGetValueWithNormalSet : AIGetValueBase{
	private float _result;
	
	public AIGetValueWithNormalSet() {
	}
	
	public override string GetResultWithString(object[] methodParams) {
		return _result.ToString();
	}
	
	public override float GetResultWithFloat(object[] methodParams) {
		return this._result;
	}
	
	public override void Parse (string datas) {
		this._result = float.Parse(datas);
	}
}
