/*
 * Sets each listed widget's width to the screen width in NGUI virtual units, scaled by the UI
 * root's active height, and stores the size in static fields.
 */
using UnityEngine;
using PG;
/// <summary>
/// NGUI  UI适配   修改widget的width  适配宽屏
/// </summary>

public class UIAdjustResolution : MonoBehaviour {
	public UIWidget[] m_widgets;

	public static int s_width;

    public static int s_height;

	void Awake()
	{
		if (m_widgets == null || m_widgets.Length == 0)
		{
			return;
		}

		UIRoot uiRoot = FindObjectOfType<UIRoot>();
		if (uiRoot != null)
		{
			float multiple = (float)uiRoot.activeHeight / Screen.height;
			int height = Mathf.RoundToInt(Screen.height * multiple);
			// With an active height of 640 on a 1920 by 1080 screen and a full camera rect,
			// multiple is 0.593, height is 640 and width is 1138.
			int width = Mathf.RoundToInt((Screen.width * multiple) 
				/ (UICamera.mainCamera.rect.height / UICamera.mainCamera.rect.width));
			SetWidthAndHeight(width, height);			
			for (int i = 0; i < m_widgets.Length; ++i )
			{
				m_widgets[i].width = width;
			}
		}
	}

	void Start () {
	    
	}

	void SetWidthAndHeight(int width, int height)
	{
		s_width = width + 2;
        s_height = height;
	}
}
