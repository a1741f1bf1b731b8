// Stand-in for Camera Filter Pack: the radial-blur image effect; it only holds the settings the game sets (no image is drawn).
using UnityEngine;

public class CameraFilterPack_Blur_Radial_Fast : MonoBehaviour
{
	public float MovX = 0.5f;
	public float MovY = 0.5f;

	// Takes the changed settings; with no image to draw there is nothing to refresh.
	public void OnValidate()
	{
	}
}
