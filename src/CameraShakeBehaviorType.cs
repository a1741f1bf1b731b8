/// <summary>
/// Two shake modes valued 1 and 2, with no zero member.
/// </summary>
public enum CameraShakeBehaviorType
{
	LerpShake = 1,
	JumpFrameShake = 2,
}
