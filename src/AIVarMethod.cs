/*
 * Method object whose Init returns itself; GetAIVar looks up a character's AI variable by its uid
 * key.
 */
using UnityEngine;

public class AIVarMethod : AIMethodBase {

	public AIVarMethod() {
	}

	public override System.Object Init(System.Object[] parameters) {
		return this;
	}
	
	private AIVarBase GetAIVar(System.Object obj1, System.Object obj2) {
		CharacterBase character = obj1 as CharacterBase;
		if(character == null){
			return null;
		}
		// obj2 must be a boxed int. A non-character or an unknown key yields null.
		int key = (int)obj2;
		if(character.CharAICtrl.AIVarDic.ContainsKey(key)){
			return character.CharAICtrl.AIVarDic[key];
		}
		return null;
	}
}
