/// <summary>
/// None is 0; SingleTest is 3.
/// </summary>
public enum FightModeType
{
    None = 0,
    ThreeVSThree = 1,
    KOF = 2,
    SingleTest = 3,
    // the local practice room of StartMatchInfoPanel is the single-player mode (FightModeFactory, LevelManager.UpdateIsCaveRush read it as 3)
    CharacterTest = 3,
    TeamPVP = 5,
}
