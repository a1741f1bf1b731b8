/*
 * Button handlers for the account-switch panel covering Facebook, YouKe and VIP login. Facebook
 * first checks TencentListener.IsLogin. If it is set, the panel closes and a welcome tip appears;
 * otherwise the wait panel opens and FB_Login starts. YouKe and VIP clear IsLogin before calling
 * their login routines. Only YouKe also opens the wait panel.
 */
using UnityEngine;
using PG;

public class HudSwitchAccount : HudBase {

    // Click Facebook.
    public void Invoke_FacebookLogin()
    {
        PGDebug.LogError("Invoke_FacebookLogin");
        if(ConfigManager.Instance.TencentListener.IsLogin)
        {
            // 关闭切换账号按钮.
            HudManager.Instance.CloseHud(HudType.HudSwitchAccount);
            // 给出提示欢迎你.
            string name = string.Empty;
            // The welcome name comes from RecRegName when it exists and has a name. Otherwise it
            // is the decoded saved user name, which may be empty.
            if (ProxyUser.Instance.RecRegName != null && !string.IsNullOrEmpty(ProxyUser.Instance.RecRegName.Name))
            {
                name = ProxyUser.Instance.RecRegName.Name;
            }
            else
            {
                name = MemoryTools.jiema(PlayerPrefsUtil.GetString(PlayerPrefsEnum.UserName.ToString(), string.Empty));
            }
            HudTips.Instance.PlayTip("欢迎您，" + name);
        }
        else
        {
            HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true);
            ProxyTraditionalLogin.Instance.FB_Login();
        }
    }

    // Click YouKe.
    public void Invoke_YouKeLogin()
    {
        PGDebug.LogError("Invoke_YouKeLogin");
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true);
        // IsLogin is cleared before YouKe_Login runs.
        ConfigManager.Instance.TencentListener.IsLogin = false;
        ProxyTraditionalLogin.Instance.YouKe_Login();
    }

    // Click VIP.
    public void Invoke_VipLogin()
    {
        PGDebug.LogError("Invoke_VipLogin");

        ConfigManager.Instance.TencentListener.IsLogin = false;

		ProxyTraditionalLogin.Instance.VIP_Login();
	}
}
