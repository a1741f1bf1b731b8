/// <summary>
/// Web reply type whose only data comes from RecWebBase.
/// </summary>
public class RecChangePwd : RecWebBase
{
}
