/*
 * Popup for a cave rush level: Init stores the level data and its layer item, and the click
 * handler needs an active reward-multiplier tab and enough reset times before it sends the HP
 * conversion and level selection requests, then hides the panel.
 */
using UnityEngine;

public class CaveRushItemPopPanel : MonoBehaviour
{
    private CaveRushLevelData m_Data;
    private CaveRushLayerItem LayerItem;
    public PanelEffect PanelEffect;

    /// <summary>
    /// Must run before Invoke_Click, which reads both stored fields.
    /// </summary>
    public void Init(CaveRushLevelData data, CaveRushLayerItem _LayerItem)
    {
        m_Data = data;
        LayerItem = _LayerItem;
        _UpdateUI();
    }

    public void _UpdateUI()
    {
       
    }

    public void Invoke_Click()
    {
        //可领倍数
        bool isTabActive = false;
        // One active tab is enough; an empty tab list shows the tip.
        for (int i = 0; i < LayerItem.Manager._tabBtns.Count; i++)
        {
            if (LayerItem.Manager._tabBtns[i].mIsActive)
            {
                isTabActive = true;
                break;
            }          
        }
        if (!isTabActive)
        {
            HudTips.Instance.PlayTip("请先选择奖励倍数！", 1f, 0f);
            return;
        }
        // Example: ResetTimes 0 with m_CostCount 1 calls AddCaveResetTimes and stops, sending no
        // request.
        if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ResetTimes < ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount)
        {
            CaveRushUtils.AddCaveResetTimes();
            return;
        }
        CaveRushReqUtils.Instance.ReqCaveRushConvertToHPPercent();
        CaveRushReqUtils.Instance.ReqCaveRushSelectLevel(m_Data.Id);
        // Closes right after sending, without waiting for replies.
        ClosePanel();
    }

    public void OpenPanel()
    {
        this.gameObject.SetActive(true);
        this.PanelEffect.Do();
    }

    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }
}
