/*
 * Shows one weapon card in the weapon lottery. An item id is turned into item, fashion and
 * character data, and the card shows a quality label, backgrounds, weapon art, names and an
 * embedded WeaponLotteryRewardItem that draws the hero holding the weapon. Init creates that
 * reward item once; SetData looks up the data and calls UpdateUI. InitRandom makes the card a
 * random card that ignores SetData. Invoke_Use starts a single test battle with the card's
 * character and weapon.
 */
using UnityEngine;

public class WeaponLotteryPanel : MonoBehaviour
{
    /// <summary>
    /// Set by InitRandom; while true, SetData returns at once.
    /// </summary>
    private bool isSuiJi = false;
    private bool isInit = false;
    private LotteryAbstract manager;
    private CardData cardData;
    private WeaponLotteryRewardItem weaponItem;

    public Transform Root;
    public Transform TestHeroBtn;
    public UI2DSprite BackGround;
    public UILabel QualityLbl;
    public UI2DSprite QualitySpriteBg;
    public UI2DSprite GaiLvUpSprite;
    public UI2DSprite SuiJiSprite;
    public UILabel WeaponName;
    public UILabel BelongName;
    public UI2DSprite WeaponSprite;

    private FashionData fashionData;

    private NewItemData itemData;
    private LotteryDrawData.ItemStruct data;
    public void Init(LotteryAbstract _manager)
    {
        // Later calls return here, so the first manager passed stays in use.
        if (isInit)
        { return; }
        manager = _manager;

        if (weaponItem == null)
        {
            // The reward item is loaded from the manager's prefab path at zero scale, so it stays
            // invisible until UpdateUI gives it data and scale one.
            weaponItem = ((GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(manager.Prefab_PATH + "WeaponLotteryRewardItem"))).GetComponent<WeaponLotteryRewardItem>();
            weaponItem.transform.parent = Root;
            weaponItem.transform.localPosition = Vector3.zero;
            weaponItem.transform.localScale = Vector3.zero;
        }
        isInit = true;
        isSuiJi = false;
    }

    public void InitRandom()
    {
        // Hides GaiLvUpSprite and TestHeroBtn and shows SuiJiSprite; no reward item is created for
        // this card.
        GaiLvUpSprite.enabled = false;
        UpdateHasGetDisplay(false);
        UpdateSuiJiPic(true);
        isSuiJi = true;
    }

    public LotteryDrawData.ItemStruct Data
    {
        get
        { return data; }
    }

    public void SetData(LotteryDrawData.ItemStruct _data)
    {
        if (isSuiJi)
        { return; }

        // A non-weapon id is logged and rejected, and the card keeps its previous data.
        ItemType type = Common.GetItemTypeFromNewItemData(_data.Id);
        if (type != ItemType.Weapon)
        {
            Debug.LogError("该物品不是神兵,请检查配置表!");
            return;
        }

        data = _data;

        if (_data.IsUnCommon)
        {
            GaiLvUpSprite.enabled = true;
        }
        else
        {
            GaiLvUpSprite.enabled = false;
        }

        itemData = null;
        cardData = null;
        fashionData = null;

        // Lookups run in a chain: item id gives NewItemData, its Id gives FashionData, and the
        // fashion's CharacterId gives CardData.
        itemData = DataManager.NewItemData.GetObject(_data.Id);
        fashionData = DataManager.GetFashionDataByItemId(itemData.Id);
        cardData = DataManager.CardData.GetObject(fashionData.CharacterId);
        
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (itemData == null)
            return;

        // The reward item is placed at the centre and shown at full scale only once data is set.
        weaponItem.SetData(itemData, fashionData, data.IsUnCommon);
        weaponItem.transform.localPosition = Vector3.zero;
        weaponItem.transform.localScale = Vector3.one;

        var quality = (QUALITY_EMUM)DataManager.NewItemData.GetObject(fashionData.ItemId).ItemQuality;
        updateQuality(quality);
        updateBg(quality);
        updateWeapon(quality);
        UpdateHasGetDisplay();
        UpdateSuiJiPic();
    }

    protected void updateQuality(QUALITY_EMUM _qualityEnum)
    {
        // The label text is the member name of QUALITY_CHINESE2_EMUM with the same numeric value
        // as the quality.
        QualityLbl.text = ((QUALITY_CHINESE2_EMUM)_qualityEnum).ToString();
        QualityLbl.color = Common.GetFashionNameColor(_qualityEnum);
        switch ((QUALITY_CHINESE2_EMUM)_qualityEnum)
        {
            // The first two members share the C background; later members step through B, A, S, SS
            // and SSS. Values not listed keep the previous sprite.
            case QUALITY_CHINESE2_EMUM.普通:
            case QUALITY_CHINESE2_EMUM.罕见:
                this.QualitySpriteBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_BG_C");
                break;
            case QUALITY_CHINESE2_EMUM.稀有:
                this.QualitySpriteBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_BG_B");
                break;
            case QUALITY_CHINESE2_EMUM.绝世:
                this.QualitySpriteBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_BG_A");
                break;
            case QUALITY_CHINESE2_EMUM.至宝:
                this.QualitySpriteBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_BG_S");
                break;
            case QUALITY_CHINESE2_EMUM.传说:
                this.QualitySpriteBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_BG_SS");
                break;
            case QUALITY_CHINESE2_EMUM.不朽:
                this.QualitySpriteBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_BG_SSS");
                break;
        }
    }

    protected void updateWeapon(QUALITY_EMUM _qualityEnum)
    {
        // The sprite path uses only the first '|'-separated part of ShortModelName under the
        // Weapon texture folder.
        WeaponSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$" + ItemType.Weapon + "/" + Util.GetStringArrayFromString(fashionData.ShortModelName, '|')[0]);
        // When the server's CardName switch is anything but None, Name is always used; otherwise
        // NameNoIp is preferred when it is not empty.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
        {

            WeaponName.text = fashionData.Name;
        }
        else
        {
            if (string.IsNullOrEmpty(fashionData.NameNoIp))
            {
                WeaponName.text = fashionData.Name;
            }
            else
            {
                WeaponName.text = fashionData.NameNoIp;
            }
        }
        BelongName.text = Common.GetNameByIp(cardData.Name) + "专属";
    }

    protected void updateBg(QUALITY_EMUM _qualityEnum)
    {
        // White, green and blue use LB_CJBG02, purple uses LB_CJBG01, and orange through
        // QUALITY_TOTAL use LB_CJBG03.
        switch (_qualityEnum)
        {
            case QUALITY_EMUM.QUALITY_WHITE:
            case QUALITY_EMUM.QUALITY_GREEN:
            case QUALITY_EMUM.QUALITY_BLUE:
                this.BackGround.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/$HudNewLottery/LB_CJBG02");
                break;
            case QUALITY_EMUM.QUALITY_PUREPLE:
                this.BackGround.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/$HudNewLottery/LB_CJBG01");
                break;
            case QUALITY_EMUM.QUALITY_ORANGE:
            case QUALITY_EMUM.QUALITY_RED:
            case QUALITY_EMUM.QUALITY_BLACK:
            case QUALITY_EMUM.QUALITY_TOTAL:
                this.BackGround.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/$HudNewLottery/LB_CJBG03");
                break;
        }
    }

    /// <summary>
    /// UpdateUI calls this with the default false and hides the sprite; only InitRandom passes
    /// true.
    /// </summary>
    public void UpdateSuiJiPic(bool _flag = false)
    {
        SuiJiSprite.gameObject.SetActive(_flag);
    }

    /// <summary>
    /// UpdateUI shows TestHeroBtn through the default true, while InitRandom hides it.
    /// </summary>
    public void UpdateHasGetDisplay(bool _flag = true)
    {
        this.TestHeroBtn.gameObject.SetActive(_flag);
    }

    public void Return()
    {
        if (weaponItem != null)
        {
            weaponItem.Return();
        }
    }

    public void SetColor(Color color)
    {
        weaponItem.SetColor(color);
    }

    public void OnCloseHud()
    {
        if (weaponItem != null)
        {
            weaponItem.OnCloseHud();
        }
    }

    public float AddPos()
    {
        // Width used by LotteryWeapon to space cards: 177 for an uncommon entry, otherwise 160.
        return data.IsUnCommon ? 177f : 160f;
    }

    public void Invoke_Use()
    {
        // Nothing happens until SetData has found a character for this card.
        if (cardData == null)
        { return;}

        // Sets up a single test battle with this character, the card's weapon (or the weapon the
        // player has equipped if fashion data is missing), and the player's current skin, then
        // loads the Test scene.
        ConfigManager.Instance.TestCharacterId = cardData.Id;
        if (fashionData != null)
        {
            ConfigManager.Instance.TestWeaponId = fashionData.Id;
        }
        else
        {
            ConfigManager.Instance.TestWeaponId = ProxyUser.Instance.GetCurrectFashionId(cardData.Id, ItemType.Weapon);
        }
        ConfigManager.Instance.TestSkinId = ProxyUser.Instance.GetCurrectFashionId(cardData.Id, ItemType.Skin);
        GameRunningData.Instance.BattleToMainHud = HudType.None;
        ConfigManager.Instance.TestLevel = -2;
        ProxyRoom.Instance.RoomState = null;

        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, false, true, ConfigManager.Instance.TestCharacterId);

        if (cardData != null)
        {
            // Each use adds one to the XiaKeTryUse statistic.
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaKeTryUse, 1);
        }
    }
}
