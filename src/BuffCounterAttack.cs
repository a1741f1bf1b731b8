/// <summary>
/// 攻击计数器类
/// </summary>
public class BuffCounterAttack : BuffCounterBase
{
    //data: count,addCount   1,1
    public override void Parse(string param)
    {
        base.Parse(param);
    }
    public override void UpdateCounter(BuffCounterType type)
    {
        base.UpdateCounter(type);
        if (type == this._type)
        {
            // Only events of the counter's own type add one; the display is not refreshed here.
            _count++;
            //数据自动更新
        }
    }
}
