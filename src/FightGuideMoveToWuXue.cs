/*
 * Decides whether the WuGong skill lesson runs. Entry hides the WuGong skill button root. A user
 * with no equipped WuGong ends the guide at once; otherwise the state waits for the spawn event
 * with id 61401 and then switches to FightGuideWuXue.
 */
using Broadcast;
using UnityEngine;
public class FightGuideMoveToWuXue : FightGuideStateBase
{
    public FightGuideMoveToWuXue()
    {
    }
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        _hudBattleTest.WuGongSkillBtnRoot.SetActive(false);
        // A null list and an empty list are treated alike: both skip straight to FightGuideOver.
        if (ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong == null || ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Count == 0)
        {
            fightGuide.ChangeState(FightGuideStateType.FightGuideOver);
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
        if (id == 61401)
        {
            _fightGuide.ChangeState(FightGuideStateType.FightGuideWuXue);
        }
    }
}
