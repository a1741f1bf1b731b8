/*
 * Steers the player from the first fight toward the skill-one lesson. On entry it shows the ground
 * marker at a fixed world point, plays this state's first tip and shows the joystick finger. When
 * a spawn event arrives for FightGuide.SECOND_SPAWNER_ID, it hides both and switches the guide to
 * FightGuideSkill1.
 */
using Broadcast;
using UnityEngine;
public class FightGuideMoveToSkill1 : FightGuideStateBase
{
    public FightGuideMoveToSkill1()
    {
    }
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        GuideManager.Instance.SetDiBiaoActive(true, new UnityEngine.Vector3(9.59f, -0.84f, -50f));
        HudTips.Instance.PlayGuideTip(_fightGuide.FightGuideTips[_stateType][0]);
        GuideManager.Instance.JoystickFinger.SetActive(true);
    }
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(),OnStartSpwawnLevelCharacter);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(), OnStartSpwawnLevelCharacter);
    }
    private void OnStartSpwawnLevelCharacter(int id)
    {
        // Spawn events for any other id are ignored, so the marker and finger stay up until that
        // spawner starts.
        if (id == FightGuide.SECOND_SPAWNER_ID)
        {
            GuideManager.Instance.JoystickFinger.SetActive(false);
            GuideManager.Instance.SetDiBiaoActive(false, Vector3.zero);
            _fightGuide.ChangeState(FightGuideStateType.FightGuideSkill1);
        }
    }
}
