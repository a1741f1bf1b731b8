/*
 * A HUD that waits until the base timer value reaches 1, then closes itself and opens the battle
 * result HUD if the current fight mode is KOF. The _open flag is cleared on Init, so this switch
 * happens at most once per opening.
 */
using PG;
using UnityEngine;

public class HudKofTimeOut : HudBase
{

    bool _open = false;
  
    public override void Init()
    {
        base.Init();
        _open = false;

    }

    public override void Update()
    {
        base.Update();

        if (_timing >= 1f)
        {
            if (!_open)
            {
                // With no current fight mode, _open stays false, so the check runs again on later
                // frames until a mode exists.
                if (FightManager.Instance.CurFightMode == null)
                    return;
                if (FightManager.Instance.CurFightMode.FightModeType==FightModeType.KOF)
                {
                    HudManager.Instance.CloseHud(HudType.HudKofTimeOut);
                    HudManager.Instance.OpenHud(HudType.HudBattleResult);
                     PGDebug.LogError("打开本轮结算");
                }
                // Set for non-KOF modes too, so the mode check is not repeated on later frames.
                _open = true;
            }
        }
    }

   
}
