/// <summary>
/// Names some files reach through "Protocol.": Protocol.HudDialogType (the dialog kinds).
/// </summary>
public static class Protocol
{
    public static class HudDialogType
    {
        public const global::HudDialogType OkCancle = global::HudDialogType.OkCancle;
    }
}
