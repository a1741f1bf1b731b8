/// <summary>
/// Type of an AI self-defined variable (AISelfDefineVariable.AIVariableType).
/// </summary>
public enum AIVarTypes
{
    INT = 0,
    FLOAT = 1,
    STRING = 2,
    BOOL = 3,
}
