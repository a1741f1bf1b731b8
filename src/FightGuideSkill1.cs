/*
 * Runs the skill-one lesson. Entry starts an empty list of dead wave ids, sets the role's
 * AttackIgnoreCharPause flag when a role exists, fires guide 1002 and unlocks skill button 0. The
 * only event it subscribes to is the guide-button click, which closes the tips HUD if it is open
 * and moves on to FightGuideSkill2.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class FightGuideSkill1 : FightGuideStateBase
{
    private List<int> _dieIds;

    public FightGuideSkill1()
    {
    }

    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        _dieIds = new List<int>();

        if (CharacterManager.Instance.Role != null)
        {
            CharacterManager.Instance.Role.AttackIgnoreCharPause = true;
        }

        GuideManager.Instance.TriggerGuide(1002);
        _hudBattleTest.BattleSkillBtns[0].SetBtnUnlock(true);
    }



    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(),OnClickGuideBtn);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn);
    }
  
    /// <summary>
    /// guideBtnId is not checked, so a click on any guide button advances the lesson.
    /// </summary>
    private void OnClickGuideBtn(int guideBtnId)
    {
        if (HudManager.Instance.GetHud(HudType.HudTips) != null)
        {
            HudTips.Instance.CloseHud();
        }

        _fightGuide.ChangeState(FightGuideStateType.FightGuideSkill2);
    }

    private void OnLevelWaveAllDie(int id)
    {
        if (!_dieIds.Contains(id))
        {
            _dieIds.Add(id);
        }

        if (_dieIds.Contains(104))
        {
            _fightGuide.ChangeState(FightGuideStateType.FightGuideMoveToSkill2);
        }
    }
}
