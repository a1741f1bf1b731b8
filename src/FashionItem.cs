/*
 * Drives one cell in a fashion list. Init stores the owning hud, an optional scroll view and the
 * sprite root's starting scale. SetData looks up the item's type and item record, then calls
 * UpdateUI, which fills the name, icon, quality background, tip text, cost and lock from how the
 * item can be obtained. While a scroll view is set, Update shrinks and fades the cell each frame
 * by its horizontal offset. Invoke_Click opens a polish, get-path or purchase hud by item type and
 * ownership. Init must run before SetData, since UpdateUI scales the sprite root from the value
 * Init records.
 */
using UnityEngine;

public class FashionItem : MonoBehaviour
{
    public UILabel NameLbl;
    public UI2DSprite BottomSprite;
    public UI2DSprite IconSprite;
    public UILabel TipText;
    public Transform Offset;
    public UI2DSprite ColorSprite;

    private ItemType _itemType;
    
    private FashionData _data;
    public FashionData Data
    {
        get { return _data; }
    }

    public GameObject CostItemDisplayRoot;
    public UI2DSprite CostItemSprite;
    public UILabel CostValueLbl;

    public GameObject LockRoot;

    public GameObject SpriteRoot;

    private bool _isShopItem;
    private bool _isForgItem;
    private NewItemData _itemData;
    public NewItemData ItemData
    {
        get { return _itemData; }
    }

    private FashionEquipType _fashionEquipType;

    private UIScrollView _uiScrollView;

    private bool _xianShiHuoDongOpen = false;

    /// <summary>
    /// Recomputed every frame in Update as the linear functions _pA*dis+_pB and _pA2*dis+_pB2, with
    /// coefficients set in Init.
    /// </summary>
    private float _curScale = 0;
    private float _pA;
    private float _pB;

    private float _curScale2 = 0;
    private float _pA2;
    private float _pB2;

    private GameObject _fashionBg;
    public GameObject FashionBg
    {
        get { return _fashionBg; }
    }

    private HudBase _manager;

    private bool _init = false;
    private float _oldSpriteRootScale = 0;
    private float _spriteWponScale = 0;
    private string _tempStr;
    /// <summary>
    /// Can be called again on a reused cell; it replaces the manager, data and scroll view but
    /// keeps the first recorded sprite root scale.
    /// </summary>
    public void Init(HudBase manager, FashionData data, float spriteWponScale = 1.4f, UIScrollView ScrollView = null)
    {
        _manager = manager;
        _data = data;
        _uiScrollView = ScrollView;
        // With these coefficients the cell scale is 1 at distance 0 and reaches 0 near distance
        // 284, while the colour alpha reaches 0 near distance 337.
        _pA = -0.003515625f;
        _pB = 1;
        _pA2 = -0.00296875f;
        _pB2 = 1;

        // Only the first call records the scale, so later weapon scaling always multiplies the
        // original value rather than compounding, e.g. 1 * 1.4 stays 1.4 however often UpdateUI
        // runs.
        if (!_init)
        {
            _oldSpriteRootScale = SpriteRoot.transform.localScale.x;
            _init = true;
        }

        _spriteWponScale = spriteWponScale;
    }

    public void SetData(FashionData data, bool isShopItem = false, bool isForgItem = false)
    {
        _isShopItem = isShopItem;
        _isForgItem = isForgItem;
        _data = data;

        _itemType = Common.GetItemType(_data.ItemId);

        _itemData = DataManager.NewItemData.GetObject(_data.ItemId);
        _xianShiHuoDongOpen = true;

        _fashionEquipType = FashionUtil.GetFashionEquipType(data, _itemType);

        // UpdateUI reads _itemType and _itemData, so both are set before it runs.
        UpdateUI();
    }

    public void UpdateUI()
    {
        // When the CardName switch is None, NameNoIp is preferred unless it is null or empty, and
        // Name is the fallback; otherwise Name is always used.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None)
        {
            if (string.IsNullOrEmpty(_data.NameNoIp))
            {
                NameLbl.text = _data.Name;
            }
            else
            {
                NameLbl.text = _data.NameNoIp;
            }
        }
        else
        {
            NameLbl.text = _data.Name;
        }

        // Repeats the same name choice into _tempStr only to measure its length below.
        _tempStr = string.Empty;
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None)
        {
            if (string.IsNullOrEmpty(_data.NameNoIp))
            {
                _tempStr = _data.Name;
            }
            else
            {
                _tempStr = _data.NameNoIp;
            }
        }
        else
        {
            _tempStr = _data.Name;
        }

        // A two-character name gets four spaces after its first character, so "AB" is shown as "A
        // B".
        if (_tempStr.Length == 2)
        {
            NameLbl.text = NameLbl.text.Insert(1, "    ");
        }

		BottomSprite.color = Common.GetFashionBgColor((QUALITY_EMUM)_itemData.ItemQuality);
        // The icon path uses only the text before the first '|' in ShortModelName, so "a|b" loads
        // icon "a" from the folder named after the item type.
        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$" + _itemType.ToString() + "/" + Util.GetStringArrayFromString(_data.ShortModelName, '|')[0]);
        IconSprite.MakePixelPerfect();

        // Hidden by default; only the branches below that show a price turn it back on.
        CostItemDisplayRoot.gameObject.SetActive(false);

        GetFashionPathType GetPathType = FashionUtil.GetGetFashionPathType(_data, _itemType, _isShopItem);
        TipText.gameObject.SetActive(true);

        // Owned weapons (or equipped ones when the cell is a forge item) show a level read from
        // the user's weapon dictionary keyed by the fashion Id.
        if ((_itemType == ItemType.Weapon) && (GetPathType == GetFashionPathType.HasGet || (GetPathType == GetFashionPathType.HasEquip && _isForgItem)))
        {
            TipText.text = "[ffef82]等级：" + ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[_data.Id];
        }
        else
        {
            // Default tip comes from a per-path-type text table; the BySpecialTip branches later
            // use this text as a format string.
            TipText.text = FashionUtil.GetFashionPathTypeStr[GetPathType];
        }

        // Shop cells never show the lock, whatever branch is taken.
        if (_isShopItem)
        {
            if (GetPathType == GetFashionPathType.ByTaoZhuang || GetPathType == GetFashionPathType.ByHuoDong)
            {
                CostItemDisplayRoot.gameObject.SetActive(false);
                TipText.gameObject.SetActive(true);
            }
            else if (((GetPathType == GetFashionPathType.ByHuoDong_Open) || (GetPathType == GetFashionPathType.HasEquip)) && (_itemType == ItemType.Skin) && (_data.GetBySpecialPath == 2))
            {
                // Skins with GetBySpecialPath 2 replace the table text with a fixed event tip
                // instead of a price.
                CostItemDisplayRoot.gameObject.SetActive(false);
                TipText.gameObject.SetActive(true);
                TipText.text   = "[ffef82]通过活动获得[-]";
            }
            else if (((GetPathType == GetFashionPathType.ByHuoDong_Open) || (GetPathType == GetFashionPathType.HasEquip)) && (_itemType == ItemType.Skin) && (_data.GetBySpecialPath == 0))
            {
                // Skins with GetBySpecialPath 0 show the price even when already equipped or on an
                // open event path.
                CostItemDisplayRoot.gameObject.SetActive(true);
                TipText.gameObject.SetActive(false);
                UpdateCostDisplay();
            }
            else if (GetPathType == GetFashionPathType.BySpecialTip)
            {
                CostItemDisplayRoot.gameObject.SetActive(false);
                TipText.gameObject.SetActive(true);
                // The table text holds a {0} placeholder filled with SpecialTip.
                TipText.text = string.Format(TipText.text, _data.SpecialTip);
            }
            else
            {
                CostItemDisplayRoot.gameObject.SetActive(true);
                TipText.gameObject.SetActive(false);
                UpdateCostDisplay();
            }

            if (LockRoot != null)
            {
                LockRoot.SetActive(false);
            }
        }
        else
        {
            // Outside the shop, NoGet items are locked and only skins show a price.
            if (GetPathType == GetFashionPathType.NoGet)
            {
                if (_itemType == ItemType.Skin)
                {
                    CostItemDisplayRoot.gameObject.SetActive(true);
                    TipText.gameObject.SetActive(false);
                    if (LockRoot != null)
                    {
                        LockRoot.SetActive(true);
                    }
                    UpdateCostDisplay();
                }
                else if (_itemType == ItemType.Weapon && _data.GetBySpecialPath == 0)
                {
                    CostItemDisplayRoot.gameObject.SetActive(false);
                    TipText.gameObject.SetActive(true);
                    TipText.text   = "[ffef82]神兵十连抽获得[-]";
                    if (LockRoot != null)
                    {
                        LockRoot.SetActive(true);
                    }
                    // The cost sprite and value are still filled although the cost root stays
                    // hidden here.
                    UpdateCostDisplay();
                }
                else
                {
                    CostItemDisplayRoot.gameObject.SetActive(false);
                    TipText.gameObject.SetActive(true);
                    if (LockRoot != null)
                    {
                        LockRoot.SetActive(true);
                    }
                    UpdateCostDisplay();
                }
            }
            else if (GetPathType == GetFashionPathType.ByTaoZhuang || GetPathType == GetFashionPathType.ByHuoDong)
            {
                CostItemDisplayRoot.gameObject.SetActive(false);
                TipText.gameObject.SetActive(true);
                if (LockRoot != null)
                {
                    LockRoot.SetActive(true);
                }
            }
            else if (GetPathType == GetFashionPathType.BySpecialTip)
            {
                CostItemDisplayRoot.gameObject.SetActive(false);
                TipText.gameObject.SetActive(true);
                TipText.text = string.Format(TipText.text, _data.SpecialTip);
            }
            else
            {
                CostItemDisplayRoot.gameObject.SetActive(false);
                TipText.gameObject.SetActive(true);
                if (LockRoot != null)
                {
                    LockRoot.SetActive(false);
                }
            }
        }

        // The background prefab's name ends with the quality number and works as a cache key, so
        // it is destroyed and reloaded only when the quality changes.
        if (_fashionBg == null || _fashionBg.name != "FashionBg_" + _itemData.ItemQuality)
        {
            if (_fashionBg != null)
            {
                GameObject.Destroy(_fashionBg.gameObject);
            }

            GameObject prefabGo = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Fx/FashionBg_" + _itemData.ItemQuality, CacheResType.None) as GameObject);
            if (prefabGo != null)
            {
                prefabGo.transform.parent = Offset.transform;
                prefabGo.transform.localScale = Vector3.one;
                prefabGo.transform.localPosition = Vector3.zero;
                prefabGo.name = "FashionBg_" + _itemData.ItemQuality;
                _fashionBg = prefabGo;
            }
        }

        // Weapons scale from the recorded original, skins reset to it, and other item types keep
        // whatever scale the sprite root already has.
        if (_itemType == ItemType.Weapon)
        {
            SpriteRoot.transform.localScale = new Vector3(_oldSpriteRootScale * _spriteWponScale, _oldSpriteRootScale * _spriteWponScale, 1);
        }
        else if (_itemType == ItemType.Skin)
        {
            SpriteRoot.transform.localScale = new Vector3(_oldSpriteRootScale, _oldSpriteRootScale, 1);
        }
    }

    /// <summary>
    /// Fills the cost icon and amount from the item named by CostItemType; if that item is not
    /// found, the previously shown icon and amount are left in place.
    /// </summary>
    private void UpdateCostDisplay()
    {
        NewItemData tempItemData = DataManager.NewItemData.GetObject(_data.CostItemType);
        if (tempItemData == null)
        {
            return;
        }

        CostItemSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + tempItemData.IconName);
        CostValueLbl.text = _data.CostThisCoin.ToString();
    }

    private void Update()
    {
        if (_uiScrollView != null)
        {
            // Offset is the cell's local x plus the scroll view's local x. For example, a distance
            // of 128 gives scale 1 - 0.45 = 0.55 and alpha 1 - 0.38 = 0.62.
            float dis = Mathf.Abs(_uiScrollView.transform.localPosition.x + this.transform.localPosition.x);
            _curScale = _pA * dis + _pB;
            _curScale2 = _pA2 * dis + _pB2;

            Offset.transform.localScale = new Vector3(_curScale, _curScale, _curScale);
            ColorSprite.color = new Color(1, 1, 1, _curScale2);
        }
    }

    /// <summary>
    /// Does nothing without a manager. Under HudXiaKe, a click counts only once the fashion panel's
    /// current item is set and equals its finished item.
    /// </summary>
    public void Invoke_Click()
    {
        if (_manager == null)
        {
            return;
        }

        HudXiaKe xiakeHud = _manager as HudXiaKe;
        if (xiakeHud != null)
        {
            if (xiakeHud.XiaKeFashionPanel.CurFashionItem == null || xiakeHud.XiaKeFashionPanel.CurFinishFashionItem != xiakeHud.XiaKeFashionPanel.CurFashionItem)
            {
                return;
            }
        }

        if (_itemType == ItemType.Weapon)
        {
            // Weapons for which IsWeaponZhuanShu holds skip the polish hud and open the get-path
            // hud for one of the item.
            if (FashionUtil.IsWeaponZhuanShu(_data.Id))
            {
                HudGoodsGetPath hud = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath) as HudGoodsGetPath;
                hud.SetData(_data.ItemId, 1, _manager.HudType);
                return;
            }

            // While the polish system is locked, every weapon opens the polish hud in GetPath
            // mode.
            if (!SystemUtil.IsUnlockSystem(SystemType.WeaponPolish))
            {
                HudWeaponPolish hud = HudManager.Instance.OpenHud(HudType.HudWeaponPolish) as HudWeaponPolish;
                if (hud != null)
                {
                    hud.SetData(_data, _itemType, PolishHudType.GetPath, _manager.HudType);
                }
            }
            else
            {
                if (FashionUtil.HasThisFashion(_data, _itemType))
                {
                    HudWeaponPolish hud = HudManager.Instance.OpenHud(HudType.HudWeaponPolish) as HudWeaponPolish;
                    // For owned weapons the hud is opened either way, but it is given data in
                    // Polish mode only when PolishingRight is set.
                    if (hud != null && _data.PolishingRight)
                    {
                        hud.SetData(_data, _itemType, PolishHudType.Polish, _manager.HudType);
                    }
                }
                else
                {
                    HudWeaponPolish hud = HudManager.Instance.OpenHud(HudType.HudWeaponPolish) as HudWeaponPolish;
                    if (hud != null)
                    {
                        hud.SetData(_data, _itemType, PolishHudType.GetPath, _manager.HudType);
                    }
                }
            }
        }
        else
        {
            // Every non-weapon item opens the buy hud instead.
            HudBuyFashion hud = HudManager.Instance.OpenHud(HudType.HudBuyFashion) as HudBuyFashion;
            if (hud != null)
            {
                hud.SetData(_data, _itemType);
            }
        }
    }
}
