/*
 * Lets the base click through only when the assigned middle panel holds a record whose step isn't
 * 0; at step 0 it shows a learn-first tip instead.
 */
using UnityEngine;

public class WuXueUpgradeMainButton : MainButton
{
    private WuXueMiddlePanel _manager;

    public void SetManager(WuXueMiddlePanel manager)
    {
        _manager = manager;
    }

    public override void OnClick()
    {
        if (_manager == null)
        {
            return;
        }
        if (_manager.WuGongData == null)
        {
            return;
        }
        if (_manager.WuGongData.Step == 0)
        {
            HudTips.Instance.PlayTip("请先学习");
            return;
        }
        base.OnClick();
    }

}
