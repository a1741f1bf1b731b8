// Replaces the NGUI UI kit: UIAtlas and UIFont, plain holders (the code loads an atlas by type and gives a font to labels).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
	public Material material;
}
