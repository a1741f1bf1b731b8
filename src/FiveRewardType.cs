/// <summary>
/// Four reward kinds valued 0 through 3, with None first.
/// </summary>
public enum FiveRewardType
{
	None = 0,
	Default = 1,
	Normal = 2,
	Diffcult = 3,
}
