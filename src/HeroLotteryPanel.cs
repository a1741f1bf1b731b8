/*
 * Shows one hero slot in a lottery draw. Init runs once and creates a reward item under Root at
 * zero scale, so it stays hidden. SetData looks up the card config and item data by id, then
 * UpdateUI passes them to the reward item and picks the level, level-background and
 * panel-background sprites. InitRandom turns the slot into a random placeholder, and SetData then
 * ignores all later data. Invoke_Use writes the shown card and its current weapon and skin into
 * the test config, then loads the test scene.
 */
using UnityEngine;

public class HeroLotteryPanel : MonoBehaviour
{
    //======================界面元素========================//

    public Transform Root;
    public Transform TestHeroBtn;
    public Transform LevelRoot;
    public UI2DSprite HeroBackGround;
    public UI2DSprite LevelSprite;
    public UI2DSprite LevelSpriteBg;
    public UI2DSprite GaiLvUpSprite;    //概率提升角色
    public UI2DSprite SuiJiSprite;      //随机角色显示提示

    //======================数据元素========================//

    LotteryAbstract manager;
    CardData cardData;
    NewItemData itemData;
    LotteryDrawData.ItemStruct data;

    HeroLotteryRewardItem heroItem;
    /// <summary>
    /// Set by InitRandom; while true, SetData returns at once. Init resets it only on its first
    /// call, because later calls return before reaching that line.
    /// </summary>
    bool isSuiJi = false;
    bool isInit = false;

    public void Init(LotteryAbstract _manager)
    {
        // Later calls keep the first manager and reward item, even when a different manager is
        // passed.
        if (isInit)
            return;
        manager = _manager;
        if (heroItem == null)
        {
            heroItem = ((GameObject)Instantiate(GameRunningData.Instance.Load(manager.Prefab_PATH + "HeroLotteryRewardItem")))
                .GetComponent<HeroLotteryRewardItem>();
            heroItem.transform.parent = Root;
            heroItem.transform.localPosition = Vector3.zero;
            // Zero scale keeps the item invisible until UpdateUI sets scale to one and moves it to
            // (0, -150, 0).
            heroItem.transform.localScale = Vector3.zero;
        }
        isInit = true;
        isSuiJi = false;
    }

    public void InitRandom()
    {
        // Hides the probability-up mark and the try button and shows the random hint, the reverse
        // of what UpdateUI sets.
        GaiLvUpSprite.enabled = false;
        UpdateHasGetDisplay(false);
        UpdateSuiJiPic(true);
        isSuiJi = true;
    }

    public LotteryDrawData.ItemStruct Data
    {
        get { return data; }
    }

    public void SetData(LotteryDrawData.ItemStruct _data)
    {
        if (isSuiJi)
            return;

        if (_data.IsUnCommon)
        {
            GaiLvUpSprite.enabled = true;
        }
        else
        {
            GaiLvUpSprite.enabled = false;
        }

        data = _data;
        // Both are cleared before the lookup. A failed lookup therefore leaves cardData null, and
        // Invoke_Use then does nothing.
        itemData = null;
        cardData = null;
        cardData = DataManager.CardData.GetObject(_data.Id);
        // The error is logged and the UI is not updated.
        if (cardData == null)
        {
            PG.PGDebug.LogError("配置角色ID类型错误，无法加载到对应角色!!!");
            return;
        }
        // The item data is looked up by the card's own Id, not by the incoming id.
        itemData = DataManager.NewItemData.GetObject(cardData.Id);
        UpdateUI();
    }

    /// <summary>
    /// Needs heroItem from Init and a non-null cardData; SetData calls it only after the card
    /// lookup succeeds.
    /// </summary>
    public void UpdateUI()
    {
        heroItem.SetData(itemData, data.IsUnCommon);
        heroItem.transform.localPosition = new Vector3(0, -150, 0);
        heroItem.transform.localScale = Vector3.one;
        LevelSprite.gameObject.SetActive(true);
        // A DoubleSCard gets the SS sprite whatever its level. The level background on the next
        // lines still follows the card's Level.
        if (!cardData.DoubleSCard)
            LevelSprite.sprite2D = Common.LoadCardLevelSprite((CARD_LEVEL)cardData.Level, true);
        else
            LevelSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_SS", false);
        LevelSpriteBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_BG_" + ((CARD_LEVEL)cardData.Level).ToString(), false);
        // S maps to background 03, A to 01, and B, C and D to 02. Any other level keeps the
        // background already shown.
        switch ((CARD_LEVEL)cardData.Level)
        {
            case CARD_LEVEL.S:
                HeroBackGround.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/$HudNewLottery/LB_CJBG03", false);
                break;
            case CARD_LEVEL.A:
                HeroBackGround.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/$HudNewLottery/LB_CJBG01", false);
                break;
            case CARD_LEVEL.B:
            case CARD_LEVEL.C:
            case CARD_LEVEL.D:
                HeroBackGround.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/$HudNewLottery/LB_CJBG02", false);
                break;
            default:
                break;
        }
        LevelSprite.MakePixelPerfect();
        // Shows the try button and hides the random hint, undoing InitRandom's display.
        UpdateHasGetDisplay();
        UpdateSuiJiPic(false);
    }

    public void UpdateSuiJiPic(bool _flag = false)
    {
        SuiJiSprite.enabled = _flag;
    }

    public void UpdateHasGetDisplay(bool _flag = true)
    {
        TestHeroBtn.gameObject.SetActive(_flag);
    }

    public void Return()
    {
        if (heroItem != null)
        {
            heroItem.Return();
        }
    }

    public void SetColor(Color color)
    {
        heroItem.SetColor(color);
    }

    public void SetOverDisplay(bool over)
    {
    }

    public void OnCloseHud()
    {
        if (heroItem != null)
        {
            heroItem.OnCloseHud();
        }
    }

    /// <summary>
    /// Gives an offset that is 17 larger (177 instead of 160) when the current data is marked
    /// uncommon.
    /// </summary>
    public float AddPos()
    {
        if (data.IsUnCommon)
            return 177;
        return 160;
    }

    /// <summary>
    /// 快速使用，可以直接去演示界面
    /// </summary>
    public void Invoke_Use()
    {
        // Without a loaded card, for example after a failed lookup in SetData or in random mode,
        // the try action does nothing.
        if (cardData == null)
        {
            return;
        }
        ConfigManager.Instance.TestCharacterId = cardData.Id;
        // The weapon and skin are the user's currently equipped fashion for this character, not
        // the character defaults.
        ConfigManager.Instance.TestWeaponId = ProxyUser.Instance.GetCurrectFashionId(cardData.Id, ItemType.Weapon);
        ConfigManager.Instance.TestSkinId = ProxyUser.Instance.GetCurrectFashionId(cardData.Id, ItemType.Skin);
        GameRunningData.Instance.BattleToMainHud = HudType.None;
        ConfigManager.Instance.TestLevel = -2;
        ProxyRoom.Instance.RoomState = null;
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        // Loads the Test scene for the stored character id. The try-use statistic below is added
        // only after this call.
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, false, true, ConfigManager.Instance.TestCharacterId);
        if (cardData != null)
        {
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaKeTryUse, 1);
        }
    }
}
