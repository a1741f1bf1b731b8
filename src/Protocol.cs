/// <summary>
/// 协议: HudDialogType, the kinds of dialog a panel opens.
/// </summary>
public static class Protocol
{
    public static class HudDialogType
    {
        public const global::HudDialogType OkCancle = global::HudDialogType.OkCancle;
    }
}
