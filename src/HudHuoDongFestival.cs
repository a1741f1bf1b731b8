/*
 * Festival-style activity HUD that also bans HuoDongShowPic when Common.GetHuoDongs(false, -1,
 * Style) returns none, and opens the first tab in sorted order instead, doing nothing when no tab
 * is open.
 */
using System;
using Broadcast;
using UnityEngine;

public class HudHuoDongFestival : HudHuoDongBase
{ 
    public override HuoDongStyle Style
    {
        get { return HuoDongStyle.Festival; }
    }

    public override void HandleBanHuoDongTyps()
    {
        base.HandleBanHuoDongTyps();

        if (Common.GetHuoDongs(false, -1, (int)this.Style).Count <= 0)
        {
            BanHuoDongTypes.Add(HuoDongType.HuoDongShowPic);
        }
    }

    public override void OpenDefaultPanel()
    {
        if (_huoDongOpenTabs != null && _huoDongOpenTabs.Count > 0)
        {
            OpenPanel(_huoDongOpenTabs[0].HuoDongType);
        }
    }



}
