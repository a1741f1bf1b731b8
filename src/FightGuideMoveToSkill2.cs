/*
 * Follows the same pattern as the skill-one move step, aimed at the skill-two lesson. It places
 * the ground marker further along at x 18, plays this state's first tip and shows the joystick
 * finger, then waits for the spawn event.
 */
using Broadcast;
using UnityEngine;
public class FightGuideMoveToSkill2 : FightGuideStateBase
{
    public FightGuideMoveToSkill2()
    {
    }
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        GuideManager.Instance.SetDiBiaoActive(true, new UnityEngine.Vector3(18f, -0.84f, -50f));
        HudTips.Instance.PlayGuideTip(_fightGuide.FightGuideTips[_stateType][0]);
        GuideManager.Instance.JoystickFinger.SetActive(true);
    }
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(), OnStartSpwawnLevelCharacter);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(), OnStartSpwawnLevelCharacter);
    }
    private void OnStartSpwawnLevelCharacter(int id)
    {
        // The spawner id is a literal here; only id 109 hides the finger and marker and hands over
        // to FightGuideSkill2.
        if (id == 109)
        { 
            GuideManager.Instance.JoystickFinger.SetActive(false);
            GuideManager.Instance.SetDiBiaoActive(false, Vector3.zero);
            _fightGuide.ChangeState(FightGuideStateType.FightGuideSkill2);
        }
    }
}
