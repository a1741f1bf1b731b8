/// <summary>
/// AIMethodMgr 反射调用的方法集合的基类；Init 接收初始化参数并返回自身。
/// </summary>
public class AIMethodBase : RelectionInit
{
    public virtual object Init(object[] parameters)
    {
        return this;
    }
}
