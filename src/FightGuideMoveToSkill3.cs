/*
 * Leads the player to the skill-three encounter. Entry hides the pause button, shows the ground
 * marker and joystick finger with this state's first tip, enables the first two skill buttons and
 * turns off the role's AttackIgnoreCharPause, which FightGuideSkill1 turned on. A spawn event for
 * FightGuide.THIRD_SPAWNER_ID hides the guides, switches to FightGuideSkill3 and enables the same
 * two buttons again.
 */
using Broadcast;
using PG;
using UnityEngine;

public class FightGuideMoveToSkill3 : FightGuideStateBase
{
    public FightGuideMoveToSkill3()
    {
    }

    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        _hudBattleTest.PauseButtonRoot.SetActive(false);
        GuideManager.Instance.SetDiBiaoActive(true, new UnityEngine.Vector3(23f, -0.84f, -50f));
        HudTips.Instance.PlayGuideTip(_fightGuide.FightGuideTips[_stateType][0]);
        GuideManager.Instance.JoystickFinger.SetActive(true);
        // Skill buttons 0 and 1 are indexed directly, so BattleSkillBtns must hold at least two
        // entries.
        _hudBattleTest.BattleSkillBtns[0].SetEnable(true);
        _hudBattleTest.BattleSkillBtns[1].SetEnable(true);
        // The role may not exist yet; the flag is then left as it is.
        if (CharacterManager.Instance.Role != null)
        {
            CharacterManager.Instance.Role.AttackIgnoreCharPause = false;
        }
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
        if (id == FightGuide.THIRD_SPAWNER_ID)
        {
            PGDebug.LogError("出怪，进行技能3引导状态切换");
            GuideManager.Instance.JoystickFinger.SetActive(false);
            GuideManager.Instance.SetDiBiaoActive(false, UnityEngine.Vector3.zero);
            _fightGuide.ChangeState(FightGuideStateType.FightGuideSkill3);
            _hudBattleTest.BattleSkillBtns[0].SetEnable(true);
            _hudBattleTest.BattleSkillBtns[1].SetEnable(true);
        }
    }
}
