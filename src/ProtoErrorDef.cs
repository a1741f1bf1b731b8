/// <summary>
/// Result codes of the royal duel replies; 0 is success.
/// </summary>
public enum ProtoErrorDef
{
    Success = 0,
}
