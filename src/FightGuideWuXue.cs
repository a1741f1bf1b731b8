/*
 * Runs the WuGong skill lesson. Entry shows the WuGong skill button root and fires guide 1007, and
 * the first guide-button click stores 1 under the WuGongGuide preference key and ends the guide.
 */
using UnityEngine;
using Broadcast;

public class FightGuideWuXue : FightGuideStateBase
{
    public FightGuideWuXue()
    {
    }
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        _hudBattleTest.WuGongSkillBtnRoot.SetActive(true);
        GuideManager.Instance.TriggerGuide(1007);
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
        // The click's button id is ignored, so any guide button completes this step.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.WuGongGuide.ToString(),1);
        FightGuide.Instance.ChangeState(FightGuideStateType.FightGuideOver);
    }
    private void OnLevelWaveAllDie(int id)
    {

    }
}
