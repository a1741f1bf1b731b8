/*
 * Displays one item slot. Init stores the item id, count and display mode, then calls UpdateUI.
 * UpdateUI loads the item's row, sets the quality frame and icon sprites, sizes the icon, writes
 * the count and toggles the two marker objects. The Data getter loads the same row if it is read
 * before UpdateUI has cached it. The other methods attach an effect object, open or close the item
 * detail HUD at the pointer, and tint the sprites in Sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolItem : MonoBehaviour
{
    public GameObject Root;
    public GameObject FragmentIcon;
    public BoxCollider2D Collider2D;
    public UI2DSprite m_FrameBg;
    public UI2DSprite m_icon;
    public UILabel m_numLabel;
    public UILabel m_NameLbl;
    public int m_width;
    public UIEventTrigger m_EventTrigger;
    private Vector2 _touchPos;
    private NewItemData _data;
    public int m_ID = 0;
    public int m_Num;
    private GameObject m_FxObj;
    private bool m_NoNumOne = false;
    public GameObject DaGaiLv;
    public GameObject ReMen;

    /// <summary>
    /// Display mode: 0 hides both ReMen and DaGaiLv, 1 shows only ReMen, 2 shows only DaGaiLv, and
    /// any other value leaves both as they were.
    /// </summary>
    int m_showType = 0;
    public NewItemData Data
    {
        get
        {
            if (_data == null)
            {
                _data = DataManager.GetItemInfo(m_ID);
            }
            return _data;

        }
    }

    public void Init(int ItemID,int ShowType, int num = 1, bool showName = false,bool noNumOne = false)
    {
        //初始化颜色
        SetSpritesColor(Color.white);

        m_ID = ItemID;
        m_Num = num;
        m_NoNumOne = noNumOne;
        m_showType = ShowType;
        UpdateUI();
    }
    void UpdateUI()
    {
        _data = DataManager.GetItemInfo(m_ID);
        // An id of 0, or an id with no data row, hides the whole slot and skips every other
        // update.
        if (m_ID == 0||_data==null)
        {
            Root.gameObject.SetActive(false);
            return;
        }
        Root.gameObject.SetActive(true);


        QUALITY_EMUM iconQuality = (QUALITY_EMUM)_data.ItemQuality;
        m_FrameBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + iconQuality.ToString());


        Sprite iconSprite = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _data.IconName);
        m_icon.sprite2D = null;
        if (iconSprite != null)
        {
            // The source sprite's width-to-height ratio keeps the icon's aspect when its width is
            // forced below.
            float ratio = iconSprite.rect.width / iconSprite.rect.height;
            m_icon.sprite2D = iconSprite;
            // Sprites at least 90 pixels wide get 54. Below that, KungFuFlagmemt items get 43 and
            // all others 38. For example, a 100x50 sprite gets width 54 and height 54/2 = 27.
            if (iconSprite.rect.width >=90)
            {
                m_width = 54;
            }
            else if (_data.ItemType == (int)ItemType.KungFuFlagmemt) //武学
            {
                m_width = 43;
            }
            else
            {
                    m_width = 38;
            }
            m_icon.width = m_width;
            m_icon.height = (int)(m_width / ratio);
        }

        // With noNumOne set, a count of exactly 1 shows no text; any other count is formatted by
        // Common.GetEasyNumStr.
        m_numLabel.text = (m_NoNumOne && m_Num == 1) ? string.Empty : Common.GetEasyNumStr(m_Num);
        this.m_NameLbl.enabled = false;

        if (m_showType == 0)
        {
            ReMen.SetActive(false);
            DaGaiLv.SetActive(false);
        }
        else if (m_showType == 1)
        {
            ReMen.SetActive(true);
            DaGaiLv.SetActive(false);
        }
        else if (m_showType == 2)
        {
            DaGaiLv.SetActive(true);
            ReMen.SetActive(false);
        }
    }
    /// <summary>
    /// 刷新武学icon显示大小
    /// </summary>
    void _AdjustWuXueIconSize()
    {
        ItemType type = Common.GetItemType(m_ID);
        if (type == ItemType.KungFuFlagmemt)
        {
            float scale = m_FrameBg.transform.localScale.x;
            m_icon.MakePixelPerfect();
            m_icon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            // Width is the frame width times its x scale minus deltaWidth (20), so a frame of 80
            // at scale 1 gives 60. The aspect ratio is tied to width while it is set, then freed
            // again.
            m_icon.width = (int)(m_FrameBg.width * scale) - deltaWidth;
            m_icon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        }
    }
    int deltaWidth = 20;
    public void SetNumLabelSize(Vector3 scale, int fontSize)
    {
        m_numLabel.transform.localScale = scale;
        m_numLabel.fontSize = fontSize;
    }

    /// <summary>
    /// 添加特效
    /// </summary>
    /// <param name="effPath">默认路经"$LiuGuang_Effect/LiuGuang_Effect"</param>
    /// <param name="scale">默认0.72f</param>
    public void AddFx(string effPath = "$LiuGuang_Effect/LiuGuang_Effect", float scale = 0.72f)
    {
        // The effect is created only once. Later calls only reparent, recenter and rescale it, so
        // a different effPath passed later is not loaded.
        if (m_FxObj == null)
        {
            m_FxObj = Instantiate(GameRunningData.Instance.Load(ResourceType.Fx + "/" + effPath, CacheResType.None)) as GameObject;
        }
        if (m_FxObj != null)
        {

            m_FxObj.transform.parent = this.transform;
            m_FxObj.transform.localPosition = Vector3.zero;
            m_FxObj.transform.localScale = scale * Vector3.one;
        }
    }

    HudItemDetail hudItemDetail;
    public void OpenDetailPanel()
    {
        // Clearing the previous reference means CloseDetailPanel acts only on a panel opened by
        // the latest call.
        hudItemDetail = null;
        _touchPos = Input.mousePosition;
        if (_data != null)
        {
            hudItemDetail = HudManager.Instance.OpenHud(HudType.HudItemDetail, true) as HudItemDetail;
            if (hudItemDetail != null)
            {
                hudItemDetail.SetData(_data, _touchPos);
            }
        }
    }

    public void CloseDetailPanel()
    {
        if (hudItemDetail != null)
        {
            hudItemDetail.CloseDetailPanel();
        }
    }

    //子节点精灵颜色的集合
    public List<UI2DSprite> Sprites;
    /// <summary>
    /// 设置子节点精灵颜色
    /// </summary>
    public void SetSpritesColor(Color color)
    {
        for (int i = 0; i < Sprites.Count; i++)
        {
            if (Sprites[i] != null)
            {
                Sprites[i].color = color;
            }
        }
    }
}
