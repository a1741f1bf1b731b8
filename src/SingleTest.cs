/*
 * MonoBehaviour with a protected skill field and empty Update, OnGUI, SaveData.
 */
using UnityEngine;

public class SingleTest : MonoBehaviour {

    protected SkillData _curSelectSkillData;
	void Update () {
           
	}



    void OnGUI()
    {
        
    }

    public void SaveData()
    {
    }
}
