/*
 * Handles the bottom-bar buttons of the 3v3 ready screen, each opening another HUD through
 * HudManager; Init must run first because the lineup and fight actions use the stored Hud3vs3Ready
 * manager.
 */
using UnityEngine;

public class BattleReadyBottomPanel : MonoBehaviour
{
    private Hud3vs3Ready _manager    ;

    public void Init(Hud3vs3Ready manager)
    {
        _manager = manager;
        UpdateUI();
    }

    public void UpdateUI()
    {
        //无刷新
    }

    public void OpenBattleReadyRightPanel()//打开变更阵容面板，信息封装在panel里
    {
        HudChangeMember hudChangeMember = (HudChangeMember) HudManager.Instance.OpenHud(HudType.HudChangeMember);
        // The sorted PVP card list is the lineup source, and Hud3vs3Ready is passed as the screen
        // to come back to.
        hudChangeMember.SetData(ProxyUser.Instance.SortPvpCardInfos(), HudType.Hud3vs3Ready);
        if (hudChangeMember != null)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.None;
        }
        _manager.CharTrans(false);
    }

    public void OpenRankPanel()
    {
        HudManager.Instance.OpenHud(HudType.HudPvpRank);
    }

    public void OpenZhanBaoPanel()
    {

    }

    public void OpenFriendsPlayPanel()
    {

    }

    public void OpenFightPanel()
    {
        ClientTest.Instance.StartPVP();
        // Set before the match HUD opens so that the game can later return to the HUD type this
        // manager reports.
        GameRunningData.Instance.BattleToMainHud = _manager.HudType;
        HudManager.Instance.OpenHud(HudType.HudMatch);
    }
}
