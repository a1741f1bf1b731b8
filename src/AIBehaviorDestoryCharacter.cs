/// <summary>
/// 销毁角色：结束后把角色从场景中移除。
/// </summary>
public class AIBehaviorDestoryCharacter : StateBase
{
    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        if (isEventTrigger)
        {
            DestroyCharacter();
        }
        return true;
    }

    public override void Update()
    {
        if (Using)
        {
            DestroyCharacter();
        }
    }

    private void DestroyCharacter()
    {
        // The character is fetched first, and End runs before it is destroyed. An event trigger
        // destroys it inside Trigger; otherwise the first Update while in use does it.
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        // End receives the stored event flag, so both paths end the state the same way.
        End(false, _isEventTrigger);
        if (character != null)
        {
            CharacterManager.Instance.DestroyCharacter(character);
        }
    }
}
