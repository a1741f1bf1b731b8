/// <summary>
/// 增加计数器类
/// </summary>
public class BuffCounterAdd : BuffCounterBase
{
    public override void Init(BuffBase buff, BuffCounterType type)
    {
        base.Init(buff, type);
    }
    //data: count,addCount  5,1
    public override void Parse(string param)
    {
        base.Parse(param);
    }
    public override void UpdateCounter(BuffCounterType type)
    {
        base.UpdateCounter(type);
        if (type == this._type)
        {
            // Only events of the counter's own type are counted, and each one refreshes the buff's
            // count display, unlike the attack counters.
            _count++;
            _buff.UpdateBuffCountShow();
        }
    }
}
