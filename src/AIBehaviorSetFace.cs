/// <summary>
/// 设定朝向：按参数转身，下一帧结束。
/// </summary>
public class AIBehaviorSetFace : AIBehaviorInstant
{
    protected override void Act()
    {
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null)
        {
            // FaceType 0 turns toward the current target, picking the nearest enemy if the stored
            // one is gone. 1 and 2 force flipped true or false, and 3 restores the spawn facing.
            // Any other value changes nothing.
            switch ((_stateParam as AIBehaviorSetFaceParam).FaceType)
            {
                case 0:
                    // FaceTo sets flipped when the target lies at smaller x and keeps the facing
                    // when x is equal.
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
    }
}
