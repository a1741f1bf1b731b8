/// <summary>
/// The challenge mode (ChallengeMode) a character checks.
/// </summary>
public static class ChallengeType
{
    public const ChallengeMode PVE = ChallengeMode.PVE;
}
