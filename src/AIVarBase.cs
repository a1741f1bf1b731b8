/*
 * Holds one AI variable as a string value with a uid and a type code. Subclasses fill the type
 * code in Init, and Init returns the object itself so a factory can create and initialise it in
 * one expression.
 */
using UnityEngine;

public class AIVarBase {
	protected int  _uid;
	protected int _aiVarType;
	protected string _aiVar;
	
	public AIVarBase () {
	}
	
	public int UID {
		get{return _uid;}
	}
	
	public int AIVarTyep {
		get{return _aiVarType;}
	}
	
	public string AIVar {
		get {return _aiVar;}
	}
	
	/// <summary>
	/// 初始化数据
	/// </summary>
	/// <param name="var">Variable.</param>
	/// <param name="uid">Uid.</param>
	public virtual AIVarBase Init(string var, int uid) {
		this._aiVar = var;
		this._uid = uid;
		return this;
	}	
	
	public virtual void UpdateVar(string newValue) {
		this._aiVar = newValue;
	}
	
	/// <summary>
	/// 销毁
	/// </summary>
	public virtual void OnDestroy() {
		
	}
	
	public override string ToString () {
		return "_uid:" + this._uid + "->_aiVarType:" + this._aiVarType + "->_aiVar:" + this._aiVar;
	}
}
