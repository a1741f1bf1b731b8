/*
 * Warning panel that tweens its object from zero width to full size over 0.15 after a 0.1 delay,
 * then closes itself once the inherited _timing reaches 1.
 */
using UnityEngine;

using Broadcast;
using DG.Tweening;

public class HudWarnning : HudBase
{
    public GameObject WarnningObj;
    public override void Init()
    {
        base.Init();
        // The x scale starts at zero so the tween expands the object horizontally.
        WarnningObj.transform.localScale = new Vector3(0, 1, 1);
        WarnningObj.transform.DOScale(Vector3.one, 0.15f).SetDelay(0.1f);
    }
 
   
    public override void Update()
    {
        base.Update();
        if (_timing >= 1f)
        {
            HudManager.Instance.CloseHud(this.HudType, false);
        }
    }
}
