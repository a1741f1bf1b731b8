/// <summary>
/// 复活：角色原地复活，下一帧结束。
/// </summary>
public class AIBehaviorRealive : AIBehaviorInstant
{
    protected override void Act()
    {
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null)
        {
            // A null character skips the revive, but the state still ends as an instant behaviour.
            character.Realive((_stateParam as AIBehaviorParamRealive).Invincible);
        }
    }
}
