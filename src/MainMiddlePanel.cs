/*
 * Drives the middle section of the main HUD, where each Invoke_ handler asks SystemUtil whether
 * its system is unlocked and, if not, shows the lock tip and stops. Several handlers also send the
 * player through ProxyUser device registration before the hud opens. A private day/night flag
 * switches TownWeatherManager, and UpdateWeatherUI hides the cloud layer whenever the current
 * weather is Night. Init stores the HudMain reference and refreshes the panel. AddListener and
 * ReleaseListener subscribe and unsubscribe UpdateWeatherUI for the OPEN_NEST_COMMON_PANEL
 * broadcast, so they are called in matching pairs. The cloud animator is expected to sit in its
 * "Wait" state before PlayCloudAnim moves it to "Play".
 */
using UnityEngine;

public class MainMiddlePanel : MonoBehaviour
{
    private HudMain _manager;
    /// <summary>
    /// Starts true and is flipped only by Invoke_ChangeWeather, so it tracks the weather this panel
    /// last set rather than what TownWeatherManager currently reports.
    /// </summary>
    private bool _CurisDay = true;

    public GameObject CloudRoot;
    public Animator CloudAnim;

    public void Init(HudMain manager)
    {
        _manager = manager;
        // Refreshes the clouds immediately, so the panel matches the current weather before any
        // broadcast arrives.
        UpdateUI();
    }

    public void AddListener()
    {
        // ReleaseListener removes this same message and handler pair.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.OPEN_NEST_COMMON_PANEL.ToString(), UpdateWeatherUI);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.OPEN_NEST_COMMON_PANEL.ToString(), UpdateWeatherUI);
    }

    public void UpdateUI()
    {
        UpdateWeatherUI();
        // Only switches to Play when the animator is already in Wait; see PlayCloudAnim.
        PlayCloudAnim();
    }

    public void Invoke_OpenIntegralMatch()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.JiFenShai))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.JiFenShai));
            return;
        }

        // A UserId of -1 or a false IsReqName sends the player through device registration first.
        // In that case the hud is opened from the completion callback instead of right away.
        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(delegate { HudManager.Instance.OpenHud(HudType.HudIntegralMatch, false, null, true); });
            return;
        }
        HudManager.Instance.OpenHud(HudType.HudIntegralMatch, false, null, true);
    }

    public void Invoke_OpenWorldBoss()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.WorldBoss))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.WorldBoss));
            return;
        }

        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            // Unlike the other handlers, this callback re-enters the method, so the unlock and
            // registration checks run again after registration before ProxyWorldBoss opens the
            // hud.
            ProxyUser.Instance.ReqRegDevice(delegate
            {
                Invoke_OpenWorldBoss();
            });
            return;
        }
        Singleton<ProxyWorldBoss>.Instance.OpenHudWorldBoss();
    }

    public void Invoke_OpenDuelingCompetition()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.JueDouChang))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.JueDouChang));
            return;
        }

        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(delegate { HudManager.Instance.OpenHud(HudType.Hud3vs3Ready, false, null, true); });
            return;
        }
        HudManager.Instance.OpenHud(HudType.Hud3vs3Ready, false, null, true);
    }


    public void Invoke_OpenRoyalDuel()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.RoyalDuel))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.RoyalDuel));
            return;
        }

        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            // Same registration gate as the handlers above, but this screen opens through
            // OpenHudAsync.
            ProxyUser.Instance.ReqRegDevice(delegate { HudManager.Instance.OpenHudAsync(HudType.HudRoyalDuel, false, null, true); });
            return;
        }
        HudManager.Instance.OpenHudAsync(HudType.HudRoyalDuel, false, null, true);
    }

    public void Invoke_OpenResources()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.Resource_FuBen))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.Resource_FuBen));
            return;
        }
        // Only the unlock gate applies here; there is no registration check.
        HudManager.Instance.OpenHudAsync(HudType.HudResources, false, null, true);
    }

    public void Invoke_OpenHudEliteLevel()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.EliteSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.EliteSystem));
            return;
        }
        HudManager.Instance.OpenHudAsync(HudType.HudEliteLevel, false, null, true);
    }

    public void Invoke_OpenHudLove()
    {
        // Opens with no unlock or registration check.
        HudManager.Instance.OpenHudAsync(HudType.HudLove, false, null, true);
    }

    public void Invoke_OpenHudPaiHangBang()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.PaiHangBangSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.PaiHangBangSystem));
            return;
        }

        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(delegate { HudManager.Instance.OpenHud(HudType.HudPaiHangBang, false, null, true); });
            return;
        }
        HudManager.Instance.OpenHud(HudType.HudPaiHangBang, false, null, true);
    }

    public void Invoke_OpenFashionShop()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.FashionShopSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.FashionShopSystem));
            return;
        }

        // The callback receives the opened hud. The cast makes OpenPanel(ItemType.Skin) run only
        // when that hud is a HudFashionShop.
        HudManager.Instance.OpenHudAsync(HudType.HudFashionShop, false, delegate(HudBase _hud)
        {
            HudFashionShop hud = _hud as HudFashionShop;
            if(hud != null)
                hud.OpenPanel(ItemType.Skin);
        });
    }

    public void Invoke_OpenZhenBaoGe()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.ShopSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.ShopSystem));
            return;
        }

        // OpenHud returns the hud directly, so the DaoJu tab is set straight after. A failed cast
        // skips SetData.
        HudShop hud = HudManager.Instance.OpenHud(HudType.HudShop) as HudShop;
        if (hud != null)
            hud.SetData(HudShopType.DaoJu);
    }

    public void Invoke_OpenCaveRush()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.CaveRush))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.CaveRush));
            return;
        }
        // Writes the configured CaveRushVersion to player prefs on every entry that passes the
        // unlock check.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.CaveRushVersion.ToString(),ConfigManager.Instance.CaveRushVersion);

        // A CurrentLayer of 0 or below opens the selection screen. For example, layer 0 opens
        // HudCaveRushSelect and layer 3 opens HudCaveRush.
        if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer <= 0)
        {
            HudManager.Instance.OpenHudAsync(HudType.HudCaveRushSelect, false, null, true);
            return;
        }

        HudManager.Instance.OpenHudAsync(HudType.HudCaveRush, false, null, true);
    }

    public void Invoke_ChangeWeather()
    {
        // Each call alternates: the first call (flag true) sets Night and flips the flag to false,
        // and the next call sets Day and flips it back.
        if (_CurisDay)
        {
            TownWeatherManager.Instance.SetWeather(WeatherType.Night);
            _CurisDay = !_CurisDay;
        }
        else
        {
            TownWeatherManager.Instance.SetWeather(WeatherType.Day);
            _CurisDay = !_CurisDay;
        }
    }


    public void OnOpenNestComplete()
    {
        // Reactivates the cloud animator and snaps it to the start of Wait on layer 0 at
        // normalized time 0.
        CloudAnim.gameObject.SetActive(true);
        CloudAnim.Play("Wait", 0, 0);
    }

    /// <summary>
    /// 更新天气UI
    /// </summary>
    public void UpdateWeatherUI()
    {
        // Any weather other than Night shows the cloud root.
        if (TownWeatherManager.Instance.WeatherType == WeatherType.Night)
        {
            CloudRoot.SetActive(false);
        }
        else
        {
            CloudRoot.SetActive(true);
        }
    }

    public void PlayCloudAnim()
    {
        // Checks layer 0 only; if the animator is in any other state, such as Play, nothing is
        // restarted.
        if (CloudAnim.GetCurrentAnimatorStateInfo(0).IsName("Wait"))
        {
            CloudAnim.Play("Play", 0, 0);
        }
    }

    /// <summary>
    /// 其他面板操作完毕后关闭时播放的动画，不能只播放云层显示，因为可能云层本身就活动
    /// </summary>
    public void PlayCloudAnimForOther()
    {
        // Sets Wait first because PlayCloudAnim only moves on to Play from Wait. Showing the
        // clouds alone would not restart an animation that is already running.
        CloudAnim.gameObject.SetActive(true);
        CloudAnim.Play("Wait", 0, 0);
        PlayCloudAnim();
    }

}
