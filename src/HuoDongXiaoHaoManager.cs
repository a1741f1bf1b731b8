/*
 * Adds the consume-gain tab and panel to the activity HUD when server control data has been
 * requested and the first ConsumeGainActivity's style equals the HUD's Style. The tab and panel
 * prefabs are borrowed from PoolManager, placed under the HUD's roots, tagged HuoDongType.XiaoHao,
 * and registered through AddDynamicTabAndPanel. Returns false only when server control data is
 * missing or not yet requested, and true otherwise, even when nothing was added.
 */
using UnityEngine;

public class HuoDongXiaoHaoManager : Singleton<HuoDongXiaoHaoManager> 
{
    public bool AddActivityData(HudHuoDongBase hudHuoDong)
    {
        if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.HasReqServerControl)
        {
            // A null or empty activity list adds nothing but still reaches the return of true
            // below.
            if (ProxyUser.Instance.RecServerControl.ConsumeGainActivity == null || ProxyUser.Instance.RecServerControl.ConsumeGainActivity.Count == 0)
            {
            }
            else
            {
                // Only element 0's style is compared, and a mismatch returns true without creating
                // anything.
                if (hudHuoDong.Style != (HuoDongStyle)ProxyUser.Instance.RecServerControl.ConsumeGainActivity[0].ActivityInfo.HuoDongStyle)
                {
                    return true;
                }
                // Both resource paths start with the ResourceType.Hud name, and the tab is taken
                // from the shared HuoDongTabItem prefab.
                GameObject goTab = Singleton<PoolManager>.instance.BorrowResource(string.Format("{0}/{1}", ResourceType.Hud.ToString(), "$Items/HuoDongTabItem"));
                GameObject goPanel = Singleton<PoolManager>.instance.BorrowResource(string.Format("{0}/$Items/{1}", ResourceType.Hud.ToString(), "XiaoHaoPanel"));

                goTab.transform.parent = hudHuoDong.m_ToggleTransRoot;
                goTab.transform.localScale = Vector3.one;
                HuoDongTab huodongTab = goTab.GetComponent<HuoDongTab>();
                huodongTab.HuoDongType = HuoDongType.XiaoHao;
                if (huodongTab.m_RedPoint != null)
                {
                    // The red point is set only when the tab prefab has one, and it starts at 0.
                    RedPointManager.Instance.SetRedPoint(huodongTab.m_RedPoint, RedPointType.活动_消耗, 0);
                }

                goPanel.transform.parent = hudHuoDong.M_SecondWindowsRoot;
                goPanel.transform.localScale = Vector3.one;
                // The panel is reset to the root's origin, while the tab keeps the position it was
                // borrowed with.
                goPanel.transform.localPosition = Vector3.zero;
                XiaoHaoPanel xHaoPanel = goPanel.GetComponent<XiaoHaoPanel>();
                xHaoPanel.HuoDongType = HuoDongType.XiaoHao;

                hudHuoDong.AddDynamicTabAndPanel(huodongTab, xHaoPanel);
            }
            return true;
        }
        return false;
    }
}
