// Stand-in for Camera Filter Pack: the colour-invert image effect; the game only switches it on and off (no image is drawn).
using UnityEngine;

public class CameraFilterPack_Color_Invert : MonoBehaviour
{
}
