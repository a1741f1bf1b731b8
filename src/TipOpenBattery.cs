/*
 * Overrides ITip's timing: ExcuteSpendTime returns 0.1 only when IsTipsModerateremind is set and
 * IsCloseState is not, and 0 otherwise.
 */
using UnityEngine;

/// <summary>
/// 
/// 白卡 – 开启技能效果；
/// 红心卡 – 发出是否开卡提示
/// 
/// 提示类中主要的任务是，去知道什么时候拉起提示效果和接收点击，点击后的事情交给GameOption具体执行 5/19/2013 5:05:40 PM
/// </summary>
public class TipOpenBattery : ITip
{
    public override float ExcuteSpendTime()
    {
        if (IsCloseState)
            return 0;
        if (IsTipsModerateremind)
            return 0.1f;
        return 0;
    }

    public override void Excute() {    
    
    }



}
