/// <summary>
/// Two members with implicit values 0 (Buff) and 1 (Passive).
/// </summary>
public enum AffixType
{
    Buff,
    Passive
}
