// Stand-in for Uni2D: Uni2DSprite, a sprite renderer; it only holds the vertex colour and sorting the game sets (nothing is drawn).
using UnityEngine;

public class Uni2DSprite : MonoBehaviour
{
	[SerializeField] Color32 m_VertexColor = new Color32(255, 255, 255, 255);
	[SerializeField] int m_SortingLayerID;
	[SerializeField] int m_SortingOrder;

	// Stored as bytes (0..255); a Color assigned to it is converted.
	public Color32 VertexColor
	{
		get { return m_VertexColor; }
		set { m_VertexColor = value; }
	}

	public int SortingLayerID
	{
		get { return m_SortingLayerID; }
		set { m_SortingLayerID = value; }
	}

	public int SortingOrder
	{
		get { return m_SortingOrder; }
		set { m_SortingOrder = value; }
	}
}
