/*
 * Holds one item record, either looked up by id or passed in, and on tap opens the item detail HUD
 * with that record and the current pointer position.
 */
using UnityEngine;


public class HunShiItemDetailInfo : MonoBehaviour
{
    int         m_ItemID;

    Vector2     m_TouchPos;

    NewItemData m_ItemData;


    public void Init(int ID)
    {
        m_ItemID = ID;
        m_ItemData = Ex.GetObject(DataManager.NewItemData, ID);
    }
    public void Init(NewItemData itemData)
    {
        m_ItemID = itemData.Id;
        m_ItemData = itemData;
    }

    public void Invoke_OpenDetailPanel()
    {
        m_TouchPos = Input.mousePosition;
        // When no item data was resolved, the tap does nothing; the touch position is still
        // recorded.
        if (null != m_ItemData)
        {
            HudItemDetail hudDetail = HudManager.Instance.OpenHud(HudType.HudItemDetail, true, null, true, string.Empty) as HudItemDetail;
            if (null != hudDetail)
            {
                hudDetail.SetData(m_ItemData,m_TouchPos);
            }
        }
    }
}
