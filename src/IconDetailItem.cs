/*
 * Opens the item detail HUD for the item id set on this component and passes the pointer position
 * at call time, so the panel can be placed near the touch. Ids with no item info are ignored.
 */
using UnityEngine;

/// <summary>
/// 道具详情item.
/// </summary>
public class IconDetailItem : MonoBehaviour
{
    //物品类型
    public int m_ItemID;

    private NewItemData _data = null;
    private Vector2 _touchPos = Vector2.zero;

    public void OpenDetailPanel()
    {
        _data = DataManager.GetItemInfo(m_ItemID);

        if (_data == null)
        {
            return;
        }

        _touchPos = Input.mousePosition;

        if (_data != null)
        {
            HudItemDetail huid = HudManager.Instance.OpenHud(HudType.HudItemDetail, true) as HudItemDetail;
            if (huid != null)
            {
                huid.SetData(_data, _touchPos);
            }
        }
    }
}
