/*
 * Shows an item icon and count. Init caches the item's NewItemData row and draws both. UpdateUI
 * reloads everything only when the id changes; otherwise it just rewrites the count.
 * OpenDetailPanel opens the detail HUD at the pointer, but only for a loaded row.
 */
using UnityEngine;
using PG;

public class SimpleItem : MonoBehaviour
{
    //显示
    public UI2DSprite m_IconSprite;
    public UILabel m_NumLbl;

    [HideInInspector]
    public int m_ItemID;
    [HideInInspector]
    public int m_ItemNum;

    NewItemData m_ItemData;

    public void Init(int id, int num)
    {
        m_ItemID = id;
        m_ItemNum = num;

        m_ItemData = Ex.GetObject(DataManager.NewItemData, m_ItemID);

        _UpdateUI();
    }

    void _UpdateNumUI(int num)
    {
        m_ItemNum = num;
        m_NumLbl.text = m_ItemNum.ToString();
    }

    void _UpdateUI()
    {
        // A missing row logs an error and leaves the icon and count label unchanged, so the slot
        // keeps what it showed before.
        if (m_ItemData == null)
        {
            PGDebug.LogError(string.Format("NewItemData表中不存在ID为{0}的配置", m_ItemID));
            return;
        }

        m_IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + m_ItemData.IconName);
        _UpdateNumUI(m_ItemNum);
    }

    /// <summary>
    /// 外部接口
    /// </summary>
    /// <param name="id"></param>
    /// <param name="num"></param>
    public void UpdateUI(int id, int num)
    {
        if (m_ItemID != id)
        {
            Init(id, num);
        }
        else
        {
            _UpdateNumUI(num);
        }
    }


    public void OpenDetailPanel()
    {
        var _touchPos = Input.mousePosition;
        if (m_ItemData != null)
        {
            var hudItemDetail = HudManager.Instance.OpenHud(HudType.HudItemDetail, true) as HudItemDetail;
            if (hudItemDetail != null)
            {
                hudItemDetail.SetData(m_ItemData, _touchPos);
            }
        }
    }
}
