/// <summary>
/// Eight check kinds valued 0 through 7, with None first.
/// </summary>
public enum CheckType
{
    None = 0,
    HoldJoystick = 1,
    JoystickAndSkillBtn = 2,
    SkillHit = 3,
    SkillBeHit = 4,
    HitOnBorder = 5,
    SkillKeyCount = 6,
    SkillKeyRelease = 7
}
