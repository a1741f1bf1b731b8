/// <summary>
/// Three dialog button sets valued 0 to 2.
/// </summary>
public enum HudDialogType
{
    OkCancle = 0,
    Ok = 1,
    Cancle = 2
}
