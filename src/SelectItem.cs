/*
 * A single entry in a reward-selection list. Init copies an entry's item id, count, display name
 * and reward id, keeps the owning HudSelectAward and calls UpdateUI. UpdateUI looks up the item
 * data and fills the icon, quality background, name colour, count label and the fragment and
 * accessory-level markers. Clicking the background sends the item id back to the manager.
 * ShowSelect sets both the highlight sprite and the flag read through IsSelect.
 */
using UnityEngine;

public class SelectItem : MonoBehaviour
{
    public UIDragScrollView DragScrollView;
    EventDelegate ed;
    public UI2DSprite SpriteIcon;
    public UILabel NumLbl;
    public UILabel ItemName;
    public UI2DSprite SpriteBg;
    public UI2DSprite Select;
    int id;
    int num;
    string name;
    int rewardId;
    public GameObject FragmentIcon;
    public UI2DSprite m_AccessoryLevelSprite;
    Vector2 _touchPos;
    HudSelectAward manager;
    NewItemData _data;
    bool isSelect;

    public int Id
    {
        get { return id; }
    }

    public int Num
    {
        get { return num; }
    }

    public int RewardId
    {
        get { return rewardId; }
    }

    public bool IsSelect
    {
        get { return isSelect; }
    }

    public void ShowSelect(bool _isSelect)
    {
        Select.enabled = _isSelect;
        isSelect = _isSelect;
    }

    public void Init(SelectItemInfo _info, HudSelectAward _manager)
    {
        id = _info.ShowItemId;
        num = _info.ShowItemNum;
        name = _info.ShowName;
        rewardId = _info.RewardId;
        manager = _manager;
        UpdateUI();
    }

    void UpdateUI()
    {
        // The item data is looked up again only when nothing is cached or the id has changed, so
        // repeating Init with the same id reuses the earlier lookup.
        if (_data == null || _data.Id != id)
        {
            _data = DataManager.GetItemInfo(id);
        }
        // Any of the three fragment item types shows the fragment overlay.
        if (_data.ItemType == (int)ItemType.CharacterFlagment || _data.ItemType == (int)ItemType.KungFuFlagmemt || _data.ItemType == (int)ItemType.AccessoryFragment)
        {
            FragmentIcon.gameObject.SetActive(true);
        }
        else
        {
            FragmentIcon.gameObject.SetActive(false);
        }
        if (m_AccessoryLevelSprite != null && _data != null)
        {
            if (_data.ItemType == (int)ItemType.Accessory)
            {
                if (!m_AccessoryLevelSprite.gameObject.activeSelf)
                {
                    m_AccessoryLevelSprite.gameObject.SetActive(true);
                }
                AccessoryData accessoryData = DataManager.GetAccessoryDataByItemID(_data.Id);
                // The accessory's level, cast to int, indexes the PrefabLoader.AccessoryLevel
                // sprite list.
                m_AccessoryLevelSprite.sprite2D = PrefabLoader.AccessoryLevel[(int)accessoryData.AccessoryLevel].sprite2D;
            }
            else
            {
                m_AccessoryLevelSprite.gameObject.SetActive(false);
            }
        }
        QUALITY_EMUM quality = (QUALITY_EMUM)_data.ItemQuality;
        // The background path ends in the quality enum's name, so each quality has its own frame
        // texture.
        SpriteBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + quality.ToString(), false);
        UIEventTrigger trigger = SpriteBg.GetComponent<UIEventTrigger>();
        // The delegate names SelectCurItem by string, so renaming that method breaks the click.
        ed = new EventDelegate(this, "SelectCurItem");
        trigger.onClick.Add(ed);
        ItemName.text = name;
        ItemName.color = Common.GetQualityColor(quality);
        SpriteIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + _data.IconName, false);
        if (_data.ItemType == (int)ItemType.KungFuFlagmemt)
        {
            SpriteIcon.width = 58;
        }
        else
        {
            SpriteIcon.width = 66;
        }
        if (id == (int)ItemType.Silver)
        {
            if (num < 10000)
            {
                NumLbl.text = num.ToString();
            }
            else
            {
                // From 10000 up, the count is shown in ten-thousands with a W suffix; 25000 shows
                // as "2.5W".
                NumLbl.text = (num / 10000f).ToString() + "W";
            }
        }
        else
        {
            NumLbl.text = num.ToString();
        }
        // Each refresh clears the highlight.
        ShowSelect(false);
    }

    public void SelectCurItem()
    {
        manager.ChangeSelect(id);
    }
}
