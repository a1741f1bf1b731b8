/*
 * Builds the fashion shop's item grid for one item type, set in the inspector. Init gathers every
 * non-default weapon or skin data entry and, on its first call only, creates one shop item per
 * entry. SetData and UpdateUI then refresh the coin balance, the icon and the title. They sort the
 * data by level, move owned entries, and bind each entry to the item at the same index.
 * OnGainFashion refreshes the grid after a purchase, but only while the panel is visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class FashionShopMiddlePanel : MonoBehaviour
{

    private List<FashionShopItemBase> _weaponItems;
    private List<FashionShopItemBase> _skinItems;

    private List<FashionData> _allFashionDatas;
    public GameObject ItemRoot;
    private ItemType _fashionType;

    public ItemType ItemType;

    public UILabel CoinNum;

    public GameObject LampRoot;

    public UILabel LeftDays;

    public NewItem IconItem;

    private HudFashionShop _manager;
    public HudFashionShop Manager { get { return _manager; } }

    public GameObject TitleRoot;
    public UILabel TitleLbl;

    /// <summary>
    /// The data list is rebuilt on every call, but items are created only while their list is still
    /// null, so later calls reuse the items made the first time.
    /// </summary>
    public void Init(HudFashionShop manager)
    {
        _manager = manager;
        gameObject.SetActive(true);

        if (ItemType == ItemType.Weapon)
        {
            _allFashionDatas = new List<FashionData>();

            foreach (WeaponData weaponData in DataManager.WeaponData.Objects)
            {
                if (weaponData.IsDefault != 1)
                    _allFashionDatas.Add(weaponData);
            }
            if (_weaponItems == null)
            {
                _weaponItems = new List<FashionShopItemBase>();
                for (int i = 0; i < _allFashionDatas.Count; i++)
                {
                    FashionShopItemBase fashionItem = GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/FashionShopItem", CacheResType.None) as GameObject).GetComponent<FashionShopItemBase>();
                    fashionItem.transform.parent = ItemRoot.transform;
                    // Fills a two-row grid column by column: i=0 goes to (0,0), i=1 to (0,-188),
                    // i=2 to (123,0) and i=3 to (123,-188).
                    fashionItem.transform.localPosition = new Vector3(i / 2 * 123, i % 2 * -188, 0);
                    fashionItem.transform.localScale = new Vector3(1, 1, 1);
                    _weaponItems.Add(fashionItem);
                }
            }
        }

        if (ItemType == ItemType.Skin)
        {
            _allFashionDatas = new List<FashionData>();
            foreach (SkinData skinData in DataManager.SkinData.Objects)
            {
                if (skinData.IsDefault != 1)
                    _allFashionDatas.Add(skinData);
            }

            if (_skinItems == null)
            {
                _skinItems = new List<FashionShopItemBase>();
                for (int i = 0; i < _allFashionDatas.Count; i++)
                {
                    FashionShopItemBase fashionItem = GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/FashionShopItem", CacheResType.None) as GameObject).GetComponent<FashionShopItemBase>();
                    fashionItem.transform.parent = ItemRoot.transform;
                    // Skins sit in a single row spaced 195.5 apart, so i=2 lands at x=391.
                    fashionItem.transform.localPosition = new Vector3(i * 195.5f, 0, 0);
                    fashionItem.transform.localScale = new Vector3(1, 1, 1);
                    _skinItems.Add(fashionItem);
                }
            }
        }
    }

    /// <summary>
    /// The type stored here picks which item list gets filled, while the coin, icon, title and
    /// owned check in UpdateUI follow the manager's current type.
    /// </summary>
    public void SetData(ItemType fashionType) 
    {
        _fashionType = fashionType;
        UpdateUI();
    }

    public void UpdateUI()
    {
        UpdateTitleDisplay();
        if (_manager.CurFashionType == ItemType.Weapon)
        {
            CoinNum.text = ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin.ToString();
            IconItem.Init(14, 1, false, true, false, 0);
            IconItem.Collider2D.enabled = true;
            if (LampRoot != null)
            {
                LampRoot.SetActive(false);
            }
        }

        // For skins the lamp shows only while the limited-time event is open, and the label gets
        // the event's remaining time.
        if (_manager.CurFashionType == ItemType.Skin)
        {
            CoinNum.text = ProxyUser.Instance.RecLogin.UserInfo.SkinCoin.ToString();
            IconItem.Init(15, 1, false, true, false, 0);
            IconItem.Collider2D.enabled = true;
            if (LampRoot != null)
            {
                LampRoot.SetActive(FashionUtil.XianShiHuoDongOpen);
                LeftDays.text = FashionUtil.XianShiHuoDongTime.ToString();
            }
        }

        UpdateTitleDisplay();

        

        // Returns when Init has not run yet or when every entry is a default one, leaving the
        // items untouched.
        if (_allFashionDatas == null || _allFashionDatas.Count == 0)
        {
            return;
        }

        //先等级排序
        FashionData swapData = null;
        // Sorts by ascending level: for each i, any later smaller level is swapped in. Levels
        // [3,1,2] become [1,3,2] and then [1,2,3].
        for (int i = 0; i < _allFashionDatas.Count; ++i)
        {
            for (int k = i; k < _allFashionDatas.Count; ++k)
            {
                if (_allFashionDatas[i].Level > _allFashionDatas[k].Level)
                {
                    swapData = _allFashionDatas[i];
                    _allFashionDatas[i] = _allFashionDatas[k];
                    _allFashionDatas[k] = swapData;
                }
            }
        }

        swapData = null;
        // Whenever the entry at i is owned, it is swapped with the entry at k, and the check
        // repeats on whatever entry arrives at i. For example, [owned, a, b] becomes [a, owned, b]
        // and then [a, b, owned], so the level order of a and b holds.
        for (int i = 0; i < _allFashionDatas.Count; ++i)
        {
            for (int k = i; k < _allFashionDatas.Count; ++k)
            {
                if (_allFashionDatas[i].GetFashionEquipType(_manager.CurFashionType)!=FashionEquipType.None)
                {
                    swapData = _allFashionDatas[i];
                    _allFashionDatas[i] = _allFashionDatas[k];
                    _allFashionDatas[k] = swapData;
                }
            }
        }

        if (_fashionType == ItemType.Weapon)
        {
            // Entry i is bound to item i, which relies on Init having made at least as many items
            // as there are entries.
            for (int i = 0; i < _allFashionDatas.Count; ++i)
            {
                if (i < _allFashionDatas.Count && _allFashionDatas[i] != null)
                {
                    _weaponItems[i].gameObject.SetActive(true);
                    _weaponItems[i].Init(this, 1.2f, 0.8f, true);
                    _weaponItems[i].SetData(_allFashionDatas[i], ItemType.Weapon);
                }
            }
        }

        if (_fashionType == ItemType.Skin)
        {
            for (int i = 0; i < _allFashionDatas.Count; ++i)
            {

                if (i < _allFashionDatas.Count && _allFashionDatas[i] != null)
                {
                    _skinItems[i].gameObject.SetActive(true);
                    _skinItems[i].Init(this, 1.9f, 0.5f, false);
                    _skinItems[i].SetData(_allFashionDatas[i], ItemType.Skin);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes only while this panel's own GameObject is active, so a hidden panel keeps its old
    /// balance and order until its next UpdateUI.
    /// </summary>
    public void OnGainFashion()
    {
        if (!gameObject.activeSelf)
            return;

        UpdateUI();
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Weapons hide the title. Skins show it with one of two fixed labels, picked by whether the
    /// limited-time event is open.
    /// </summary>
    public void UpdateTitleDisplay()
    {
        if (_manager.CurFashionType == ItemType.Weapon)
        {
            if (TitleRoot != null)
            {
                TitleRoot.SetActive(false);
            }
        }
        else if (_manager.CurFashionType == ItemType.Skin)
        {
            if (TitleRoot != null)
            {
                TitleRoot.SetActive(true);
                if (FashionUtil.XianShiHuoDongOpen)
                {
                    TitleLbl.text = "活动中";
                }
                else
                {
                    TitleLbl.text = "准备中";
                }
            }
        }


    }
}
