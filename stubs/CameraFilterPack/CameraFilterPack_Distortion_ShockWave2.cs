// Stand-in for Camera Filter Pack: the shock-wave image effect; it only holds the settings the game sets (no image is drawn).
using UnityEngine;

public class CameraFilterPack_Distortion_ShockWave2 : MonoBehaviour
{
	public float TimeX = 0f;
	public float PosX = 0.5f;
	public float PosY = 0.5f;
	public float Speed = 1f;

	// Takes the changed settings; with no image to draw there is nothing to refresh.
	public void OnValidate()
	{
	}
}
