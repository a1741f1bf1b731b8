/// <summary>
/// Two cooldown modes: EasyCoolDown 0 and ReserveEnergy 1.
/// </summary>
public enum SkillCDType
{
    EasyCoolDown = 0,           //简易CoolDown
    ReserveEnergy = 1,        //蓄能CoolDown
}
