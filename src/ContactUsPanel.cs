/*
 * Shows the contact view. The QQ sub-panel appears when the server switch value is non-zero, and
 * traditional builds overwrite the service title and mail labels with fixed text.
 */
using UnityEngine;

public class ContactUsPanel : SystemSecondPanelBase
{
    public GameObject QQPanel;
    public UILabel m_ServiceTitleLbl;
    public UILabel m_ServiceMailLbl;

    public override void OpenPanel()
    {
        base.OpenPanel();
        QQPanel.SetActive(ProxyUser.Instance.RecServerControl.SwitchControl.QQBtn != 0);

        // Each label is checked for null, so a prefab without these labels still opens.
        if (ConfigManager.Instance.IsTraditional)
        {
            if (m_ServiceTitleLbl != null)
            {
                m_ServiceTitleLbl.text = "客服邮箱";
            }

            if (m_ServiceMailLbl != null)
            {
                m_ServiceMailLbl.text = "service@support.example";
            }
        }
    }
}
