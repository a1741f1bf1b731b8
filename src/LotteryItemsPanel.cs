/*
 * Shows one lottery gift pack: its first reward through a pooled reward item, a rarity background,
 * the card level badge and a try button. Init must run first; it creates the reward items under
 * Root. SetData then parses the pack's reward string, finds any hero or weapon reward and calls
 * UpdateUI. TriggerLight lights the background and starts a timer that Update advances each frame,
 * calling the given callback once when time is up. Invoke_Use takes the found hero or weapon into
 * a single-player test scene, using state held by the parent HudLottery.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryItemsPanel : MonoBehaviour
{
    private GiftBagData _data;
    /// <summary>
    /// 礼包数据
    /// </summary>
    public GiftBagData Data
    {
        get { return _data; }
    }

    private bool _hasGet;



    private List<LotteryRewardItem> _allItems;

    private List<Vector2> _rewards ;
    public UI2DSprite LevelSprite;

    public UI2DSprite LevelSpriteBg;

    public UI2DSprite LightSprite;

    public LotteryLightPanel NoXiYouBac;

    public LotteryLightPanel XiYouBac;

    public GameObject TestHeroBtn;

    private HudLottery _manager;

    /// <summary>
    /// 父物体
    /// </summary>
    public HudLottery Manager
    {
        get { return _manager; }
    }

    public Transform Root;

    public void Init(HudLottery manager)
    {
        _manager = manager;
        TestHeroBtn.SetActive(false);
        InitTriggerLight();
        // Items are made only when the list is null or empty, so calling Init again keeps the
        // existing two items.
        if (_allItems==null||_allItems.Count==0)
        {
            _allItems=new List<LotteryRewardItem>();

            for (int _i = 0; _i < 2; _i++)
            {
                var item =GameObject.Instantiate(
                    (GameObject)GameRunningData.Instance.Load(
                        ResourceType.Hud+"/$HudLottery/LotteryRewardItem")).GetComponent<LotteryRewardItem>();

                item.transform.parent = Root;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.gameObject.SetActive(false);
                _allItems.Add(item);
            }
        }
    }

    private bool _canShowRate;

    private CardData _cardData;

    private FashionData _fashionData;

    private int _depth;

    /// <summary>
    /// depth is passed on to the reward item for its hero card or weapon display; canShowRate is
    /// only stored here.
    /// </summary>
    public void SetData(GiftBagData data,bool hasGet = false,bool canShowRate=true, int depth = 47)
    {
        _depth = depth;
        _canShowRate = canShowRate;
        _data = data;
        _hasGet = hasGet;

        // Each Vector2 holds one reward, and its x is read as the item id below.
        _rewards = Common.GetRewardItemsByStr(_data.Reward);

        if (_data.IsXiYou)
        {
            XiYouBac.gameObject.SetActive(true);
            NoXiYouBac.gameObject.SetActive(false);
            TestHeroBtn.transform.localPosition=new Vector3(-67,-90,0);
            
            LevelSpriteBg.transform.parent.localPosition = new Vector3(-64.1f,118.2f,0);
        }
        else
        {
            XiYouBac.gameObject.SetActive(false);
            NoXiYouBac.gameObject.SetActive(true);
            TestHeroBtn.transform.localPosition = new Vector3(-52, -90, 0);
            LevelSpriteBg.transform.parent.localPosition = new Vector3(-49.4f, 116.3f, 0);
        }

        // Both fields are cleared first so a pack without a hero or weapon reward does not keep a
        // previous pack's data. When several rewards match, the last one wins.
        ItemType type = ItemType.None;
        _cardData = null;
        _fashionData = null;
        for (int _i = 0; _i < _rewards.Count; _i++)
        {
            type = Common.GetItemTypeFromNewItemData((int)_rewards[_i].x);
            if (type==ItemType.FullHero)
            {
                _cardData = DataManager.CardData.GetCardDataByItemID((int) _rewards[_i].x);
            }else if (type == ItemType.Weapon)
            {
                _fashionData = DataManager.GetFashionDataByItemId((int)_rewards[_i].x);
                // For a weapon reward the card is the weapon's owning character, so both fields
                // are set.
                _cardData = DataManager.CardData.GetObject(_fashionData.CharacterId);
            }
        }
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Only the first reward is shown, using the first item, so the reward list must not be
        // empty.
        var newItemData = DataManager.NewItemData.GetObject((int)_rewards[0].x);

        _allItems[0].SetData(newItemData, _depth, _data.IsXiYou);
        _allItems[0].transform.localPosition = new Vector3(0, -150, 0);
        _allItems[0].gameObject.SetActive(true);

        // By operator precedence this reads as (not an event and no Datas) or (Datas present and
        // its first entry has ShowLevel 0). Either case hides the level sprite and shows only the
        // background for the pack level.
        if (!Manager.IsHuoDong&& Manager.Datas == null||(Manager.Datas!=null&& Manager.Datas[0].ShowLevel == 0))
        {
            LevelSprite.gameObject.SetActive(false);
            LevelSpriteBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + @"/Card/$CardLevel/CardLevel_BG_" + _data.Level);
        }
        else
        {
            LevelSprite.gameObject.SetActive(true);

            // Uses card data set by SetData; a pack without a hero or weapon reward gets the normal
            // level sprite.
            if (_cardData == null || !_cardData.DoubleSCard)
            {
                LevelSprite.sprite2D = Common.LoadCardLevelSprite(_data.Level, true);
            }
            else
            {
                LevelSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + @"/Card/$CardLevel/CardLevel_SS");
            }

            LevelSpriteBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + @"/Card/$CardLevel/CardLevel_BG_" + _data.Level);

            LevelSprite.MakePixelPerfect();
        }

        UpdateHasGetDisplay();
       
    }

    public void UpdateHasGetDisplay()
    {
        // The try button is shown only while the pack has not been obtained.
        TestHeroBtn.SetActive(!_hasGet);
    }

    public void Return()
    {
        foreach (var item in _allItems)
        {
            item.Return();
        }
    }

    #region 点亮光效

    private bool _triggerLight;

    private float _triggerLightTiming;

    private float _triggerLightTime;
    private bool _overResetLight;

    /// <summary>
    /// Called once when the light timer ends, then cleared.
    /// </summary>
    private Callback _triggerCallback;

    private void Update()
    {
        if (_triggerLight)
        {
            _triggerLightTiming += Time.deltaTime;

            // With time 0.5 the callback fires in the first frame where the summed deltaTime
            // reaches 0.5.
            if (_triggerLightTiming >= _triggerLightTime)
            {
                _triggerLight = false;

                // With overResetLight false, the background and LightSprite stay lit after the
                // timer.
                if (_overResetLight)
                {
                    if (_data.IsXiYou)
                    {
                        XiYouBac.SetLightDisplay(false);
                    }
                    else
                    {
                        NoXiYouBac.SetLightDisplay(false);
                    }

                    LightSprite.gameObject.SetActive(false);
                }

                if (_triggerCallback != null)
                {
                    _triggerCallback();
                    _triggerCallback = null;
                }


            }
        }
    }
    public void InitTriggerLight()
    {
        // Stops a running timer without dimming the lights or running the callback.
        _triggerLight = false;
    }

    /// <summary>
    /// Calling this again before the timer ends restarts it from zero and replaces the pending
    /// callback, so the earlier callback never runs. _data must already be set by SetData.
    /// </summary>
    public void TriggerLight(float time , Callback callback,bool overResetLight = true)
    {
        _triggerLightTime = time;
        _triggerLightTiming = 0;
        _overResetLight = overResetLight;

        if (_data.IsXiYou)
        {
            XiYouBac.SetLightDisplay(true);
        }
        else
        {
            NoXiYouBac.SetLightDisplay(true);
        }
       
        LightSprite.gameObject.SetActive(true);

        _triggerLight = true;
        _triggerCallback = callback;
    }
    #endregion

    public void SetColor(Color color)
    {
        // Tints every reward item, including the hidden one.
        for (int _i = 0; _i < _allItems.Count; _i++)
        {
            _allItems[_i].SetColor(color);
        }
    }

    /// <summary>
    /// Forwards the over state to every reward item; in both states the level sprites are set to
    /// opaque white.
    /// </summary>
    public void SetOverDisplay(bool over)
    {
        for (int _i = 0; _i < _allItems.Count; _i++)
        {
            _allItems[_i].SetOverDisplay(over);
        }
        if (over)
        {
            LevelSprite.color = new Color(1, 1, 1, 1f);
            LevelSpriteBg.color = new Color(1, 1, 1, 1f);
        }
        else
        {
            LevelSprite.color = new Color(1, 1, 1, 1);
            LevelSpriteBg.color = new Color(1, 1, 1, 1f);
        }
    }

    public void OnCloseHud()
    {
        // Does nothing when Init has not created the items, and skips any null entry.
        if (_allItems!=null)
        {
            for (int _i = 0; _i < _allItems.Count; _i++)
            {
                if (_allItems[_i] != null)
                {
                    _allItems[_i].OnCloseHud();
                }
            }
        }   
    }

    /// <summary>
    /// Returns 177 for a rare pack and 160 otherwise.
    /// </summary>
    public float AddPos()
    {
        if (_data.IsXiYou)
        {
            return 177;
        }
        else
        {
            return 160;
        }
    }

    /// <summary>
    /// Does nothing while the parent is buying or refreshing, or when the pack has no hero or
    /// weapon reward.
    /// </summary>
    public void Invoke_Use()
    {
        if (Manager.IsBuying)
        {
            return;
        }
        if (Manager.Refreshing)
        {
            return;
        }
        if (_cardData==null&& _fashionData==null)
        {
            return;
        }
        if (_cardData != null)
        {
            // In weapon mode the character comes from the weapon's owner when a weapon is known,
            // and from the card otherwise.
            if (Manager.IsWeapon)
            {
                if (_fashionData!=null)
                {
                    ConfigManager.Instance.TestCharacterId = _fashionData.CharacterId;
                }
                else
                {
                    ConfigManager.Instance.TestCharacterId = _cardData.Id;
                }
            }
            else
            {
                ConfigManager.Instance.TestCharacterId = _cardData.Id;
            }
           
        }
        if (_fashionData!=null)
        {
            ConfigManager.Instance.TestWeaponId = _fashionData.Id;
        }
        else
        {
            // Without a weapon reward, the test uses the player's currently equipped weapon and
            // skin for that card.
            ConfigManager.Instance.TestWeaponId = ProxyUser.Instance.GetCurrectFashionId(_cardData.Id, ItemType.Weapon);
            ConfigManager.Instance.TestSkinId = ProxyUser.Instance.GetCurrectFashionId(_cardData.Id, ItemType.Skin);
        }
       
       

        GameRunningData.Instance.BattleToMainHud = HudType.None;//战斗结束结束返回的HUD
        // All test settings are set before the scene load below, which receives the chosen
        // character id.
        ConfigManager.Instance.TestLevel = -2;

        ProxyRoom.Instance.RoomState = null;
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, false, true, ConfigManager.Instance.TestCharacterId);

        // The try statistic is counted only when card data was found.
        if (_cardData != null)
        {
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaKeTryUse, 1);
        }
    }
}
