/// <summary>
/// Holds a last-login time string and a counter starting at 1.
/// </summary>
public class WorldBossInfo
{
    public string m_LastLoginTime = null;//最后一次登录时间 
    public EncryptInt m_Num = 1;//当前积分赛挑战次数

    public WorldBossInfo()
    {

    }
}
