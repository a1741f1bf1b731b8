/*
 * Teaches the normal attack at the start of the fight guide. Entry puts the fight in CharPause,
 * enables the HUD except movement, hides the top-right panel, shows the bottom-right one, fires
 * guide 1001 and unlocks the normal-skill button. A guide-button click replays the first tip; once
 * the wave from FightGuide.FIRST_SPAWNER_ID has all died, the second tip plays and the guide moves
 * to FightGuideMoveToSkill1.
 */
using UnityEngine;
using Broadcast;

public class FightGuideNormalSkill : FightGuideStateBase
{
    public FightGuideNormalSkill()
    {
    }

    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);

        FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.CharPause);
        _hudBattleTest.SetEnableWithoutMove(true);
        _hudBattleTest.RightTopPanelRoot.SetActive(false);
        _hudBattleTest.RightBottomPanelRoot.SetActive(true);
        GuideManager.Instance.TriggerGuide(1001);
        _hudBattleTest.SetEnableWithoutMove(true);
        _hudBattleTest.BattleNormalSkill.SetBtnUnlock(true);
    }

    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_FIGHT.LEVEL_WAVE_ALL_DIE.ToString(),OnLevelWaveAllDie);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_FIGHT.LEVEL_WAVE_ALL_DIE.ToString(),OnLevelWaveAllDie);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn);
    }

    private void OnLevelWaveAllDie(int id)
    {
        if (id == FightGuide.FIRST_SPAWNER_ID)
        {
            HudTips.Instance.PlayGuideTip(_fightGuide.FightGuideTips[_stateType][1]);
            _fightGuide.ChangeState(FightGuideStateType.FightGuideMoveToSkill1);
        }
    }

    /// <summary>
    /// The clicked button's id is not checked, so any guide-button click replays the tip while this
    /// state listens.
    /// </summary>
    private void OnClickGuideBtn(int guideBtnId)
    {
        HudTips.Instance.PlayGuideTip(_fightGuide.FightGuideTips[_stateType][0]);
    }
}
