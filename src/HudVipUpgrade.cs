/*
 * Pop-up shown after a VIP level-up or a privilege gift purchase. SetData shows one of the two
 * titles and the player's current VIP level text.
 */
using UnityEngine;

/// <summary>
/// Vip升级（或购买特权礼包后）的提示界面
/// </summary>
public class HudVipUpgrade : HudBase
{
    public GameObject m_UpgradeTitle;       // Vip升级
    public GameObject m_TeQuanLiBaoTitle;   // 特权礼包
    public UILabel m_VipLvLbl;

    /// <param name="teQuanLiBao">是否为特权礼包界面</param>
    public void SetData(bool teQuanLiBao)
    {
        m_UpgradeTitle.SetActive(!teQuanLiBao);
        m_TeQuanLiBaoTitle.SetActive(teQuanLiBao);
        m_VipLvLbl.text = ProxyVip.Instance.GetVipLvDescribe2(ProxyUser.Instance.RecLogin.UserInfo.VipLv, string.Empty);
    }
}
