/// <summary>
/// Shows rewards on pre-placed icon widgets: widget j gets the item record for ids[j] with
/// counts[j], and widgets past ids.Count are hidden. counts must be at least as long as ids, and
/// ids no longer than m_ItemShowLst.
/// </summary>
public class AwardShowItem : UnityEngine.MonoBehaviour
{
	public System.Collections.Generic.List<ItemIconLbShow> m_ItemShowLst;

	public void SetData(System.Collections.Generic.List<int> ids, System.Collections.Generic.List<int> counts)
	{
		for (int j = 0; j < ids.Count; j++)
		{
			if (!m_ItemShowLst[j].gameObject.activeSelf)
			{
				m_ItemShowLst[j].gameObject.SetActive(true);
			}
			NewItemData itemData = DataManager.NewItemData.GetObject(ids[j]);
			m_ItemShowLst[j].SetData(itemData, counts[j]);
		}
		for (int i = ids.Count; i < m_ItemShowLst.Count; i++)
		{
			m_ItemShowLst[i].gameObject.SetActive(false);
		}
	}
}
