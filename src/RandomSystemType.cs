/// <summary>
/// Random-system sources numbered from 1: Level 1, EliteLevel 2; 0 is unnamed.
/// </summary>
public enum RandomSystemType
{
    Level = 1,
    EliteLevel = 2,
}
