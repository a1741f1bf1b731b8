/*
 * Wraps a VipBuyTipsPanel as a hud. Init, listener setup and SetData are forwarded to the panel,
 * and the panel scales in from zero.
 */
using DG.Tweening;

public class HudBuyTips : HudBase
{
    public VipBuyTipsPanel VipBuyTipsPanel;

    public override void Init()
    {
        base.Init();

        // The panel is given this hud's type so it can work with this hud.
        VipBuyTipsPanel.Init(HudType, true, true);
        VipBuyTipsPanel.transform.localScale = UnityEngine.Vector3.zero;
        VipBuyTipsPanel.transform.DOScale(UnityEngine.Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public override void AddListener()
    {
        base.AddListener();
        VipBuyTipsPanel.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        VipBuyTipsPanel.ReleaseListener();
    }

    public void SetData(VipRefreshType vipRefreshType, string param = "", Callback closeCallback = null, Callback buyItemCallbackSuccess = null, Callback buyRmbSuccessCallback = null)
    {
        VipBuyTipsPanel.SetData(vipRefreshType, param, closeCallback, buyItemCallbackSuccess, buyRmbSuccessCallback);
    }

    public override void Invoke_Close()
    {
        //两种 取消 和 关闭关闭 都要有callback的话要额外处理这个
        if (VipBuyTipsPanel.CloseCallback != null)
        {
            // The callback is cleared after it runs, so a later close does not fire it again.
            VipBuyTipsPanel.CloseCallback();
            VipBuyTipsPanel.CloseCallback = null;
        }   
        
        base.Invoke_Close();
    }

    public override void GoTo(string param)
    {
        base.GoTo(param);

        // The GoTo parameter must be the enum's integer value as text; int.Parse throws
        // FormatException on anything else.
        SetData((VipRefreshType)int.Parse(param), string.Empty);
    }

}
