/*
 * Variable tagged with the FLOAT type code; the value is kept unparsed.
 */
using UnityEngine;

public class AIVarFloat : AIVarBase{
	
	public AIVarFloat () {
	}
	
	public override AIVarBase Init (string var, int uid) {
		base.Init (var, uid);
		this._aiVarType = (int)AIVarTypes.FLOAT;
		return this;
	}
}
