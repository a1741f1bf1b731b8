/*
 * Queues reward items and shows them one at a time as floating tip panels, at most one pop per
 * MinTipInterval seconds. AddItem and AddItems only append to the queue. Update pops the head once
 * enough time has passed. PopItem takes the next shake rate, if any, from ProxyShakeTree's shared
 * ShakeRateList and passes it to a pooled ShakeItemPanel. Init must run before the first pop is
 * due.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShakeJumpItemPanel:MonoBehaviour {
    
	public UIGrid Grid;
    /// <summary>
    /// Seconds since the last pop. Update compares it with MinTipInterval to space the tips out.
    /// </summary>
    private float popLateTiming;
    private bool isInit = false;
    public float Rate = 1;
    public float MinTipInterval = 0.2f;
    private List<NewItemStruct> datasPool = new List<NewItemStruct>();

    public void Init()
    {
        if (!isInit)
        {
            datasPool.Clear();
            // Starting the timer at the full interval lets the first queued item pop on the next
            // frame instead of after a delay.
            popLateTiming = MinTipInterval;
            isInit = true;
        }
    }

    public void AddItem(int _itemid, int _itemnum)
    {
        // Wraps the id and count in a NewItemStruct and sends them through the same queue path as
        // AddItems.
        addItem(new NewItemStruct(_itemid,_itemnum));
    }

    private void addItem(NewItemStruct _data)
    {
        bool IsBackGround = false;
        if(!IsBackGround)
        datasPool.Add(_data);
    }

    public void AddItems(List<NewItemStruct> _dataList)
    {
        // Items are queued in list order, so they also pop in that order.
        for (int i = 0, count = _dataList.Count; i < count; ++i)
        {
            addItem(_dataList[i]);
        }
    }

    void Update()
    {
        popLateTiming += Time.deltaTime;
        // Items pop one per frame at most, and only after MinTipInterval. For example, with 0.2
        // and three queued items, they show at about 0, 0.2 and 0.4 seconds.
        if (datasPool.Count > 0 && popLateTiming >= MinTipInterval)
        {
            if (datasPool.Count > 0)
            {
                PopItem(datasPool[0]);
            }
        }
    }

    public void PopItem(NewItemStruct _data)
    {
        // Shake rates are consumed first in, first out, one per popped item. If the list is empty,
        // the item keeps the current Rate, which is 1 after every pop.
        if (MonoSingleton<ProxyShakeTree>.instance.ShakeRateList.Count > 0)
        {
            Rate = MonoSingleton<ProxyShakeTree>.instance.ShakeRateList[0];
            MonoSingleton<ProxyShakeTree>.instance.ShakeRateList.RemoveAt(0);
        }
        // The tip panel comes from the pool and is parented under this panel, so its scale and
        // start and end positions from AwardTipParam are in this panel's local space.
        GameObject addItemItemObj = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$HudAwardsPanel/ShakeItemPanel");
        ShakeItemPanel panel = addItemItemObj.GetComponent<ShakeItemPanel>();
        panel.transform.parent = transform;
        panel.transform.localScale = ConfigManager.Instance.AwardTipParam.m_scale;
        panel.Init();
        panel.Play(_data, ConfigManager.Instance.AwardTipParam.m_StartPos, ConfigManager.Instance.AwardTipParam.m_EndPos, Rate, ConfigManager.Instance.AwardTipParam.m_showtime, null);
        // The item is removed only after it is shown. Resetting Rate to 1 and the timer to 0
        // starts the next interval.
        datasPool.Remove(_data);
        Rate = 1;
        popLateTiming = 0;
    }
}
