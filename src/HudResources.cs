/*
 * Hosts two resource-level panels and requests their data. The coroutine start-up and ReqWeb each
 * send a resource-level info request. When the UPDATE_RESOURCE_LEVEL_DATA broadcast arrives,
 * UpdateUI re-runs Init on both panels so they re-read their records from ProxyUser.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Broadcast;

public class HudResources : HudBase
{
    public ResourcesLevelPanel ResourcesLiLianPanel;
    public ResourcesLevelPanel ResourcesShangJinPanel;
    public ResourcesRewardPanel ResourcesRewardPanel;

    #region init，update，addlistrnet
    public override void Init1()
    {
        base.Init1();
    }

    /// <summary>
    /// Yields one frame before and after sending the request, then reports completion through
    /// InitByCoroutineCallback.
    /// </summary>
    public override IEnumerator InitByCoroutine()
    {
        yield return null;

        {
            ReqResourceLevelInfo req = new ReqResourceLevelInfo();
            req.HttpRequest();
        }

        yield return null;
        InitByCoroutineCallback();
    }

    public override void ReqWeb()
    {
        base.ReqWeb();

        ReqResourceLevelInfo req = new ReqResourceLevelInfo();
        AddReq(req);
        HttpRequest();
    }

    public override void AddListener()
    {
        base.AddListener();
        //监听资源本数值变化
        BroadcastMsg.Instance.AddListener(MSG_HUD.UPDATE_RESOURCE_LEVEL_DATA.ToString(), UpdateUI);
    }

    /// <summary>
    /// Releases the same message and handler pair that AddListener registered, so UpdateUI stops
    /// being called once this runs.
    /// </summary>
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDATE_RESOURCE_LEVEL_DATA.ToString(), UpdateUI);
    }
    #endregion

    public void OnOpenRewardResult()
    {
    }

    void UpdateUI()
    {
        ResourcesLiLianPanel.Init(this);
        ResourcesShangJinPanel.Init(this);
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }
}
