using Newtonsoft.Json;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads a self-defined AI variable. Each call writes the parsed uid into slot 1 of the caller's
/// array, so the array needs at least two elements and is changed in place. It then casts
/// AIMethodMgr's result to AIVarBase and returns its string, parsed with float.Parse for the float
/// form.
/// </summary>
public class AIGetValueWithSelfDefineVar : AIGetValueBase{
	private int _varUid;
	
	public AIGetValueWithSelfDefineVar() {
	}
	
	public override string GetResultWithString(object[] methodParams) {
		methodParams[1] = _varUid;
        return ((AIVarBase)AIMethodMgr.Instance.RunAIVarMethod(null, methodParams, BindingFlags.Instance | BindingFlags.Public)).AIVar;
	}

	public override float GetResultWithFloat(object[] methodParams) {
		methodParams[1] = _varUid;
        return float.Parse(((AIVarBase)AIMethodMgr.Instance.RunAIVarMethod(null, methodParams, BindingFlags.Instance | BindingFlags.Public)).AIVar);
	}
	
	public override void Parse (string datas) {
		this._varUid = int.Parse(datas);
	}
}
