// Stand-in for Camera Filter Pack: the colour-preset image effect; it only holds the settings the game sets (no image is drawn).
using UnityEngine;

public class CameraFilterPack_Colors_Adjust_PreFilters : MonoBehaviour
{
	// The presets; the game names Normal.
	public enum filters
	{
		Normal
	}

	public filters filterchoice = filters.Normal;
	public float FadeFX = 1f;

	// Takes the changed settings; with no image to draw there is nothing to refresh.
	public void OnValidate()
	{
	}
}
