/*
 * Counter for BuffCount that adds one to its count for each reported event of its own type,
 * without refreshing the count display.
 */
using UnityEngine;

/// <summary>
/// 被攻击计数器类
/// </summary>
public class BuffCounterBeAttack : BuffCounterBase
{
    //data: count,addCount   1,1
    public override void Parse(string param)
    {
        base.Parse(param);
    }
    public override void UpdateCounter(BuffCounterType type)
    {
        base.UpdateCounter(type);
        if (type == _type)
        {
            _count++;
            //数据自动更新
        }
    }
}
