/*
 * Retry step for the skill-three lesson. Entry pauses characters, fires guide 1004 and unlocks
 * skill button 2; clicks on the guide button do nothing here. Dead wave ids are collected without
 * duplicates, and once id 201 is among them the guide returns to FightGuideSkill3.
 */
using Broadcast;
using UnityEngine;
using System.Collections.Generic;
public class FightGuideSkill3Fail : FightGuideStateBase
{
    private List<int> _dieIds;
    public FightGuideSkill3Fail()
    {
    }
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        _dieIds = new List<int>();
        FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.CharPause);
        GuideManager.Instance.TriggerGuide(1004);
        _hudBattleTest.BattleSkillBtns[2].SetBtnUnlock(true);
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

    }

    private void OnLevelWaveAllDie(int id)
    {
        if (!_dieIds.Contains(id))
        {
            _dieIds.Add(id);
        }
        // For example, events for 200 and then 201 leave the state after the second; a repeated
        // 200 is not added twice.
        if (_dieIds.Contains(201))
        {
            _fightGuide.ChangeState(FightGuideStateType.FightGuideSkill3);
        }
    }
}
