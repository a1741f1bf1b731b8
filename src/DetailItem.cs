/*
 * Shows one item as an icon with a quality background, a count label and small markers, and opens
 * an item detail panel when it is clicked. Init stores the item id and count and then calls
 * UpdateUI, which looks up the item's data, picks the sprites, formats the count and registers
 * OpenDetailPanel as the background's click handler. The item data cached by UpdateUI in _data is
 * what OpenDetailPanel hands to the detail panel, so nothing opens until Init has run.
 */
using UnityEngine;

public class DetailItem : MonoBehaviour
{
    EventDelegate ed;

    public UI2DSprite SpriteIcon;

    public UILabel RightNumLbl;
    public UILabel BottomNumLbl;

    public UI2DSprite SpriteBg;

    int id;
    int num;

    public GameObject FragmentIcon;
    public UI2DSprite m_AccessoryLevelSprite;

    /// <summary>
    /// Entry point for this widget; _itemId is looked up through DataManager and _num is the count
    /// shown in both labels.
    /// </summary>
    public void Init(int _itemId, int _num)
    {
        id = _itemId;
        num = _num;

        UpdateUI();
    }

    private void UpdateUI()
    {
        // 刷新Item数据
        if (_data == null || _data.Id != id)
        {
            // The cached item data is reused when the id is unchanged and fetched again only when
            // Init supplies a different id.
            _data = DataManager.GetItemInfo(id);
        }
        // Any of the three fragment item types turns the fragment marker on; every other type
        // turns it off.
        if (_data.ItemType == (int)ItemType.CharacterFlagment || _data.ItemType == (int)ItemType.KungFuFlagmemt ||
            _data.ItemType == (int)ItemType.AccessoryFragment)
        {
            FragmentIcon.gameObject.SetActive(true);
        }
        else
        {
            FragmentIcon.gameObject.SetActive(false);
        }
        // 饰品品质小图标
        if (m_AccessoryLevelSprite != null && _data != null)
        {
            if (_data.ItemType == (int)ItemType.Accessory)
            {
                if (!m_AccessoryLevelSprite.gameObject.activeSelf)
                {
                    m_AccessoryLevelSprite.gameObject.SetActive(true);
                }
                // The accessory's level value is used directly as an index into
                // PrefabLoader.AccessoryLevel to pick the quality badge sprite.
                AccessoryData accessoryData = DataManager.GetAccessoryDataByItemID(_data.Id);
                m_AccessoryLevelSprite.sprite2D =
                    PrefabLoader.AccessoryLevel[(int)accessoryData.AccessoryLevel].sprite2D;
            }
            else
            {
                m_AccessoryLevelSprite.gameObject.SetActive(false);
            }
        }

        // 刷新底图
        QUALITY_EMUM quality = (QUALITY_EMUM)_data.ItemQuality;
        // The background sprite path ends in the quality enum's name, so each quality value needs
        // a matching texture under $Goods.
        Sprite sp1 = Common.GetSpriteFromResources(
                ResourceType.Textures + "/$Goods/" + quality.ToString());
        SpriteBg.sprite2D = sp1;
        // 增加回调
        UIEventTrigger uiEvent = SpriteBg.GetComponent<UIEventTrigger>();
        // EventDelegate binds by method name string, so renaming OpenDetailPanel would silently
        // detach the click.
        ed = new EventDelegate(this, "OpenDetailPanel");
        uiEvent.onClick.Add(ed);
        // 刷新Icon
        SpriteIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _data.IconName);

        // 刷新数量
        if (id==(int)ItemType.Silver)
        {
            // Only when the id equals the Silver enum value, counts of 10000 or more are divided
            // by 10000 and suffixed with W, so 25000 shows as 2.5W and 9999 stays 9999.
            if(num<10000)
            {
                BottomNumLbl.text = num.ToString();
                RightNumLbl.text = num.ToString();
            }
            else
            {
                BottomNumLbl.text = (num/10000f).ToString()+"W";
                RightNumLbl.text = (num / 10000f).ToString() + "W";
            }
            
        }
        else
        {
             BottomNumLbl.text = num.ToString();
             RightNumLbl.text = num.ToString();
        }
        // 隐藏右下角数量
        RightNumLbl.enabled = false;
    }

    #region 数据

    NewItemData _data;

    #endregion

    #region 点击

    private Vector2 _touchPos;

    /// <summary>
    /// The pointer position is read when the click happens and passed to the detail HUD; if the
    /// opened HUD is not a HudItemDetail, nothing is set.
    /// </summary>
    public void OpenDetailPanel()
    {
        _touchPos = Input.mousePosition;

        if (_data != null)
        {
            // 打开详情面板,并通知面板刷新
            HudItemDetail hud = HudManager.Instance.OpenHud(HudType.HudItemDetail) as HudItemDetail;

            if (hud != null)
            {
                hud.SetData(_data, _touchPos);
            }
        }
    }

    #endregion
}
