/// <summary>
/// Two members: None at 0 and a single cost kind at 1.
/// </summary>
public enum CostType
{
    None = 0,
    JiFenShai_Fresh_Opponent = 1
}
