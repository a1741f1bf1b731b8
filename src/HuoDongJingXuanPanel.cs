/*
 * Panel that sets its type to HuoDongShowPic and hands a HuoDongShowPanel the list from
 * Common.GetHuoDongs for the manager's Style, passing on Return and OpenPanel.
 */
using UnityEngine;

public class HuoDongJingXuanPanel : HuoDongSecondPanel
{
    public HuoDongShowPanel HuoDongShowPanel;

    public override void Init(HudHuoDongBase manager)
    {
        base.Init(manager);
        // The type is assigned after base.Init, so the value from Init replaces anything set
        // earlier through the HuoDongType property.
        _huoDongType = HuoDongType.HuoDongShowPic;
        HuoDongShowPanel.Init(this, Common.GetHuoDongs(false, -1, (int)manager.Style));
    }

    public override void Return()
    {
        base.Return();
        HuoDongShowPanel.Return();
    }

    public override void OpenPanel()
    {
        base.OpenPanel();
        HuoDongShowPanel.OnOpenPanel();
    }
}
