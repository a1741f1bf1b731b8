/*
 * Runs the shared top bar shown over "Nest" huds. Init binds the current hud. UpdateUI then
 * refreshes the fighting capacity, coin, gem and WuMu counts, title, VIP effect and WuMu
 * visibility, and it reruns on the refresh broadcasts registered while the panel is enabled.
 * UpdateTopUI picks a red or blue skin from the hud's nest background name and then applies title
 * overrides per hud type. Invoke_Close either opens formerHud or lets the current hud close
 * itself, with isClosing and Update blocking repeated clicks. The buy buttons open shop,
 * shake-tree, VIP-recharge or accessory-recovery huds and record formerHud so that closing returns
 * to the hud they came from.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class NestCommonPanel : MonoBehaviour
{
    /// <summary>
    /// DoTween plays these in order. Null entries are skipped, and only the first entry receives
    /// the completion callback.
    /// </summary>
    public List<PanelEffect> PanelEffectEnters;

    public Vector3 FightingCapacity;
    public UILabel ZDL;
    //是否无条件回到指定界面
    private HudType _formerHud = HudType.None;

    public UI2DSprite VipSprite;
    public UILabel VipLbl;
    public GameObject VipEffect;
    public UI2DSprite[] VipEffectSprites;

    public List<GameObject> Decorates;

    /// <summary>
    /// The hud this bar belongs to. UpdateUI does nothing while it is null, and the close callbacks
    /// set it back to null.
    /// </summary>
    private HudBase _hud;

    /// <summary>
    /// Set by Invoke_Close; Update clears it once the accumulated timer passes 0.3.
    /// </summary>
    private bool isClosing = false;
    private float timer = 0;

    /// <summary>
    /// 关闭时返回的界面
    /// </summary>
    /// <value>The former hud.</value>
    public HudType formerHud
    {
        get
        {
            return _formerHud;
        }
        set
        {
            _formerHud = value;
        }
    }

    public HudBase CurHud
    {
        get
        {
            return _hud;
        }
    }

    public GameObject WuMuObj;

    public UI2DSprite BacSprite;
    public UI2DSprite TopBgSprite;
    public UI2DSprite TitleSprite;
    public UI2DSprite AddSprite_1;
    public UI2DSprite AddSprite_2;
    public UI2DSprite AddSprite_3;

    public UI2DSprite AddBgSprite_1;
    public UI2DSprite AddBgSprite_2;
    public UI2DSprite AddBgSprite_3;

    public UI2DSprite BackBtnSprite;

    public UILabel TitleLabel;
    public UILabel CurCoins;
    public UILabel CurGems;

    public UILabel CurWuMus;

    public UIFont BlueFont;
    public UIFont RedFont;
    public UIFont CommonFont;

    /// <summary>
    /// 初始化Nest面板
    /// </summary>
    /// <param name="hud">Hud.</param>
    public void Init(HudBase hud)
    {
        _hud = hud;
        // The VIP effect starts hidden, and UpdateUI turns it on only for a loaded login with
        // VipLv above zero.
        VipEffect.SetActive(false);
        UpdateUI();
    }

    void OnEnable()
    {
        // Each listener added here is released in OnDisable with the same delegate, so enable and
        // disable stay paired. The UpdateUI call below does nothing until Init has set _hud.
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), UpdateUI);
        BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.UPDATE_FIGHT_CAPACITY.ToString(), OnUpdateFightCapacity);
        BroadcastMsg.Instance.AddListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), UpdateUI);

        UpdateUI();
    }
    void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), UpdateUI);
        BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.UPDATE_FIGHT_CAPACITY.ToString(), OnUpdateFightCapacity);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), UpdateUI);
    }

    public void SetDecoratesActive(bool active)
    {
        foreach (GameObject go in Decorates)
        {
            // Each entry must be non-null, or SetActive throws.
            go.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    private void UpdateUI()
    {
        if (_hud == null)
        {
            return;
        }
        // The top skin is chosen before the numbers are filled, so the label colors set there
        // apply to the new text.
        UpdateTopUI();

        if (ProxyUser.Instance.RecLogin != null)
        {
            // Royal duel huds compute capacity from total RoyalDuel attributes, parsed into a
            // vector whose x, y and z are passed in that order. Other huds use the login's attack,
            // defence and health.
            if (_hud.HudType == HudType.HudRoyalDuel || _hud.HudType == HudType.HudRoyalDuelShop)
            {
                Dictionary<AttrType, float> attrs = ProxyAttr.Instance.CalculateTotalAttr(ProxyUser.Instance.UserId, TotalAttrType.RoyalDuel);
                Vector3 attr = ProxyAttr.Instance.ParseToMeasurements(attrs);
                ZDL.text = Common.CalculateFightingCapacity((int)attr.x, (int)attr.y, (int)attr.z).ToString();
            }
            else
            {
                ZDL.text = Common.CalculateFightingCapacity(ProxyUser.Instance.RecLogin.UserInfo.Attack,
                    ProxyUser.Instance.RecLogin.UserInfo.Defence,
                    ProxyUser.Instance.RecLogin.UserInfo.Health).ToString();
            }
        }

        if (ProxyUser.Instance.RecLogin != null)
        {
            float coins = ProxyUser.Instance.RecLogin.UserInfo.Silver;
            // Values below 999999 show in full. Otherwise, for 1234567: (int)(123.4567) = 123,
            // 4567 / 10000 = 0.4567, and the sum formats as "123.5w".
            if (coins < 999999f)
            {
                CurCoins.text = coins.ToString();
            }
            else
            {
                CurCoins.text = ((int)(coins / 10000) + coins % 10000 / 10000).ToString("0.0") + "w";
            }			
            float gems = ProxyUser.Instance.RecLogin.UserInfo.Gold;
            // Gems are cast to int and formatted by GetEasyNumStr instead of the threshold rule
            // used for coins and WuMu.
            CurGems.text = Common.GetEasyNumStr((int)gems);
            float WuMus = ProxyUser.Instance.RecLogin.UserInfo.WuMuCoin;
            if (WuMus < 999999f)
            {
                CurWuMus.text = WuMus.ToString();
            }
            else
            {
                CurWuMus.text = ((int)(WuMus / 10000) + WuMus % 10000 / 10000).ToString("0.0") + "w";
            }
        }

        TitleLabel.text = _hud.HudName;

        // The label is set only when it exists and the login record is loaded.
        if (VipLbl != null && ProxyUser.Instance.RecLogin != null)
        {
            VipLbl.text = ProxyVip.Instance.GetVipLvDescribe(ProxyUser.Instance.RecLogin.UserInfo.VipLv, string.Empty);
        }

        // A missing login record counts the same as VIP level zero and hides the effect.
        if (ProxyUser.Instance.RecLogin == null || ProxyUser.Instance.RecLogin.UserInfo.VipLv <= 0)
        {
            VipEffect.SetActive(false);
        }
        else
        {
            VipEffect.SetActive(true);
            foreach (UI2DSprite sp in VipEffectSprites)
            {
                sp.color = Common.SetVipEffectColor();
            }
        }
        //吴木圆
        if (_hud.HudType == HudType.HudAccessory ||
            _hud.HudType == HudType.HudAccessoryRecovery ||
            _hud.HudType == HudType.HudRoyalDuel ||
            _hud.HudType == HudType.HudRoyalDuelShop)
        {
            // The WuMu counter is shown only on the accessory, accessory-recovery, royal duel and
            // royal duel shop huds.
            WuMuObj.SetActive(true);
        }
        else
        {
            WuMuObj.SetActive(false);
        }
    }

    public void OnUpdateFightCapacity(int oldValue, int newValue)
    {

        // Both values are ignored; any capacity change triggers a full refresh.
        UpdateUI();
    }

    /// <summary>
    /// 显示DoTween的效果
    /// </summary>
    public void DoTween(float panelEffectDelay = 0, bool rewind = false, TweenCallback doTweenCallback = null)
    {
        // When playing forward, the panel is activated first so its tweens can run. Rewinding
        // leaves the active state unchanged.
        if (!rewind)
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < PanelEffectEnters.Count; i++)
        {
            if (PanelEffectEnters[i] != null)
            {
                // Running tweens on each transform are killed before restarting, so repeated calls
                // do not stack.
                PanelEffectEnters[i].Trans.DOKill();

                if (i == 0)
                {
                    // The shared delay applies to every entry; only index 0 carries the callback,
                    // so it fires once per DoTween call.
                    PanelEffectEnters[i].Do(panelEffectDelay, rewind, doTweenCallback);
                }
                else
                {
                    PanelEffectEnters[i].Do(panelEffectDelay, rewind);
                }
            }
        }
    }

    public void Update()
    {
        if (isClosing == true)
        {
            // The timer advances only while a close is pending and is not reset when the flag
            // clears.
            timer += Time.deltaTime;
            if (timer > 0.3f)
            {
                isClosing = false;
            }
        }
    }

    /// <summary>
    /// 关闭Hud
    /// </summary>
    public void Invoke_Close()
    {
        // Ignores clicks while a previous close is still flagged.
        if (isClosing == true)
        {
            return;
        }

        this.isClosing = true;

        if (formerHud != HudType.None)
        {
            // The local variable hides the property; this.formerHud still names the stored hud
            // type.
            var formerHud = HudManager.Instance.OpenHud(this.formerHud);
            if (formerHud != null)
            {
                // The current hud is closed only when the reopened hud is not Nest-level. Its
                // close callback then clears _hud.
                if (formerHud.HudLevelType != HudLevelType.Nest)
                {
                    HudManager.Instance.CloseHud(_hud.HudType, false, delegate ()
                    {
                        _hud = null;
                    });
                }
            }
            // Reset so the next close takes the normal path below.
            this.formerHud = HudType.None;
        }
        else
        {
            // The callback must be set before Invoke_Close so that it can clear _hud and broadcast
            // ONLY_SHOW_MAIN once the hud has closed.
            _hud.Invoke_CloseCallback = CloseNestPanelOverCallback;
            _hud.Invoke_Close();
        }
    }

    void CloseNestPanelOverCallback()
    {
        _hud = null;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ONLY_SHOW_MAIN.ToString());
    }
    /// <summary>
    /// 显示VIP特权礼包
    /// </summary>
    public void Invoke_OpenVipGiftBagPanel()
    {
        ProxyVip.Instance.OpenVipPrivilegePanel(HudType.None);
    }

    public void OpenHudBuyGemAndCoin(HudShopType type)
    {
        // A locked shop system only shows the lock tip.
        if (!SystemUtil.IsUnlockSystem(SystemType.ShopSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.ShopSystem));
            return;
        }
        // Outside the shop, records the current hud as HudMain's return target before opening the
        // shop. Inside the shop, it only switches the tab type on the open shop.
        if (this._hud.HudType != HudType.HudShop)
        {
            HudMain.Instance.NestCommonPanel.formerHud = this._hud.HudType;
            HudShop hud = HudManager.Instance.OpenHud(HudType.HudShop) as HudShop;
            if (hud != null)
            {
                hud.SetData(type);
            }
        }
        else
        {
            (this._hud as HudShop).SetData(type);
        }
    }

    public void Invoke_OpenBuySilver()
    {
        // Leaving is refused while the shake hud reports it is shaking.
        if (checkIsShaking())
        {
            return;
        }
        // A user without an id (-1) or without a requested name is first registered. The shake hud
        // then opens in that callback, without the open request below.
        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(delegate ()
            {
                HudManager.Instance.OpenHudAsync(HudType.HudYaoQianShu);
            });
            return;
        }
        var request = new ReqOpenShakeTree();
        // On success canOpenShakeTree opens the hud; on failure a network-error tip is shown.
        request.ForceReq = true;
        request.ReqSuccessCallback = canOpenShakeTree;
        request.ReqFailedCallback = requestFailedCallback;
        request.HttpRequest();
    }

    void requestFailedCallback(int _result)
    {
        HudTips.Instance.PlayTip("网络连接错误!");
    }
    //小金花请求成功回调
    void canOpenShakeTree()
    {
        HudBase hud = HudMain.Instance.NestCommonPanel.CurHud;
        // Skips opening when the shake hud is already current. Otherwise it opens it
        // asynchronously and calls Init on the loaded hud.
        if (hud == null || hud.HudType != HudType.HudYaoQianShu)
        {
            HudManager.Instance.OpenHudAsync(HudType.HudYaoQianShu, false, delegate (HudBase ob)
            {
                if (ob != null)
                {
                    ob.Init();
                }
            }, true);

            if (hud != null)
            {
                // A non-Nest previous hud is closed; a Nest hud is recorded as the return target
                // instead.
                if (hud.HudLevelType != HudLevelType.Nest)
                {
                    HudManager.Instance.CloseHud(hud.HudType, false, null, false);
                }
                else
                {
                    HudMain.Instance.NestCommonPanel.formerHud = hud.HudType;
                }
            }
        }
        // Runs in every case, after the branch above, copying this panel's formerHud onto the
        // panel held by HudMain.
        if (HudMain.Instance != null && HudMain.Instance.NestCommonPanel != null)
        {
            HudMain.Instance.NestCommonPanel.formerHud = this.formerHud;
        }
    }

    bool checkIsShaking()
    {
        HudYaoQianShu hudShake = HudManager.Instance.GetHud(HudType.HudYaoQianShu) as HudYaoQianShu;
        if (hudShake != null && hudShake.IsShaking)
        {
            HudTips.Instance.PlayTip("获取金钱过程中无法离开该界面");
            return true;
        }
        return false;
    }


    public void Invoke_OpenBuyWuMu()
    {
        // Does nothing if the accessory recovery hud already exists.
        HudAccessoryRecovery hud = HudManager.Instance.GetHud(HudType.HudAccessoryRecovery) as HudAccessoryRecovery;
        if (hud != null)
        {
            return;
        }

        // Records the current hud so that closing the recovery hud returns to it.
        HudMain.Instance.NestCommonPanel.formerHud = this._hud.HudType;
        HudAccessoryRecovery hudAccessoryRecovery = HudManager.Instance.OpenHud(HudType.HudAccessoryRecovery) as HudAccessoryRecovery;

    }

    public void Invoke_OpenBuyGold()
    {
        if (checkIsShaking())
        {
            return;
        }
        var hudXiaEr = HudManager.Instance.GetHud(HudType.HudXiaKe) as HudXiaKe;
        // Hides an open XiaYuanPanel inside HudXiaKe before the VIP recharge panel opens.
        if (hudXiaEr != null && hudXiaEr.XiaYuanPanel.gameObject.activeSelf)
        {
            hudXiaEr.XiaYuanPanel.gameObject.SetActive(false);
        }
        ProxyVip.Instance.OpenVipRechargePanel(HudType.None);
    }

    public void UpdateTopUI()
    {
        Sprite spr = null;
        TitleLabel.color = Color.white;

        // The title font first follows the background currently shown, before any reload below.
        if (BacSprite.sprite2D != null)
        {
            if (BacSprite.sprite2D.name == "BG_Red")
            {
                TitleLabel.bitmapFont = RedFont;
            }
            else if (BacSprite.sprite2D.name == "BG_Blue")
            {
                TitleLabel.bitmapFont = BlueFont;
            }
        }
        // Sprites reload only when the current background differs from the hud's nest background
        // name. An empty name falls back to BG_Blue and leaves the other top pieces as they were.
        if (BacSprite.sprite2D == null || (BacSprite.sprite2D != null && BacSprite.sprite2D.name != _hud.BackgroundNameIfNest))
        {
            if (string.IsNullOrEmpty (_hud.BackgroundNameIfNest)) 
            {
                if (BacSprite.sprite2D == null || BacSprite.sprite2D.name != "BG_Blue")
                {
                    spr = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BG_Blue", false);
                    BacSprite.sprite2D = spr;
                }
            }
            else if (BacSprite.sprite2D == null || BacSprite.sprite2D.name != _hud.BackgroundNameIfNest)
            {
                spr = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/" + _hud.BackgroundNameIfNest, false);
                BacSprite.sprite2D = spr;

                // Only a non-empty name that loads a sprite re-skins the top bar. A sprite named
                // BG_Red gets the red set; every other name gets the blue set.
                if (spr != null)
                {
                    if (spr.name == "BG_Red")
                    {
                        //顶部//
                        TopBgSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/HudTitle_Red", false);
                        TitleSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/TitleBG_Red", false);
                        AddSprite_1.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/Add_Red", false);
                        AddBgSprite_1.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/AddBg_Red", false);

                        AddSprite_2.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/Add_Red", false);
                        AddSprite_3.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/Add_Red", false);
                        AddBgSprite_2.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/AddBg_Red", false);
                        AddBgSprite_3.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/AddBg_Red", false);
                        BackBtnSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BtnBack_Red", false);

                        // The red theme gives the currency labels (255, 239, 130)/255.
                        Color color = new Color(255f / 255f, 239f / 255f, 130f / 255f);
                        TitleLabel.bitmapFont = RedFont;
                        CurCoins.color = color;
                        CurGems.color = color;
                        CurWuMus.color = color;
                    }
                    else
                    {
                        //顶部//
                        TopBgSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/HudTitle_Blue", false);
                        TitleSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/TitleBG_Blue", false);
                        AddSprite_1.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/Add_Blue", false);
                        AddBgSprite_1.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/AddBg_Blue", false);

                        AddSprite_2.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/Add_Blue", false);
                        AddSprite_3.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/Add_Blue", false);
                        AddBgSprite_2.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/AddBg_Blue", false);
                        AddBgSprite_3.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/AddBg_Blue", false);
                        BackBtnSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BtnBack_Blue", false);

                        // The blue theme gives the currency labels (188, 255, 238)/255.
                        Color color = new Color(188f / 255f, 255f / 255f, 238f / 255f);
                        TitleLabel.bitmapFont = BlueFont;
                        CurCoins.color = color;
                        CurGems.color = color;
                        CurWuMus.color = color;
                    }
                }
            }
        }

        if (_hud.HudType == HudType.HudLove)
        {
            // Set after the theme logic, so the love hud always ends with this background.
            spr = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/Love_Background", false);
            BacSprite.sprite2D = spr;
        }
        //关卡地图，角色升级

        if (_hud.HudType == HudType.HudLevelMap || _hud.HudType == HudType.HudAccessory || _hud.HudType == HudType.HudAccessoryRecovery || _hud.HudType == HudType.HudRoyalDuel)
        {
            // These checks run in order, and later ones override earlier ones. HudRoyalDuel
            // matches both this check and the last one, so it ends with CommonFont and the (255,
            // 239, 130) color.
            TitleLabel.bitmapFont = CommonFont;
            TitleLabel.color = new Color(188f / 255f, 255f / 255f, 238f / 255f);
        }

        if (_hud.HudType == HudType.HudXiaYuan || _hud.HudType == HudType.HudWeaponForg)
        {
            TitleLabel.bitmapFont = CommonFont;
            TitleLabel.color = new Color(188f / 255f, 255f / 255f, 238f / 255f);
        }
        if (_hud.HudType == HudType.HudWorldBoss || _hud.HudType == HudType.HudFesDrop ||
            _hud.HudType == HudType.HudYaoQianShu || _hud.HudType == HudType.HudRoyalDuel
            || _hud.HudType == HudType.HudRoyalDuelShop || _hud.HudType == HudType.HudWeaponIntegralShop)
        {
            TitleLabel.bitmapFont = CommonFont;
            TitleLabel.color = new Color(255f / 255f, 239f / 255f, 130f / 255f);
        }
        string str = _hud.HudName;
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] == ' ')
            {
                str.Remove(i, 1);
            }
        }
        int counts = CaculateStrLen(str);
        if (counts <= 4)
        {
            TitleLabel.spacingX = 0;
        }
        else
        {
            TitleLabel.spacingX = 0;
        }
    }

    /// <summary>
    /// Counts display width: characters with codes 0 to 127 add 1, and all others add 2. For
    /// example, "Shop" gives 4, and two CJK characters also give 4.
    /// </summary>
    public int CaculateStrLen(string str)
    {
        int counts = 0;
        int lengths = str.Length;

        for (int i = 0; i < lengths; i++)
        {
            int cnt = System.Convert.ToChar(str[i]);
            if (cnt < 0 || cnt > 127)
            {
                counts += 2;
            }
            else
            {
                counts++;
            }
        }

        return counts;
    }
}
