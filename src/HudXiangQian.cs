/*
 * Drives the inlay HUD: it owns the equip, wuxue, combine, bag, bottom and detail panels, switches
 * between the equip and wuxue tabs, and routes broadcast results to whichever panels need
 * refreshing. The active tab is held in _curXiangQianSystemType, which Invoke_EquipTag and
 * Invoke_WuXueTag set and which the success handlers, UnlockXiangQian and Invoke_Close read to
 * pick a panel. InitByCoroutine must run first, because it hands this HUD to every child panel
 * before the equip tab is opened. AddListener and ReleaseListener subscribe and unsubscribe the
 * same four messages with the same handlers. Moving stones between bag and combine panel goes
 * through OnFangRuHeCheng and OnXieXiaHeCheng, and a close request backs out of the combine view
 * before it closes the HUD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudXiangQian : HudBase
{
    public XiangQianEquipPanel XiangQianEquipPanel; //装备刻印刻印
    public XiangQianWuxuePanel XiangQianWuxuePanel; //武学刻印刻印
    public XiangQianBagPanel XiangQianBagPanel; //魂石包裹
    public XiangQianCombinePanel XiangQianCombinePanel; //魂石合成
    public XiangQianBottomPanel XiangQianBottomPanel; //底部面板
    public HunShiDetailPanel HunShiDetailPanel; //魂石详情面板

    public List<GameObject> EquipActiveShowObjs;
    public List<GameObject> WuxueActiveShowObjs;

    /// <summary>
    /// Only Invoke_EquipTag and Invoke_WuXueTag assign this. Until one of them runs it holds the
    /// enum's default value, and the handlers that branch on it skip every tab-specific step.
    /// </summary>
    private SystemType _curXiangQianSystemType;
    public SystemType CurXiangQianSystemType { get { return _curXiangQianSystemType; } }

    /// <summary>
    /// This class never writes this value; it only reads it, when rebuilding content after a
    /// combine and when refilling the bag on close. It is assigned from outside through the setter.
    /// </summary>
    private int _curXiangQianSmallSystemType;
    public int CurXiangQianSmallSystemType
    {
        get { return _curXiangQianSmallSystemType; }
        set { _curXiangQianSmallSystemType = value; }
    }

    /// <summary>
    /// Every panel receives this HUD before any tab is opened, because Invoke_EquipTag calls into
    /// the equip, wuxue and combine panels. The null yields spread initialization, tab opening and
    /// the final callback over separate frames.
    /// </summary>
    public override IEnumerator InitByCoroutine()
    {
        yield return null;
        XiangQianCombinePanel.Init(this);
        XiangQianBagPanel.Init(this);
        XiangQianEquipPanel.Init(this);
        XiangQianWuxuePanel.Init(this);
        XiangQianBottomPanel.Init(this);
        HunShiDetailPanel.Init(this);

        yield return null;
        Invoke_EquipTag();

        yield return null;
        InitByCoroutineCallback();
    }
    #region 侦听

    /// <summary>
    /// Each subscription here must match a release in ReleaseListener with the same message name
    /// and delegate, or the handler stays registered after release.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        XiangQianWuxuePanel.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.GET_WUGONG_SUCCESS.ToString(), OnWuGongSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.XIANGQIAN_SUCCESS.ToString(), OnXiangQianSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HUNSHI_UNPICK.ToString(), OnUnpickSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener<int, bool>(MSG_HUD.HUNSHI_HECHENG.ToString(), OnHeChengSuccess);

    }

    /// <summary>
    /// Mirrors AddListener step for step, including forwarding to the wuxue panel.
    /// </summary>
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        XiangQianWuxuePanel.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.GET_WUGONG_SUCCESS.ToString(), OnWuGongSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.XIANGQIAN_SUCCESS.ToString(), OnXiangQianSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HUNSHI_UNPICK.ToString(), OnUnpickSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int, bool>(MSG_HUD.HUNSHI_HECHENG.ToString(), OnHeChengSuccess);

    }

    #endregion

    #region 对外方法
    /// <summary>
    /// 切换装备刻印
    /// </summary>
    public void Invoke_EquipTag()
    {
        _curXiangQianSystemType = SystemType.EquipSystem;

        // Wuxue objects are hidden before the equip objects are shown. An object that sits in both
        // lists therefore ends up active on this tab.
        for (int i = 0; i < WuxueActiveShowObjs.Count; i++)        
        {
            WuxueActiveShowObjs[i].SetActive(false);
        }

        for (int i = 0; i < EquipActiveShowObjs.Count; i++)
        {
            EquipActiveShowObjs[i].SetActive(true);
        }

        XiangQianWuxuePanel.ClosePanel();

        // The equip scroll view is rebuilt on every switch and is given the equip panel as its
        // argument. The wuxue scroll view's Init takes none.
        XiangQianEquipPanel.ScrollViewPanel.Init(XiangQianEquipPanel);
        XiangQianEquipPanel.OpenPanel(true);


        // Closing the combine panel means a tab switch always leaves the combine view.
        XiangQianCombinePanel.ClosePanel();
    }
    /// <summary>
    /// 切换武学刻印
    /// </summary>
    public void Invoke_WuXueTag()
    {
        _curXiangQianSystemType = SystemType.WuXueSystem;

        // Same order as the equip tab with the roles swapped, so an object in both lists ends up
        // active here.
        for (int i = 0; i < EquipActiveShowObjs.Count; i++)
        {
            EquipActiveShowObjs[i].SetActive(false);
        }

        for (int i = 0; i < WuxueActiveShowObjs.Count; i++)
        {
            WuxueActiveShowObjs[i].SetActive(true);
        }

        XiangQianEquipPanel.ClosePanel();

        XiangQianWuxuePanel.ScrollViewPanel.Init();
        XiangQianWuxuePanel.OpenPanel(true);

        XiangQianCombinePanel.ClosePanel();
    }
    #endregion

    #region 协议处理
    void OnWuGongSuccess(int wugongId)
    {
        // The message is ignored on the equip tab. On the wuxue tab the list is rebuilt before the
        // given id is selected, so the new entry exists when it is selected.
        if (_curXiangQianSystemType == SystemType.WuXueSystem)
        {
            XiangQianWuxuePanel.ScrollViewPanel.Init();
            XiangQianWuxuePanel.OnSelectWuXueItem(wugongId);
        }
    }
    /// <summary>
    /// 镶嵌成功
    /// </summary>
    void OnXiangQianSuccess()
    {
        AudioManager.PlaySound(AudioManager.HunShiXiangQianPath, 0.1f, 1f);        
        // This picks the panel by which GameObject is active rather than by
        // _curXiangQianSystemType. If neither panel object is active, only the sound and the
        // bottom panel update run.
        if (XiangQianEquipPanel.gameObject.activeSelf)
            XiangQianEquipPanel.OnSuccess();
        else if (XiangQianWuxuePanel.gameObject.activeSelf)
            XiangQianWuxuePanel.OnSuccess();
        XiangQianBottomPanel.UpdateUI();
    }

    /// <summary>
    /// 拆解成功
    /// </summary>
    void OnUnpickSuccess(int hunShiId)
    {
        AudioManager.PlaySound(AudioManager.HunShiUnpickPath, 0.1f, 1f);
        // After the current tab panel is notified, the combine panel is closed and the same tab
        // panel is reopened with false. This returns the view from combining to the tab.
        if (_curXiangQianSystemType == SystemType.EquipSystem)
            XiangQianEquipPanel.OnSuccess();
        else if(_curXiangQianSystemType == SystemType.WuXueSystem)
            XiangQianWuxuePanel.OnSuccess();

        XiangQianCombinePanel.ClosePanel();

        if (_curXiangQianSystemType == SystemType.EquipSystem)
            XiangQianEquipPanel.OpenPanel(false);
        else if (_curXiangQianSystemType == SystemType.WuXueSystem)
            XiangQianWuxuePanel.OpenPanel(false);
        XiangQianBottomPanel.UpdateUI();
    }

    /// <summary>
    /// 合成成功
    /// </summary>
    void OnHeChengSuccess(int hunShiId, bool fastCombine)
    {
        AudioManager.PlaySound(AudioManager.HunShiHeChengPath, 0.1f, 1f);

        // The combine panel is told before the content and bag panels are refreshed; it is reset
        // with new data only further down.
        XiangQianCombinePanel.OnPre_HeChengSuccess();
        if (_curXiangQianSystemType == SystemType.EquipSystem)
        {
            // Content is rebuilt for the small system type held by the HUD, with startOpen false.
            XiangQianEquipPanel.XiangQianContentPanel.SetData(_curXiangQianSmallSystemType, false);
            HunShiInfo _hunshiInfo = null;
            // The id is looked up in HunShiInfos first and then in UsedHunShiInfos. If it is in
            // neither, the bag is left as it is.
            if (ProxyUser.Instance.RecLogin.UserInfo.HunShiInfos.ContainsKey(hunShiId))
            {
                _hunshiInfo = ProxyUser.Instance.RecLogin.UserInfo.HunShiInfos[hunShiId];
            }
            else if(ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos.ContainsKey(hunShiId))
            {
                _hunshiInfo = ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos[hunShiId];
            }
            if (_hunshiInfo != null)
            {
                // The bag is filtered to the single type of the combined stone.
                XiangQianBagPanel.SetData(new List<HunShiType> { _hunshiInfo.Type }, false, "放入魂石");
            }
        }            
        else if (_curXiangQianSystemType == SystemType.WuXueSystem)
        {
            XiangQianWuxuePanel.XiangQianContentPanel.SetData(_curXiangQianSmallSystemType, false);
            HunShiInfo _hunshiInfo = null; 
            if (ProxyUser.Instance.RecLogin.UserInfo.HunShiInfos.ContainsKey(hunShiId))
            {
                _hunshiInfo = ProxyUser.Instance.RecLogin.UserInfo.HunShiInfos[hunShiId];
            }
            else if (ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos.ContainsKey(hunShiId))
            {
                _hunshiInfo = ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos[hunShiId];
            }
            if (_hunshiInfo != null)
            {
                XiangQianBagPanel.SetData(new List<HunShiType> { _hunshiInfo.Type }, false, "放入魂石");
            }
        }

        // Any open fast-combine sub-panel is closed before the combine panel is given the stone's
        // data.
        if (XiangQianCombinePanel.HunShiFastCombinePanel.gameObject.activeSelf)
        {
            XiangQianCombinePanel.HunShiFastCombinePanel.ClosePanel();
        }
        // Unlike the lookups above, this reads UsedHunShiInfos directly, with no fallback to
        // HunShiInfos.
        XiangQianCombinePanel.SetData(ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos[hunShiId], true);

        XiangQianCombinePanel.OnHeChengSuccess(fastCombine);
        XiangQianBottomPanel.UpdateUI();
    }
    #endregion

    /// <summary>
    /// 点击了刻印魂石
    /// </summary>
    /// <param name="hunShiInfo"></param>
    public void OnClickXiangQianItem(HunShiInfo hunShiInfo)
    {
        // A null click does nothing. Otherwise both tab panels are closed so that the combine
        // panel replaces them, and the bag shows only the clicked stone's type.
        if (hunShiInfo == null)
            return;

        XiangQianEquipPanel.ClosePanel();
        XiangQianWuxuePanel.ClosePanel();
        XiangQianCombinePanel.OpenPanel(hunShiInfo);

        XiangQianBagPanel.SetData(new List<HunShiType> { hunShiInfo.Type }, true, "放入魂石");
    }

    /// <summary>
    /// 放入合成魂石
    /// </summary>
    /// <param name="hunShiInfo"></param>
    public bool OnFangRuHeCheng(UnequipedHunshiInfo hunShiInfo, bool tips = true, int index = -1)
    {
        // A stone already at its type's maximum level is refused. For example, with a maximum of
        // 5, a level-5 stone returns false and shows the tip only when tips is true, so batch
        // callers can stay silent.
        HunShiData hunShiData = DataManager.GetHunShiDataByHunShiInfo(hunShiInfo);
        if (hunShiData.Level >= DataManager.GetHunShiMaxLevelByType(hunShiInfo.Type))
        {
            if (tips)
            {
                HudTips.Instance.PlayTip("最强魂石无法作为合成材料!", 1f, 0f, false, null);

            }
            return false;
        }
        
        // The stone reaches the combine panel only if the bag removal succeeds, so it is never
        // counted in both places. An index below zero uses the overload without an index; any
        // other value passes the slot index. True is returned only when the stone actually moved.
        if (XiangQianBagPanel.RemoveHunShiInfo(hunShiInfo))
        {
            if (index < 0)
            {
                XiangQianCombinePanel.AddMaterial(hunShiInfo);
            }
            else
            {
                XiangQianCombinePanel.AddMaterial(hunShiInfo, index);
            }
                    
            XiangQianBagPanel.UpdateUI();
            AudioManager.PlaySound(AudioManager.HunShiXiangQianPath, 0.1f, 1f);
            return true;
        }


        return false;
    }
    /// <summary>
    /// 卸下合成魂石
    /// </summary>
    /// <param name="hunShiInfo"></param>
    public void OnXieXiaHeCheng(UnequipedHunshiInfo hunShiInfo)
    {
        // This is the reverse of OnFangRuHeCheng: the material is removed from the combine panel
        // only after the bag has accepted the stone.
        if (XiangQianBagPanel.AddHunShiInfo(hunShiInfo))
        {
            XiangQianCombinePanel.RemoveMaterial(hunShiInfo);
            XiangQianBagPanel.UpdateUI();
        }
    }

    /// <summary>
    /// Reports the unlock flag of the current tab's content panel. If the system type matches
    /// neither tab, it returns false.
    /// </summary>
    public bool UnlockXiangQian()
    {
        if (_curXiangQianSystemType == SystemType.EquipSystem)
            return XiangQianEquipPanel.XiangQianContentPanel.Unlock;
        else if (_curXiangQianSystemType == SystemType.WuXueSystem)
            return XiangQianWuxuePanel.XiangQianContentPanel.Unlock;

        return false;
    }

    /// <summary>
    /// Close acts as a back step while the combine panel is open. It restores the current tab
    /// panel, rebuilds the content from that panel's own SmallSystemType, refills the bag for the
    /// HUD's system and small type, and returns without closing the HUD. A second close then falls
    /// through to the base close.
    /// </summary>
    public override void Invoke_Close()
    {
        if (XiangQianCombinePanel.gameObject.activeSelf)
        {
            XiangQianCombinePanel.ClosePanel();
            //打开关闭回到原样
            if (CurXiangQianSystemType == SystemType.EquipSystem)
            {
                XiangQianEquipPanel.OpenPanel(false);
                XiangQianEquipPanel.UpdateUI();
                XiangQianEquipPanel.XiangQianContentPanel.SetData(XiangQianEquipPanel.SmallSystemType, false);
            }
            else if (CurXiangQianSystemType == SystemType.WuXueSystem)
            {
                XiangQianWuxuePanel.OpenPanel(false);
                XiangQianWuxuePanel.UpdateUI();
                XiangQianWuxuePanel.XiangQianContentPanel.SetData(XiangQianWuxuePanel.SmallSystemType, false);
            }

            XiangQianBagPanel.SetData(CurXiangQianSystemType, CurXiangQianSmallSystemType, true, "刻印魂石");
            return;
        }

        base.Invoke_Close();
    }
}
