/*
 * Shows a fixed sequence of startup popups one at a time, each step opening its popup only when
 * its conditions hold. Init builds a map from HudType to a step method and then a list in display
 * order. PlayNextPopHud advances popIndex and runs the next step. Each step either hands
 * PlayNextPopHud to its opened popup as the close callback or calls it at once when skipped, so
 * the chain moves forward only when a popup closes or a step is skipped. The PLAY_NEXT_POPHUD
 * broadcast can also advance it.
 */
using System;
using System.Collections.Generic;
using Broadcast;
using PG;
public class ProxyPopHud : Singleton<ProxyPopHud>
{
    /// <summary>
    /// Once true, PlayNextPopHud does nothing; it is set only when the list is empty, and Init does
    /// not clear it.
    /// </summary>
    private bool isPlayOver;
    /// <summary>
    /// Index of the last step run; -1 after Init means the next call runs step 0.
    /// </summary>
    private int popIndex;

    /// <summary>
    /// Must be filled before needPopLst, because AddToPopHud resolves steps through this map.
    /// </summary>
    private Dictionary<HudType,Action> singleTypeFuncDict = new Dictionary<HudType, Action>();
    private List<Action> needPopLst = new List<Action>();

    public bool JustGetServerControl 
    {
        get { return GameRunningData.Instance.JustGetServerControl; }
    }

    public bool JustCanPopShouChong
    {
        get { return GameRunningData.Instance.JustCanPopShouChong; }
    }

    public bool JustCanPopDailyAward
    {
        get { return GameRunningData.Instance.JustCanPopDailyAward; }
    }

    public bool JustCanPopDailyNoLoopAward
    {
        get { return GameRunningData.Instance.JustCanPopDailyNoLoopAward; }
    }

    public bool JustCanPopGiftBag
    {
        get { return GameRunningData.Instance.JustCanPopGiftBag; }
    }

    /// <summary>
    /// Starts true and is cleared after the activity popup opens; nothing here sets it back.
    /// </summary>
    private bool JustCanPopHuoDong = true;

    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.PLAY_NEXT_POPHUD.ToString(), PlayNextPopHud);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.PLAY_NEXT_POPHUD.ToString(), PlayNextPopHud);
    }

    /// <summary>
    /// initMap must run before initQueue, otherwise every AddToPopHud lookup misses and the list
    /// stays empty.
    /// </summary>
    public void Init()
    {
        initMap();
        initQueue();
        popIndex = -1;
    }

    private void initMap()
    {
        singleTypeFuncDict.Clear();
        singleTypeFuncDict.Add(HudType.HudGongGao, hudGongGaoAction);
        singleTypeFuncDict.Add(HudType.HudHuoDong, hudHuoDongAction);
        singleTypeFuncDict.Add(HudType.HudDailyAward, hudDailyAwardAction);
        singleTypeFuncDict.Add(HudType.HudDailyNoLoopAward, hudNoLoopDailyAwardAction);
        singleTypeFuncDict.Add(HudType.HudBuyGiftBag, hudVIPGiftBagAction);
    }

    /// <summary>
    /// The order of these calls is the display order, which differs from the map's insertion order.
    /// </summary>
    private void initQueue()
    {
        needPopLst.Clear();

        AddToPopHud(HudType.HudGongGao);
        AddToPopHud(HudType.HudHuoDong);
        AddToPopHud(HudType.HudBuyGiftBag);
        AddToPopHud(HudType.HudDailyAward);
        AddToPopHud(HudType.HudDailyNoLoopAward);
    }

    /// <summary>
    /// Types missing from the map are skipped silently, so the list holds only resolvable steps.
    /// </summary>
    private void AddToPopHud(HudType _type)
    {
        Action act = null;
        singleTypeFuncDict.TryGetValue(_type, out act);
        if (act != null)
        {
            needPopLst.Add(act);
        }
    }

    /// <summary>
    /// With five steps, the first call moves popIndex from -1 to 0 and runs the GongGao step. After
    /// step 4 runs, the next call finds popIndex == 4, resets it to 0 and returns without running
    /// anything.
    /// </summary>
    public void PlayNextPopHud()
    {
        if (isPlayOver)
        {
            return;
        }
        // With an empty list, Count - 1 is -1, which matches the initial popIndex. The first call
        // therefore only sets popIndex to 0, and the second call reaches the else branch.
        if (popIndex == needPopLst.Count - 1)
        {
            popIndex = 0;
            return;
        }
        if (needPopLst.Count > 0)
        {
            popIndex += 1;
            Action act = needPopLst[popIndex];
            act();
        }
        else
        {
            isPlayOver = true;
        }
    }

    private bool checkCanOpenHuoDong()
    {
        // The null checks come before the Content check so that && short-circuits before
        // Announcement is dereferenced.
        if (ConfigManager.Instance.CanPopHuoDongGongGao 
            && SystemUtil.IsUnlockSystem(SystemType.GongGaoSystem)
            && !GameRunningData.Instance.GongGaoPop
            && ProxyUser.Instance.RecServerControl != null 
            && ProxyUser.Instance.RecServerControl.Announcement != null
            && !string.IsNullOrEmpty(ProxyUser.Instance.RecServerControl.Announcement.Content)
            )
        {
            return true;
        }
        return false;
    }

    private void hudGongGaoAction()
    {
        if (checkCanOpenHuoDong())
        {
            // When the popup opens, the passed callback is expected to resume the chain. If
            // OpenHud returns no HudGongGao, no next step is triggered here.
            HudGongGao hud = HudManager.Instance.OpenHud(HudType.HudGongGao) as HudGongGao;
            if (hud != null)
            {
                hud.SetData(PlayNextPopHud, GongGaoType.Level);
            }   
        }
        else
        {
            PlayNextPopHud();
        }
    }

    private bool checkCanOpenHudHuoDong()
    {
        // All of the earlier terms must pass before HuoDong.Count is read.
        if (JustGetServerControl && JustCanPopHuoDong && SystemUtil.IsUnlockSystem(SystemType.GongGaoSystem) 
            && ProxyUser.Instance.RecServerControl.HuoDong.Count > 0)
        {
            return true;
        }
        return false;
    }

    private void hudHuoDongAction()
    {
        if (checkCanOpenHudHuoDong())
        {
            HudHuoDongPop hud = HudManager.Instance.OpenHud(HudType.HudHuoDongPop) as HudHuoDongPop;
            if (hud != null)
            {
                hud.SetData(ProxyUser.Instance.RecServerControl.HuoDong);        
                // Both flags are cleared only after the popup actually opened, so a failed open
                // leaves them set for a later pass.
                hud.Invoke_CloseCallback = PlayNextPopHud;
                GameRunningData.Instance.JustGetServerControl = false;
                JustCanPopHuoDong = false;
            }
        }
        else
        {
            PlayNextPopHud();
        }
    }

    private bool checkCanPopGiftBag()
    {
        return JustCanPopGiftBag;
    }

    private void hudVIPGiftBagAction()
    {
        if (checkCanPopGiftBag())
        {
            GiftBagData giftBag = null;
            // A null gift bag for the current VIP level counts as a skip and advances the chain
            // directly.
            giftBag = ProxyVip.Instance.GetGiftBagData(ProxyVip.Instance.ShouldShowVipLv);
            PGDebug.LogError("11111111111111___" + ProxyVip.Instance.ShouldShowVipLv.ToString());
            if (giftBag != null)
            {
                Common.PopNormalGift(giftBag, PlayNextPopHud);
                GameRunningData.Instance.JustCanPopGiftBag = false;
            }
            else
            {
                PlayNextPopHud();
            }
        }
        else
        {
            PlayNextPopHud();
        }
    }

    private bool checkCanPopDailyAward()
    {
        // The weekly login flag must be below Common.WeekRewardDayth, for example flag 3 against 7
        // passes. A running fight mode blocks the popup.
        if (JustCanPopDailyAward && FightManager.Instance.CurFightMode == null
            && !ProxyUser.Instance.RecLogin.UserInfo.WeekLoginHasReward
            && ProxyUser.Instance.RecLogin.UserInfo.WeekLoginRewardFlag < Common.WeekRewardDayth
            && SystemUtil.IsUnlockSystem(SystemType.DailyAwardSystem)
            && ConfigManager.Instance.CanPopDailyAward
            ) 
        {
            return true;
        }
        return false;
    }

    private void hudDailyAwardAction()
    {
        if (checkCanPopDailyAward())
        {
            HudDailyAward hud = HudManager.Instance.OpenHud(HudType.HudDailyAward) as HudDailyAward;
            if (hud != null)
            {
                hud.Invoke_CloseCallback = PlayNextPopHud;
                // Cleared only after the popup opened, so later passes skip this step while the
                // flag stays false.
                GameRunningData.Instance.JustCanPopDailyAward = false;
            }
        }
        else
        {
            PlayNextPopHud();
        }
    }

    private bool checkCanPopNoLoopDailyAward()
    {
        // Same rules as the looping daily award, but reading the NoLoop counterparts of each flag,
        // system and config switch.
        if (JustCanPopDailyNoLoopAward && FightManager.Instance.CurFightMode == null
            && !ProxyUser.Instance.RecLogin.UserInfo.WeekNoLoopLoginHasReward
            && ProxyUser.Instance.RecLogin.UserInfo.WeekNoLoopLoginRewardFlag < Common.WeekRewardDayth
            && SystemUtil.IsUnlockSystem(SystemType.DailyNoLoopAwardSystem)
            && ConfigManager.Instance.CanPopDailyNoLoopAward
           )
        {
            return true;
        }
        return false;
    }

    private void hudNoLoopDailyAwardAction()
    {
        if (checkCanPopNoLoopDailyAward())
        {
            HudNoLoopDailyAward hud = HudManager.Instance.OpenHud(HudType.HudDailyNoLoopAward) as HudNoLoopDailyAward;
            if (hud != null)
            {
                hud.Invoke_CloseCallback = PlayNextPopHud;
                GameRunningData.Instance.JustCanPopDailyNoLoopAward = false;
            }
        }
        else
        {
            PlayNextPopHud();
        }
    }
}
