/*
 * Keeps the character within Distance of the Role until Time passes. Each Update walks toward the
 * Role while farther away, and on the first frame back in range it stops once. _moving records
 * that a move was issued, so StopMove is sent only after walking. The state ends early if the
 * character or Role is missing, or if the character is the Role.
 */
using UnityEngine;

/// <summary>
/// 跟随主角：离主角超过距离就朝主角走，否则站住；跟随时间到结束。
/// </summary>
public class AIBehaviorFollowerRole : StateBase
{
    private bool _moving;

    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        // Cleared on each trigger, so a flag left from an earlier run cannot cause a stray stop.
        _moving = false;
        return true;
    }

    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        AIBehaviorParamFollowerRole param = _stateParam as AIBehaviorParamFollowerRole;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        CharacterBase role = CharacterManager.Instance.Role;
        if (character == null || role == null || role == character || _timing >= param.Time)
        {
            End();
            return;
        }
        Vector2 rolePos = role.GetPlanePosition2D();
        if (Vector2.Distance(character.GetPlanePosition2D(), rolePos) > param.Distance)
        {
            AIBehaviorUtil.MoveToward(character, rolePos);
            _moving = true;
        }
        else if (_moving)
        {
            AIBehaviorUtil.StopMove(character);
            _moving = false;
        }
    }

    public override void End(bool forceNotJudge = false, bool isEventTrigger = false)
    {
        AIBehaviorUtil.StopMove(AIBehaviorUtil.GetCharacter(this));
        base.End(forceNotJudge, isEventTrigger);
    }
}
