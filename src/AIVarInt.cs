/*
 * Variable tagged with the INT type code; the value is kept unparsed.
 */
using UnityEngine;

public class AIVarInt : AIVarBase{

	public AIVarInt () {
	}
	
	public override AIVarBase Init (string var, int uid) {
		base.Init (var, uid);
		this._aiVarType = (int)AIVarTypes.INT;
		return this;
	}
}
