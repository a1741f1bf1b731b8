/// <summary>
/// Two distinct values spread across three names.
/// </summary>
public enum GongGaoType
{
    MainMenu = 0,
    Level = 1,
    Login = 0,      // 登录公告（同MainMenu）
}
