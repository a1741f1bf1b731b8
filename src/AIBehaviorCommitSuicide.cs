/// <summary>
/// 自杀：角色血量归零死亡，下一帧结束。
/// </summary>
public class AIBehaviorCommitSuicide : AIBehaviorInstant
{
    protected override void Act()
    {
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null)
        {
            // Force is passed straight through from AIBehaviorParamCommitSuicide. With no
            // character the action does nothing.
            character.CommitSuicide((_stateParam as AIBehaviorParamCommitSuicide).Force);
        }
    }
}
