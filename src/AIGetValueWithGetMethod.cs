/*
 * Looks up a getter by the index parsed from its data and runs it through AIMethodMgr on each
 * call, passing the caller's parameters along.
 */
using UnityEngine;
using System.Reflection;

public class AIGetValueWithGetMethod : AIGetValueBase{
	private int _methodIndex;
	
	public AIGetValueWithGetMethod() {
	}
	
	public override string GetResultWithString(object[] methodParams) {
		return AIMethodMgr.Instance.RunAIGetMethod(this._methodIndex, null, methodParams, BindingFlags.Instance | BindingFlags.Public).ToString();
	}
	
	public override float GetResultWithFloat (object[] methodParams) {
		// The returned object is unboxed straight to float, so the getter must return a float;
		// another boxed numeric type throws here.
		return (float)AIMethodMgr.Instance.RunAIGetMethod(this._methodIndex, null, methodParams, BindingFlags.Instance | BindingFlags.Public);
	}
	
	public override void Parse (string datas) {
		this._methodIndex = int.Parse(datas);
	}
}
