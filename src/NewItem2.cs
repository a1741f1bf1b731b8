/*
 * Shows an item icon with a "+count" label. Init stores the ID, the count, a bonus amount and the
 * abbreviation flag, then calls UpdateUI. UpdateUI reloads the record only when none is cached or
 * the cached one has another ID, then sets the icon and builds the label. OpenDetailPanel opens
 * the detail HUD for the cached record.
 */
using UnityEngine;

public class NewItem2 : MonoBehaviour
{
    public UI2DSprite m_icon;
    public UILabel m_numLabel;
    private int m_ID;
    int m_num;
    int _addNum;
    private Vector2 _touchPos;
    private bool isAbbreviation;
    private NewItemData _data;

    /// <summary>
    /// ItemID:物品编号  num:要添加的显示数量  addNum:要添加的红色显示数量
    /// 简洁显示物品UI
    /// </summary>
    public void Init(int ItemID, int num, int addNum = 0, bool _isAbbreviation = false)
    {
        m_ID = ItemID;
        m_num = num;
        _addNum = addNum;
        this.isAbbreviation = _isAbbreviation;

        UpdateUI();
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    private void UpdateUI()
    {
        if (_data == null || _data.Id != m_ID)
        {
            _data = DataManager.GetItemInfo(m_ID);
        }
        //正常图片模式
        m_icon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _data.IconName);
        //简洁显示信息 1,cu ; 2,gold ; 3,zuanshi
        if (isAbbreviation && m_ID == 2)
        {
            // For ID 2 with abbreviation, 2500 gives "+2.5K" and 35000 gives "+3.5W".
            if (m_num < 10000)
            {
                m_numLabel.text = "+" + (m_num / 1000.0f).ToString() + "K";
            }
            else
            {
                m_numLabel.text = "+" + (m_num / 10000.0f).ToString() + "W";
            }
        }
        else
        {
            //增加物品时的增量效果


            if (_addNum != 0)
            {
                // With count 120 and bonus 30 this gives "+120" followed by "+30" in an NGUI green
                // tag that "[-]" closes.
                m_numLabel.text = "+" + m_num.ToString() + "[00ff00]+" + _addNum + "[-]";
            }
            else
            {
                m_numLabel.text = "+" + m_num.ToString();
            }
        }

        m_numLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 打开详情面板
    /// </summary>
    public void OpenDetailPanel()
    {
        _touchPos = Input.mousePosition;

        if (_data != null)
        {
            HudItemDetail hudItemDetail = HudManager.Instance.OpenHud(HudType.HudItemDetail, true) as HudItemDetail;
            if (hudItemDetail != null)
            {
                hudItemDetail.SetData(_data, _touchPos);
            }
        }
    }
}
