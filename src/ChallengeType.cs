/// <summary>
/// ChallengeMode values under the name CharacterBase uses.
/// </summary>
public static class ChallengeType
{
    public const ChallengeMode PVE = ChallengeMode.PVE;
}
