/*
 * Hides its own GameObject when AnimCallBack is invoked.
 */
using UnityEngine;

public class FixedSkillAnimFxCallBack : MonoBehaviour {

	public FixedSkillAnimFxCallBack(){

	}

	public void AnimCallBack(){
		this.gameObject.SetActive(false) ;
	}
}
