/// <summary>
/// Two operation codes: Add is 0 and Mul is 1, in declaration order.
/// </summary>
public enum OperationType
{
    Add,
    Mul,
}
