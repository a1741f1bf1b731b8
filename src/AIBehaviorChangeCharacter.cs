/// <summary>
/// 切换角色：把操控权换给下一个还能战斗的队友，下一帧结束。
/// </summary>
public class AIBehaviorChangeCharacter : StateBase
{
    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        if (FightManager.Instance.CurFightMode != null && CharacterManager.Instance.Role != null)
        {
            FightManager.Instance.CurFightMode.ChangeControlMember();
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
