/*
 * Shows the rewards tied to each block of five layers as a grid of condition rows, in two modes.
 * OpenPanel shows the block that holds the current progress. IsView decides whether claim buttons
 * appear and whether a click on EventTrigger closes the panel. OpenSaoDangPanel lists every full
 * block of five up to CurrentLayer for a sweep. Both modes build rows through InitFiveAwards and
 * show either the plain claim button or, when the VIP double-reward feature is open, the two VIP
 * buttons and a gold cost. ClosePanel and ClosePanel2 then claim with factor 1 or 2, depending on
 * the IsView and IsSaoDang flags set at opening.
 */
using UnityEngine;

public class RoyalDuelFiveRewardPanel : MonoBehaviour
{
    //根节点
    public Callback CloseCallback;
    public Transform ItemsRoot;
    //领取奖励按钮
    public GameObject GetBtn;
    public PanelEffect PanelEffect;
    public UI2DSprite SaoDangPic;
    public UI2DSprite FivePic;
    public UIEventTrigger EventTrigger;
    public GameObject GetBtnVip;
    public GameObject GetBtnVip2;
    public UILabel GoldNum;
    //manager
    private HudRoyalDuel _manager;
    /// <summary>
    /// True when the claim buttons are shown; ClosePanel only sends a five-layer claim when this is
    /// set and IsSaoDang is not.
    /// </summary>
    private bool IsView;
    //记录是否是扫荡显示
    private bool IsSaoDang;
    public void Init(HudRoyalDuel manager)
    {
        _manager = manager;
    }
    public void UpdateUI()
    {
        TransformExtension.DestroyAllChild(ItemsRoot);
        //更新可挑战奖励
        RoyalDuelSaveInfo info = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo;
        RoyalDuelLayerData Layerdata = null;
        // On layer 1 the row for layer 5 is shown; otherwise PassedLayer is rounded up to a
        // multiple of five, so 12 becomes 15 and 10 stays 10.
        if (info.CurLayerInfo.Layer == 1)
        {
            Layerdata = DataManager.RoyalDuelLayerData.GetObject(5);
        }
        else
        {
            int _curLayer = (int)info.PassedLayer;
            Layerdata = DataManager.RoyalDuelLayerData.GetObject(_curLayer % 5 == 0 ? _curLayer : (_curLayer / 5) * 5 + 5);
        }
        if (Layerdata == null) return;
        // The conditions are checked against PassedLayer itself, not against the rounded row id.
        InitFiveAwards(Layerdata, (int)Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.PassedLayer);
        //更新clip
        ItemsRoot.GetComponent<UIGrid>().repositionNow = true;
        // The grid is put back at a fixed scroll position (root at y 58, clip offset at y -87.8),
        // so each refresh starts from the same place.
        ItemsRoot.localPosition = new Vector3(ItemsRoot.localPosition.x, 58, 0);
        ItemsRoot.GetComponent<UIPanel>().clipOffset = new Vector2(ItemsRoot.GetComponent<UIPanel>().clipOffset.x, -87.8f);
        SaoDangPic.gameObject.SetActive(false);
        FivePic.gameObject.SetActive(true);
        GetBtn.SetActive(IsView);
        int _vipLevel;
        // With the VIP double-reward feature open, the plain button is hidden and replaced by the
        // two VIP buttons and the gold cost for the passed layer; these show only in view mode.
        if (ProxyVip.Instance.CheckFuncOpen(FuncType.RoyalDuelDoubleReward, out _vipLevel))
        {
            GetBtn.SetActive(false);
            GetBtnVip.SetActive(IsView);
            GetBtnVip2.SetActive(IsView);
            GoldNum.gameObject.SetActive(IsView);
            GoldNum.text = Singleton<ProxyRoyalDuel>.Instance.GetGoldNumFiveRewards((int)info.PassedLayer).ToString();
        }
        else
        {
            GetBtn.SetActive(IsView);
            GetBtnVip.SetActive(false);
            GetBtnVip2.SetActive(false);
            GoldNum.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each TriggerRewards entry must parse to exactly three integers: item id, count and the
    /// FiveRewardType of its condition; any other entry is skipped.
    /// </summary>
    private void InitFiveAwards(RoyalDuelLayerData layerData, int _level)
    {
        string[] _Awards = Util.GetStringArrayFromString(layerData.TriggerRewards, '|');
        if (_Awards == null) return;
        for (int i = 0; i < _Awards.Length; i++)
        {
            int[] arrayArray = Util.GetIntArrayFromString(_Awards[i], ';');
            if (arrayArray == null || arrayArray.Length != 3)
                continue;
            RoyalDuelFiveRewardItem item = Instantiate(PrefabLoader.Instance.RoyalDuelFiveRewarPrefab);
            string _desc = string.Empty, _descNum = string.Empty;
            bool _isStar;
            // CheckFiveRewardCondition fills in the description, the number text and the star
            // flag, and returns whether the condition is met for _level.
            bool _isFinish = Singleton<ProxyRoyalDuel>.Instance.CheckFiveRewardCondition((FiveRewardType)arrayArray[2], ref _desc, ref _descNum, out _isStar, _level, IsView);
            item.Init(arrayArray[0], arrayArray[1], _desc, _descNum, _isStar, _isFinish);
            item.transform.parent = ItemsRoot;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
        }
        ItemsRoot.GetComponent<UIGrid>().repositionNow = true;
    }
    public void OpenPanel(bool isPreView = true, Callback callback = null)
    {
        PanelEffect.Do();
        CloseCallback = callback;
        IsView = isPreView;
        IsSaoDang = false;
        gameObject.SetActive(true);
        // In view mode the click list is cleared, so only the buttons close the panel. Otherwise
        // ClosePanel is added only when the list is empty, so reopening never registers it twice.
        if (IsView)
            EventTrigger.onClick.Clear();
        else
        {
            if (EventTrigger.onClick.Count == 0)
                EventTrigger.onClick.Add(new EventDelegate(ClosePanel));
        }
        UpdateUI();
    }

    /// <summary>
    /// 扫荡面板，和开机面板有些区别
    /// </summary>
    /// <param name="callback"></param>
    public void OpenSaoDangPanel(Callback callback = null)
    {
        PanelEffect.Do();
        // Sweep mode always counts as view mode, so its buttons show, and the click trigger is
        // cleared for the same reason as in OpenPanel.
        IsView = true;
        IsSaoDang = true;
        CloseCallback = callback;
        //修正allowswallowClick
        if (EventTrigger.onClick.Count != 0)
            EventTrigger.onClick.Clear();
        gameObject.SetActive(true);
        UpdateSaoDangUI();
    }
    public void UpdateSaoDangUI()
    {
        //刷新ui
        TransformExtension.DestroyAllChild(ItemsRoot);
        RoyalDuelSaveInfo info = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo;
        //显示从start到end,保留end数据
        RoyalDuelLayerData Layerdata = null;
        int _Layer = info.CurrentLayer;
        // Adds rows for every full block of five up to CurrentLayer: with CurrentLayer 17 the loop
        // reads rows 5, 10 and 15, checks each against its own layer and stacks them all in one
        // grid.
        for (int i = 1; i <= _Layer / 5; i++)
        {
            Layerdata = DataManager.RoyalDuelLayerData.GetObject(i * 5);
            InitFiveAwards(Layerdata, i * 5);
        }
        ItemsRoot.GetComponent<UIGrid>().repositionNow = true;
        SaoDangPic.gameObject.SetActive(true);
        FivePic.gameObject.SetActive(false);
        GetBtn.SetActive(true);
        int _vipLevel;
        if (ProxyVip.Instance.CheckFuncOpen(FuncType.RoyalDuelDoubleReward, out _vipLevel))
        {
            GetBtn.SetActive(false);
            GetBtnVip.SetActive(true);
            GetBtnVip2.SetActive(true);
            GoldNum.gameObject.SetActive(true);
            // The gold cost here comes from the sweep version of the cost lookup, again based on
            // PassedLayer.
            GoldNum.text = Singleton<ProxyRoyalDuel>.Instance.GetGoldNumSdFiveRewards((int)info.PassedLayer).ToString();
        }
        else
        {
            GetBtn.SetActive(true);
            GetBtnVip.SetActive(false);
            GetBtnVip2.SetActive(false);
            GoldNum.gameObject.SetActive(false);
        }
    }
    public void GetAwardsCallback()
    {
        //一点表现都没有
        Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.NeedPopRewardUI = false;
        Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.NeedPopRewardUI = false;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }
    /// <summary>
    /// Plain claim with 1f and false. Outside view and sweep mode nothing is claimed; in every mode
    /// the sweep popup flag is cleared on both save copies before the caller's callback and
    /// NeedPopNext run.
    /// </summary>
    public void ClosePanel()
    {
        //领取
        if (IsView && !IsSaoDang)
            Singleton<ProxyRoyalDuel>.Instance.ReqGetFiveRewards(new Callback(GetAwardsCallback), 1f, false);
        //扫荡
        if (IsSaoDang)
            Singleton<ProxyRoyalDuel>.Instance.RoyalDuelSaoDangAward((int)Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.PassedLayer, 1f, false);
        gameObject.SetActive(false);
        Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.NeedPopSaoDangRewardUI = false;
        Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.NeedPopSaoDangRewardUI = false;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        if (CloseCallback != null) CloseCallback();
        _manager.NeedPopNext = true;
    }

    /// <summary>
    /// Same steps as ClosePanel, but passes 2f and true to the claim calls.
    /// </summary>
    public void ClosePanel2()
    {
        //领取
        if (IsView && !IsSaoDang)
            Singleton<ProxyRoyalDuel>.Instance.ReqGetFiveRewards(new Callback(GetAwardsCallback), 2f, true);
        //扫荡
        if (IsSaoDang)
            Singleton<ProxyRoyalDuel>.Instance.RoyalDuelSaoDangAward((int)Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.PassedLayer, 2f, true);
        gameObject.SetActive(false);
        Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.NeedPopSaoDangRewardUI = false;
        Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.NeedPopSaoDangRewardUI = false;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        if (CloseCallback != null) CloseCallback();
        _manager.NeedPopNext = true;
    }
}
