/*
 * Runs the skill-two lesson. Entry resumes normal running, fires guide 1003, unlocks skill button
 * 1 and starts an empty list of dead wave ids. Clicks only close the tips HUD. Once
 * FightGuide.SECOND_SPAWNER_ID has reported its wave all dead, the state plays a tip and advances
 * to FightGuideMoveToSkill3.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class FightGuideSkill2 : FightGuideStateBase
{
    private List<int> _dieIds;
    public FightGuideSkill2()
    {
    }

    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        _dieIds = new List<int>();

        FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.Running);
        GuideManager.Instance.TriggerGuide(1003);
        _hudBattleTest.BattleSkillBtns[1].SetBtnUnlock(true);
    }


    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn);
        BroadcastMsg.Instance.AddListener<int>(MSG_FIGHT.LEVEL_WAVE_ALL_DIE.ToString(), OnLevelWaveAllDie);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_FIGHT.LEVEL_WAVE_ALL_DIE.ToString(), OnLevelWaveAllDie);
    }

    private void OnClickGuideBtn(int guideBtnId)
    {
        if (HudManager.Instance.GetHud(HudType.HudTips) != null)
        {
            HudTips.Instance.CloseHud();
        }
      
    }

    /// <summary>
    /// Ids are kept without duplicates and are not removed while the state lives, so once that
    /// spawner's id is stored, every later wave-death event passes the check again. The list is
    /// rebuilt on each entry, so re-entering starts empty.
    /// </summary>
    private void OnLevelWaveAllDie(int id)
    {
        if (!_dieIds.Contains(id))
        {
            _dieIds.Add(id);
        }

        if (_dieIds.Contains(FightGuide.SECOND_SPAWNER_ID))
        {
            HudTips.Instance.PlayTip(_fightGuide.FightGuideTips[_stateType][0],0.8f,130f);
            _fightGuide.ChangeState(FightGuideStateType.FightGuideMoveToSkill3);
        }
    }
}
