// Stand-in for Anima2D: SpriteMeshInstance, the skinned sprite-mesh renderer; it only holds the colour and sorting the game sets (nothing is drawn).
using UnityEngine;

namespace Anima2D
{
	public class SpriteMeshInstance : MonoBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] int m_SortingLayerID;
		[SerializeField] int m_SortingOrder;

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}

		// Takes the sorting layer's id, as the game passes it.
		public void SetSortingLayerName(int sortingLayerID)
		{
			m_SortingLayerID = sortingLayerID;
		}
	}
}
