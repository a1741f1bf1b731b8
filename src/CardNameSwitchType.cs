/// <summary>
/// SwitchControl.CardName: None shows the names without the IP (NameNoIp).
/// </summary>
public enum CardNameSwitchType
{
    None = 0,
}
