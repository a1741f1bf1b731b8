/*
 * Shows a tip string with a panel effect, then after two seconds plays another effect whose
 * callback hides the object.
 */
using UnityEngine;
using DG.Tweening;

public class LoveTips : MonoBehaviour {
	public UILabel m_tipslabel;
	public PanelEffect PanelEffect;
	// Use this for initialization
	public void Init() {
		this.gameObject.SetActive(false); 
	}
	public void EndCallback()
	{
		this.gameObject.SetActive(false); 
	}
	private float _timing;
	// Update is called once per frame
	public void Update () {
		_timing += Time.deltaTime;
		// Past two seconds, Close runs again every frame until the object is inactive.
		if (_timing >= 2.0f)
		{
			Close();
		}
	}
	
	#region 关闭窗口
	public void Close() {
		PanelEffect.Do(0, true, EndCallback, true, false);
	}
	#endregion
	#region 显示
	public void PlayTip(string str) {
		this.gameObject.SetActive(true);
		// Restarts the countdown so each tip gets two seconds.
		_timing = 0;
		m_tipslabel.text = str;
		PanelEffect.Do(0, false, null, true, false);
	}
	#endregion
}
