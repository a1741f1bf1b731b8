/*
 * Shows a picture-style activity group. Init calls Common.GetHuoDongs with 0 and the manager's
 * style, passes the result to the shared HuoDongShowPanel and names the tab after the first entry.
 * Return and OpenPanel forward to that show panel after the base step.
 */
using System.Collections.Generic;

public class HuoDongSinglePic1Panel : HuoDongSecondPanel
{
    public HuoDongShowPanel HuoDongShowPanel;

    public override void Init(HudHuoDongBase manager)
    {
        base.Init(manager);
        _huoDongType = HuoDongType.SingleHuoDong1;

        List<HuoDong> huoDongs = Common.GetHuoDongs(true, 0, (int)manager.Style);
        HuoDongShowPanel.Init(this, huoDongs);
        if(huoDongs.Count > 0 )
        {
            // 设置标签名字
            Manager.SetTabTitle(_huoDongType, huoDongs[0].Title);
        }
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
