/*
 * Shows one weapon or outfit entry in the fashion shop and routes the player to the right screen
 * when it is tapped. Init stores the owning panel and sets scale and role-name visibility. SetData
 * then derives the acquisition path, looks up the item and card records, and calls UpdateUI.
 * UpdateUI uses that path to decide which badges and cost widgets show, then refreshes the role
 * name and the quality colours. Invoke_Get opens the purchase popup, while Invoke_Click either
 * shows a tip, jumps to the first-charge screen, or opens the character screen with a preview
 * preselected.
 */
using DG.Tweening;
using Broadcast;
using UnityEngine;

public class FashionShopItemBase : MonoBehaviour
{
    public GameObject Root;
    public GameObject RoleNameRoot;
    public UILabel RoleNameLbl;
    public UI2DSprite RoleNameBg;

    public UI2DSprite FashionBg;
    public UILabel FashionName;

    // 数据
    NewItemData _itemData;
    [HideInInspector]
    public ItemType FashionType;
    public FashionItem FashionItem;
    FashionData _fashionData;
    CardData _cardData;
    public FashionData FashionData
    {
        get
        {
            return _fashionData;
        }
    }
    public GameObject HasGetRoot;
    public UILabel HasGetLbl;
    /// <summary>
    /// Computed once in SetData and read by UpdateUI, so calling UpdateUI alone does not
    /// re-evaluate ownership.
    /// </summary>
    GetFashionPathType _getFashionPathType;

    protected FashionShopMiddlePanel _manager;

    /// <summary>
    /// Must run before SetData, because SetData passes _manager.Manager into FashionItem.Init.
    /// rootScale scales Root on x and y only and leaves z at 1.
    /// </summary>
    public virtual void Init(FashionShopMiddlePanel manager, float rootScale = 1f, float btnScale = .7f, bool showRoleName = true)
    {
        _manager               = manager;
        Root.transform.localScale = new Vector3(rootScale, rootScale, 1);
        RoleNameRoot.SetActive(showRoleName);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="itemType">如果为 神兵或者时装 则显示获取与已拥有; 如果为专属则只显示已专属</param>
    public virtual void SetData(FashionData data, ItemType itemType)
    {
        // The path type is derived from the incoming data before _fashionData is assigned, so it
        // always reflects the new entry.
        _getFashionPathType = FashionUtil.GetGetFashionPathType(data, itemType, true);

        _fashionData          = data;
        // _itemData supplies ItemQuality to UpdateColorDisplay, which reads it without a null
        // check.
        _itemData             = Ex.GetObject(DataManager.NewItemData, _fashionData.ItemId);
        FashionType           = itemType;
        FashionItem.Init(_manager.Manager, data, 1.29f);
        FashionItem.SetData(data, true, false);
        // _cardData may be null. The role name is then left unchanged, and Invoke_Click opens the
        // character screen without selecting a card.
        _cardData             = Ex.GetObject(DataManager.CardData, _fashionData.CharacterId);

        UpdateUI();
    }

    public virtual void UpdateUI()
    {
        // Only the HasGet path shows HasGetRoot. The cost widget shows in NeedDirectBuy only for
        // skins with GetBySpecialPath 0. It also shows in the fallback branch unless that branch's
        // holiday condition holds.
        if (_getFashionPathType == GetFashionPathType.HasGet)
        {
            HasGetRoot.gameObject.SetActive(true);
            FashionItem.CostItemDisplayRoot.SetActive(false);

            HasGetLbl.text = FashionUtil.GetFashionPathTypeStr[_getFashionPathType];
        }
        else if (_getFashionPathType == GetFashionPathType.NeedDirectBuy)
        {
            HasGetRoot.gameObject.SetActive(false);

            if (FashionType == ItemType.Skin && _fashionData.GetBySpecialPath == 0) // 只有时装可以 充值选项
                FashionItem.CostItemDisplayRoot.SetActive(true);
            else
                FashionItem.CostItemDisplayRoot.SetActive(false);
        }
        else if (_getFashionPathType == GetFashionPathType.ByTaoZhuang)
        {
            HasGetRoot.gameObject.SetActive(false);
            FashionItem.CostItemDisplayRoot.SetActive(false);
        }
        else if (_getFashionPathType == GetFashionPathType.ByHuoDong)
        {
            HasGetRoot.gameObject.SetActive(false);
            FashionItem.CostItemDisplayRoot.SetActive(false);
        }
        else if (_getFashionPathType == GetFashionPathType.BySpecialTip)
        {
            HasGetRoot.gameObject.SetActive(false);
            FashionItem.CostItemDisplayRoot.SetActive(false);
        }
        else
        {
            HasGetRoot.gameObject.SetActive(false);

            // 节日礼遇
            if (_fashionData.GetBySpecialPath == 2 && FashionType == ItemType.Skin && _getFashionPathType == GetFashionPathType.ByHuoDong_Open)
            {
                FashionItem.CostItemDisplayRoot.SetActive(false);
            }
            else
            {
                FashionItem.CostItemDisplayRoot.SetActive(true);
            }
        }

        // The name and colours are reapplied on every UpdateUI, so a reused item picks up its new
        // entry's values.
        UpdateRoleNameDisplay();
        UpdateColorDisplay();
    }
    void UpdateRoleNameDisplay()
    {

        if (_cardData == null)
            return;

        RoleNameLbl.text = Common.GetNameByIp(_cardData.Name);
    }

    /// <summary>
    /// 点击 获取按钮时, 调用函数
    /// </summary>
    public virtual void Invoke_Get()
    {
        // 打开 时装/神兵 获取面板
        HudBuyFashion fb = HudManager.Instance.OpenHud(HudType.HudBuyFashion, false) as HudBuyFashion;
        // The as-cast yields null if the opened hud is missing or of another type, and then no
        // data is pushed.
        if (fb != null)
        {
            fb.SetData(_fashionData, FashionType);
        }
    }

    public void UpdateColorDisplay()
    {
        // Text and name share one colour and the background gets a darker tone. For example,
        // quality 3 gives text of about (0.37, 0.84, 1.0). Qualities outside 2–7 leave the
        // previous colours in place.
        switch (_itemData.ItemQuality)
        {                         
            case 2: // 白色
                RoleNameLbl.color = new Color(212 / 255f, 212 / 255f, 212 / 255f);
                FashionName.color = new Color(212 / 255f, 212 / 255f, 212 / 255f);
                FashionBg.color = new Color(117 / 255f, 117 / 255f, 117 / 255f);
                break;
            case 3: // 蓝色
                RoleNameLbl.color = new Color(94 / 255f, 214 / 255f, 254 / 255f);
                FashionName.color = new Color(94 / 255f, 214 / 255f, 254 / 255f);
                FashionBg.color = new Color(28 / 255f, 33 / 255f, 100 / 255f);
                break;
            case 4: // 紫色
                RoleNameLbl.color = new Color(231 / 255f, 103 / 255f, 243 / 255f);
                FashionName.color = new Color(231 / 255f, 103 / 255f, 243 / 255f);
                FashionBg.color = new Color(99 / 255f, 20 / 255f, 91 / 255f);
                break;
            case 5: // 金色
                RoleNameLbl.color = new Color(253 / 255f, 239 / 255f, 130 / 255f);
                FashionName.color = new Color(253 / 255f, 239 / 255f, 130 / 255f);
                FashionBg.color = new Color(211 / 255f, 124 / 255f, 12 / 255f);
                break;
            case 6: // 红色
                RoleNameLbl.color = new Color(244 / 255f, 92 / 255f, 70 / 255f);
                FashionName.color = new Color(244 / 255f, 92 / 255f, 70 / 255f);
                FashionBg.color = new Color(110 / 255f, 21 / 255f, 12 / 255f);
                break;
            case 7: // 橙色
                RoleNameLbl.color = new Color(229 / 255f, 95 / 255f, 13 / 255f);
                FashionName.color = new Color(229 / 255f, 95 / 255f, 13 / 255f);
                FashionBg.color = new Color(32 / 255f, 8 / 255f, 3 / 255f);
                break;
        }
    }

    public void Invoke_Click()
    {
        FashionData fashionShowData = _fashionData;
        // For skins this becomes 3. For weapons it stays 2 unless a linked skin is found below.
        int showFashionPart         = 2;    // FashionId 对应的是武器, 2 显示武器, 3 显示时装, 切换至 神兵/时装 主要是为了 外观 展示预览


        if (FashionType == ItemType.Weapon)
        {
            bool isFind = false;
            int skinId = 0;

            // The first skin whose MoreWeaponId equals this weapon's Id wins. The preview then
            // switches to that skin instead of the weapon.
            foreach (SkinData skinData in DataManager.SkinData.Objects)
            {
                if (skinData.MoreWeaponId != 0 && skinData.MoreWeaponId == _fashionData.Id)
                {
                    isFind = true;
                    skinId = skinData.Id;
                    fashionShowData = skinData;
                    break;
                }
            }

            if (isFind)
            {
                showFashionPart = 3; // 切换至 时装预览
            }
            else
            {
                showFashionPart = 2;
            }
        }
        else if(FashionType == ItemType.Skin)
        {
            showFashionPart = 3;
        }

        // 限时活动, 不显示 外观
        if (_fashionData.GetBySpecialPath == 2)
        {
            HudTips.Instance.PlayTip("请关注节日活动", 1.0f);
            return;
        }
        // 首充外观, 不显示 外观, 弹出首充界面, 并关闭背包/时装界面
        else if (_fashionData.GetBySpecialPath == 3)
        {
            // Closes the hud that owns this item's panel, without animation, before the
            // first-charge screen loads asynchronously.
            HudManager.Instance.CloseHud(_manager.Manager.HudType, false);
            HudManager.Instance.OpenHudAsync(HudType.HudShouChong);
            return;
        }

        HudXiaKe hudXiaKe = HudManager.Instance.OpenHud(HudType.HudXiaKe, false) as HudXiaKe;
        if (hudXiaKe != null)
        {
            if (_cardData != null)
                hudXiaKe.SelectFirstCardItem(_cardData.Id);
            // Order here is card, then preview tab index, then the fashion id. fashionShowData may
            // be the linked skin rather than the clicked weapon.
            hudXiaKe.XiaKeGuidePanel.SetInitClickPanelIndex(showFashionPart);
            hudXiaKe.XiaKeFashionPanel.SetInitSelectFashionId(fashionShowData.Id);

            // 时装商店 切换 侠客/装备 界面
            if (showFashionPart == 2)
                HudFashionShop.FashionShopToXiaKeItemType = ItemType.Weapon;
            else if (showFashionPart == 3)
                HudFashionShop.FashionShopToXiaKeItemType = ItemType.Skin;
        }
    }
}
