/*
 * Shows the outcome of a royal duel fight. On a win it shows and fills the victory panel. On a
 * loss it shows the fail panel with one of two labels, chosen by how many battles are left. Either
 * way it mutes character sound on the current fight mode and sets HasResultOver. While listeners
 * are registered, the victory panel's StarContrl handles the ROYALDUES_RESULT_SUCCESS broadcast.
 * Closing clears running data, loads the Level scene if another scene is loaded, and then unloads
 * resources.
 */
using UnityEngine;

public class HudRoyalDuelLevelResult : HudBase
{
    public RoyalLevelResultVictoryPanel _LevelResultVictoryPanel;
    public GameObject LevelResultFailPanel;
    public UILabel FailLbl;
    public UILabel EndLbl;
    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ROYALDUES_RESULT_SUCCESS.ToString(), _LevelResultVictoryPanel.StarContrl);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ROYALDUES_RESULT_SUCCESS.ToString(), _LevelResultVictoryPanel.StarContrl);
    }

    public void OpenPanel(bool win, RoyalDuelFightParam _resultData)
    {
        if (win)
        {
            _LevelResultVictoryPanel.gameObject.SetActive(true);
            LevelResultFailPanel.SetActive(false);
            // Init1 receives the fight data before OpenPanel, so the panel has its data when it
            // opens.
            _LevelResultVictoryPanel.Init1(_resultData);
            _LevelResultVictoryPanel.OpenPanel();
        }
        else
        {
            LevelResultFailPanel.SetActive(true);
            _LevelResultVictoryPanel.gameObject.SetActive(false);

            // Zero or a negative count both show EndLbl. Any positive count shows FailLbl.
            if ((int)Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.LeftBattleCount <= 0)
            {
                EndLbl.gameObject.SetActive(true);
                FailLbl.gameObject.SetActive(false);
            }
            else
            {
                FailLbl.gameObject.SetActive(true);
                EndLbl.gameObject.SetActive(false);
            }
          
        }
        if (FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.SetCharacterSoundActive(false);
            FightManager.Instance.CurFightMode.HasResultOver = true;//关战斗相关数值的刷新
        }
    } 

    public override void Invoke_Close()
    {
        // Close requests are ignored while _timing is 2 or less.
        if (_timing <= 2)
            return;

        _close();
    }
    void _close()
    {
        base.Invoke_Close();

        GameRunningData.Instance.TestClear(true);

        // The Level scene is only loaded when a different scene is current, so closing inside
        // Level does not reload it.
        if (GameRunningData.Instance.GetLoadedLevelName() != SceneName.Level.ToString())
        {
            HudLoading.Instance.ApplicationLoadLevel(SceneName.Level);
        }

        GameRunningData.Instance.TestUnloadResources();
    }
}
