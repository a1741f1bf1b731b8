/// <summary>
/// 切换角色：把操控权换给下一个还能战斗的队友，下一帧结束。
/// </summary>
public class AIBehaviorChangeCharacter : AIBehaviorInstant
{
    protected override void Act()
    {
        // Control switches only while a fight mode is running and a Role exists; otherwise the
        // action does nothing.
        if (FightManager.Instance.CurFightMode != null && CharacterManager.Instance.Role != null)
        {
            FightManager.Instance.CurFightMode.ChangeControlMember();
        }
    }
}
