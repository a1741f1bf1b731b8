using UnityEngine;

public class FindChildScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// Looks up the direct child named "7" and logs its GuideBtn id when it has that component.
		Transform aa = transform.Find("7");
		
		if(aa.GetComponent<GuideBtn>() != null)
		{
			PG.PGDebug.LogError(aa.GetComponent<GuideBtn>().GuideBtnId);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
		
}
