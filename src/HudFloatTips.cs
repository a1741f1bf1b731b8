/*
 * Shows floating text labels taken from a resource pool and placed under a shared root.
 */
using PG;
using UnityEngine;

public class HudFloatTips : HudBase
{
    public UnityEngine.Transform m_LabelRoot;

    public static HudFloatTips Instance
    {
        get
        {
            // Each access goes through HudManager.OpenHud, so simply using Instance opens the HUD
            // if it is not already showing.
            return HudManager.Instance.OpenHud(HudType.HudFloatTips, true) as HudFloatTips;
        }
    }

    public void PlayFloatLabel(string content, Vector3 pos)
    {
        // Each item is borrowed from the pool, then reparented, rescaled to one and moved to the
        // world position before Play starts the text.
        LabelTipItem tipItem =
            Singleton<PoolManager>.Instance.BorrowResource(LabelTipItem.FloatTipPath, 0, CacheResType.None)
                .GetComponent<LabelTipItem>();
        tipItem.transform.parent = m_LabelRoot;
        tipItem.transform.localScale = Vector3.one;
        tipItem.transform.position = pos;
        tipItem.Play(content);
    }
}
