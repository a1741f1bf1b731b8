/// <summary>
/// Declares no members of its own, only what it inherits from RecWebBase.
/// </summary>
public class RecSendSystemData : RecWebBase
{
}
