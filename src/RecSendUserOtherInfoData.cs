/// <summary>
/// An empty subclass of RecWebBase used as its own reply type.
/// </summary>
public class RecSendUserOtherInfoData : RecWebBase
{
}
