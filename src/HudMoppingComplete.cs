/*
 * Shows a short completion warning HUD: on open it shrinks the warning object from 1.7 to normal
 * scale over 0.16 seconds and plays a sound, then closes itself once the base timer reaches 1.
 */
using UnityEngine;
using DG.Tweening;

public class HudMoppingComplete : HudBase
{
    public GameObject WarnningObj;

    public override void Init1()
    {
        base.Init1();
        // Stops any scale tween still running on the warning object.
        WarnningObj.transform.DOKill();
    }

    public override void Init()
    {
        base.Init();
        WarnningObj.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
        WarnningObj.transform.DOScale(Vector3.one, 0.16f);

		AudioManager.PlaySound( AudioManager.MopCompletePath, 0.1f, 1);
    }

    public override void Update()
    {
        base.Update();
        if (_timing >= 1)
        {
            HudManager.Instance.CloseHud(HudType);
        }
    }

    public override void Invoke_Close()
    {
    }
}
