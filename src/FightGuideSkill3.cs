/*
 * Runs the skill-three lesson and ends the guided part of the fight. Entry turns on
 * GameRunningData.AttackNormalAllDis, fires guide 1005, unlocks skill button 2, allows energy
 * points to be added and presets the role's energy. A guide-button click ends the guide and shows
 * a closing tip.
 */
using Broadcast;
using UnityEngine;
using System.Collections.Generic;
public class FightGuideSkill3 : FightGuideStateBase
{
    public FightGuideSkill3()
    {
    }
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        GameRunningData.Instance.AttackNormalAllDis = true;
        GuideManager.Instance.TriggerGuide(1005);
        _hudBattleTest.BattleSkillBtns[2].SetBtnUnlock(true);
        FightGuide.Instance.m_CanAddEnergyPoint = true;
        // CharacterManager.Instance.Role is read without a null check here, so a role must exist.
        // The same value 4 is set for each skill with CDType 1, so one match or several give 4,
        // and none leaves the points unchanged.
        foreach (KeyValuePair<int, SkillBtnBehaviorBase> var in CharacterManager.Instance.Role.SkillCtrl.SkillBtnBehaviors)
        {
            if (var.Value.SkillData.CDType == 1)
            {
                CharacterManager.Instance.Role.StatisticsCtrl.SetEnergePoint(4);
            }
        }
    }
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn);
    }

    private void OnClickGuideBtn(int guideBtnId)
    {
        FightGuide.Instance.ChangeState(FightGuideStateType.FightGuideOver);
        HudTips.Instance.PlayTip("又有新的敌人出现了!快用你所学的技能打败他们吧!", 0.8f, 130f);
    }
}
