/// <summary>
/// Web reply with no members beyond RecWebBase, whose Result is checked.
/// </summary>
public class RecAttackDefenceHealth : RecWebBase
{
}
