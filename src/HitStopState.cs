/// <summary>
/// Hit-stop phases valued 0 to 5 after None at -1.
/// </summary>
public enum HitStopState
{
	None = -1,
	Ready = 0,
	LerpNormal2Stop = 1,
	Stop = 2,
	LerpStop2Acc = 3,
	Accelerate = 4,
	LerpAcc2Normal = 5,
}
