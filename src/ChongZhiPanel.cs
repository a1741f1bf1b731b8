/*
 * Shows the recharge shop tab. Init activates the panel, sets up the shared NewShopPanel with the
 * ChongZhi shop type, and then shows the discount labels only while the server's charge discount
 * factor differs from 1.0.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using Broadcast;

public class ChongZhiPanel : MonoBehaviour
{
    public NewShopPanel NewShopPanel;
    public UILabel m_DiscountLbl;
    public UILabel m_DiscountLbl_NoMonthCard;
    public void Init()
    {
        gameObject.SetActive(true);
        NewShopPanel.Init(HudShopType.ChongZhi);
        _UpdateDiscountUI();
    }
    private void _UpdateDiscountUI()
    {
        // The factor is compared exactly against 1.0f, so any other value, including one above 1,
        // shows both labels.
        if(ProxyUser.Instance.RecServerControl.SwitchControl.ChargeDiscount == 1.0f)
        {
            m_DiscountLbl.gameObject.SetActive(false);
            m_DiscountLbl_NoMonthCard.gameObject.SetActive(false);
        }
        else
        {
            m_DiscountLbl.gameObject.SetActive(true);
            m_DiscountLbl_NoMonthCard.gameObject.SetActive(true);
            // The factor is shown times ten, so a factor of 0.8 puts 8 into the label.
            m_DiscountLbl.text = string.Format("全场{0}折!!!", ProxyUser.Instance.RecServerControl.SwitchControl.ChargeDiscount * 10);
            m_DiscountLbl_NoMonthCard.text = "[634037](月卡不参与折扣)[-]";
        }
    }
    public void UpdateUI()
    {
        NewShopPanel.UpdateUI();
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
