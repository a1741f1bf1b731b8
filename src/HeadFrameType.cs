/// <summary>
/// Eight kinds valued 1 to 9, with no member at 3.
/// </summary>
public enum HeadFrameType
{
    VipLevel = 1,
    LoginLeiJiCount = 2,
    GiveTiLi = 4,
    WorldChatCount = 5,
    HaveXiaKeCount = 6,
    XiaKe5StarCount = 7,
    HaveLianShenCount = 8,
	HaveSkinCount = 9
}
