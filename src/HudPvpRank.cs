/*
 * Opens the PVP ranking popup. Init fills the list from the already-fetched
 * ProxyUser.Instance.RecRank through the PVPRank child and scales the panel in. With no rank data
 * it shows a tip and closes itself instead.
 */
using DG.Tweening;
using PG;
using System;

public class HudPvpRank : HudBase
{
    public PVPRank HudRankItemSpawn;
    public UnityEngine.Transform PanelRoot;
    /// <summary>
    /// Updated to the server time whenever rank data is displayed.
    /// </summary>
    private DateTime _lastReqTime = new DateTime(1900, 1, 1);

    public override void Init1()
    {
        base.Init1();
    }

    public override void Init()
    {
        base.Init();
        this.UpdateRankData();
        this.PanelRoot.localScale = UnityEngine.Vector3.zero;
        this.PanelRoot.DOScale(UnityEngine.Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public override void End()
    {
        base.End();
    }

    private void UpdateRankData()
    {
        if (ProxyUser.Instance.RecRank == null)
        {
            HudTips.Instance.PlayTip("未获取到排名信息", 1f, 0f, false, null);
            HudManager.Instance.CloseHud(HudType, false, null, false);
            return;
        }
        PGDebug.Log("收到排行榜数据" + ProxyUser.Instance.RecRank.ranklist.Count);
        this._lastReqTime = ServerTime.Instance.GetTime(true);
        this.HudRankItemSpawn.Init(this);
        this.HudRankItemSpawn.UpdateUI();
    }

    public void CloseHud()
    {
        HudManager.Instance.CloseHud(HudType, false, null, false);
    }
}
