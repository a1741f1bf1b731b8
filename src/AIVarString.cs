/*
 * Variable tagged with the STRING type code, holding its text as given.
 */
using UnityEngine;

public class AIVarString : AIVarBase{
	
	public AIVarString () {
	}
	
	public override AIVarBase Init (string var, int uid) {
		base.Init (var, uid);
		this._aiVarType = (int)AIVarTypes.STRING;
		return this;
	}
}
