/// <summary>
/// 设定朝向：按参数转身，下一帧结束。
/// </summary>
public class AIBehaviorSetFace : StateBase
{
    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null)
        {
            switch ((_stateParam as AIBehaviorSetFaceParam).FaceType)
            {
                case 0:
                    AIBehaviorUtil.FaceTo(character, AIBehaviorUtil.GetTarget(this));
                    break;
                case 1:
                    character.SetCharacterFlipped(true);
                    break;
                case 2:
                    character.SetCharacterFlipped(false);
                    break;
                case 3:
                    character.SetCharacterFlipped(character.BornFlipped);
                    break;
            }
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
