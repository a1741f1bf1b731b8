/*
 * Payment-wait panel that adds only an error-level log of its type name to the base Init.
 */
using UnityEngine;
using Broadcast;

/// <summary>
/// HUD等待支付加载界面
/// </summary>
public class HudWaitPayLoadPanel : HudBase
{
    

    public override void Init()
    {
        Debug.LogError("===dev=============="+this.GetType().Name+" Init()" );
        base.Init();
    }
}
