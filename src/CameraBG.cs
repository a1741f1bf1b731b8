/*
 * Keeps one persistent background object and, at start, shows the top bar, the left bar or
 * neither, depending on the screen's height-to-width ratio.
 */
using UnityEngine;

public class CameraBG : MonoBehaviour {
	public GameObject top;
	public GameObject left;

	private static CameraBG m_pIns = null;
	public static CameraBG sharedInstance
	{
		get { return m_pIns; }
	}
	void Awake()
	{
		// A second instance destroys its own GameObject so only the first survives scene loads.
		if (m_pIns != null)
		{
			if(m_pIns == this)
			{
				return;
			}
			Destroy (gameObject);
		}
		else {
			m_pIns = this;
		}
		DontDestroyOnLoad (this);
	}

	// Use this for initialization
	void Start () 
	{
		float height = Screen.height;
		float width = Screen.width;
		// Height 1536 over width 2048 gives 0.75 and shows top. 1080 over 2340 gives about 0.46
		// and shows left. 1080 over 1920 gives 0.5625, between the thresholds, so both bars and
		// this object are hidden.
		if((height / width) > 0.61f)
		{
			top.SetActive(true);
			left.SetActive(false);

		}
		else if((height / width) < 0.56f)
		{
			top.SetActive(false);
			left.SetActive(true);
		}
		else
		{
			top.SetActive(false);
			left.SetActive(false);
			this.gameObject.SetActive(false);
		}
	}
	
}
