/// <summary>
/// 自杀：角色血量归零死亡，下一帧结束。
/// </summary>
public class AIBehaviorCommitSuicide : StateBase
{
    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null)
        {
            character.CommitSuicide((_stateParam as AIBehaviorParamCommitSuicide).Force);
        }
        if (isEventTrigger)
        {
            End(false, true);
        }
        return true;
    }

    public override void Update()
    {
        if (Using)
        {
            End();
        }
    }
}
