/*
 * Activity HUD that reports HuoDongStyle.Normal and otherwise uses the base behavior.
 */
using Broadcast;
using UnityEngine;

public class HudHuoDong : HudHuoDongBase
{

    public override HuoDongStyle Style
    {
        get { return HuoDongStyle.Normal; }
    }

}
