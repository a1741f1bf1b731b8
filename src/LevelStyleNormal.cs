/*
 * Normal level style. At ready-over it either ends the level as a loss or offers a bought revive,
 * and on a first clear it reports completion through CallJavaManager.
 */
using UnityEngine;

public class LevelStyleNormal : LevelStyleBase
{
    public LevelStyleNormal()
    {
    }
    
    public override void OnLevelReadyOver()
    {
        base.OnLevelReadyOver();
        
        // buyCount reads entry 5 of the user's reset counts and stays 0 when that key is absent.
        // Only a positive count leads to the revive offer.
        int buyCount = 0;
        if(ProxyUser.Instance.RecLogin.UserInfo.ResetCount.ContainsKey(5))
        {
            buyCount = (int)ProxyUser.Instance.RecLogin.UserInfo.ResetCount[5];
        }

        if(buyCount > 0)
        {
            // World boss levels in SingleTest mode end as a loss without any offer.
            if(FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest)
            {
                var worldBossFightMode = FightManager.Instance.CurFightMode as FightModeSingleTest;
                if(worldBossFightMode != null && worldBossFightMode.LevelManager.LevelData.LevelSystemType == LevelSystemType.WorldBoss)
                {
                    _levelMode.GameOver(false);
                    return;
                }
            }

            HudBuyTips hud = HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips;
            // Declining the dialog ends the level as a loss. A normal purchase revives through the
            // current fight mode, and the other purchase path reopens this same dialog.
            hud.SetData(VipRefreshType.RealiveRefresh, string.Empty, () =>
            {
                _levelMode.GameOver(false);
            }, BuyRealiveCallbackSuccess, BuyRmbByRealiveCallbackSuccess);
            // The dialog starts unclickable for 1.5 seconds.
            hud.UpdateCantClickDuration(1.5f);
        }
        else
        {
            _levelMode.GameOver(false);
        }
    }

    private void BuyRealiveCallbackSuccess()
    {
        if(FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.Realive();
        }
    }

    private void BuyRmbByRealiveCallbackSuccess()
    {
        HudBuyTips hud = HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips;
        hud.SetData(VipRefreshType.RealiveRefresh, string.Empty, () =>
        {
            _levelMode.GameOver(false);
        }, BuyRealiveCallbackSuccess, BuyRmbByRealiveCallbackSuccess);
    }

    protected override void _LevelCompleteEvent(int levelID, string levelSystemType)
    {
        CallJavaManager.Instance.Level_FirstComp(levelID.ToString(), levelSystemType);
        // Only level id 2 also sends Guide_Finish, passing the id as text.
        if (levelID == 2)//二丫通关才算新手引导结束
            CallJavaManager.Instance.Guide_Finish(levelID.ToString());
    }
}
