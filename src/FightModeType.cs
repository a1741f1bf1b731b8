/// <summary>
/// None is 0; SingleTest is 3.
/// </summary>
public enum FightModeType
{
    None = 0,
    ThreeVSThree = 1,
    KOF = 2,
    SingleTest = 3,
    CharacterTest = 4,
    TeamPVP = 5,
}
