/*
 * Variable tagged with the BOOL type code; its value stays a raw string.
 */
using UnityEngine;

public class AIVarBool : AIVarBase{
	
	public AIVarBool () {
	}

	public override AIVarBase Init (string var, int uid) {
		base.Init (var, uid);
		this._aiVarType = (int)AIVarTypes.BOOL;
		return this;
	}
}
