/*
 * On Awake, sets the camera viewport to add black bars. Screens with a height-to-width ratio above
 * 0.61 are letterboxed to 0.55, screens below 0.56 are pillarboxed to 0.56, and all others use the
 * full view.
 */
using UnityEngine;

public class ScreenAdapt : MonoBehaviour {
	public float screenHeight;
	public float screenWidth;

	public Camera Camera;
	void Awake()
	{
		screenHeight=Screen.height;
		screenWidth=Screen.width;
		Rect rect=new Rect();
		
		if (screenHeight / screenWidth > 0.61f)//黑边在上下
		{
			rect.width = 1;
			// For 1024x768 (ratio 0.75), the height is 1024*0.55/768 ≈ 0.733, centred at y ≈
			// 0.133.
			rect.height = screenWidth * 0.55f / screenHeight;
			rect.x = 0;
			rect.y = (1 - rect.height)/2F;
		}
		else if (screenHeight / screenWidth < 0.56f)//黑边在左右
		{
			rect.width = screenHeight/0.56f/ screenWidth;
			rect.height = 1;
			rect.x = (1-rect.width)/2F;
			rect.y = 0;
		}
		else
		{
			rect.width = 1;
			rect.height = 1;
			rect.x = 0;
			rect.y = 0;
		}
		Camera.rect=rect;
		
	}
}
