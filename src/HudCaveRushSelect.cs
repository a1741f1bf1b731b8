/*
 * Shows the cave-rush layer selection screen and the choice of reward multiplier. The coroutine
 * init borrows one layer-item template from the pool and clones it into the grid once for each row
 * of CaveRushLevelData. It then fills each clone from level data keyed 1..N. Multiplier tabs raise
 * the shared MainButton group-click event, which OnButtonClick handles: it checks the VIP unlock
 * for the higher multipliers, stores the choice through _SetMultipleSaveData, then redraws the
 * tabs and labels. Broadcast messages refresh the count labels when reset times change and re-run
 * Init after a purchase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HudCaveRushSelect : HudBase
{
    /// <summary>
    /// Template instance borrowed once from the pool and parented here while inactive; every layer
    /// item is instantiated from it.
    /// </summary>
    private GameObject m_CaveRushLayerPrefObj = null;
    private List<CaveRushLayerItem> m_LayerItemList = new List<CaveRushLayerItem>();
    /// <summary>
    /// Records whether OnButtonClick is attached to the static MainButton.OnGroupButtonClick, so
    /// Init1 never adds a second handler and ReleaseListener only removes one that was added.
    /// </summary>
    private bool _addListener2 = false;
    /// <summary>
    /// Index 0 guards multiplier ID 2 and index 1 guards ID 3, through ID - 2 in OnButtonClick;
    /// _UpdateOpenTagUI also indexes m_OpenTagObjArr and m_OpenTagLblArr by this array's length.
    /// </summary>
    private FuncType[] _caveRushMultipleOpenArr = new FuncType[] { FuncType.CaveRushMultipleTwo, FuncType.CaveRushMultipleThree };
    /// <summary>
    /// Last multiplier ID accepted; the tip label also shows it as the number of reset times spent.
    /// </summary>
    private int m_CostCount = 0;
    public UnityEngine.GameObject[] m_OpenTagObjArr;
    public UILabel[] m_OpenTagLblArr;
    public UIGrid m_Grid;
    public UILabel m_ChangeTimesLbl;
    public UILabel m_ChangeTimesLbl2;
    public UILabel m_MultipleTipLbl;
    public List<MainButton> _tabBtns;

    public CaveRushItemPopPanel _CaveRushItemPopPanel;
    WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_REFRESH_RESET_TIMES.ToString(), _OnRefreshResetTimes);
        BroadcastMsg.Instance.AddListener(MSG_HUD.BUY_BY_RMB_SUCCESS.ToString(), _OnBuyRMBSuccess);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_REFRESH_RESET_TIMES.ToString(), _OnRefreshResetTimes);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.BUY_BY_RMB_SUCCESS.ToString(), _OnBuyRMBSuccess);

        if (_addListener2)
        {
            MainButton.OnGroupButtonClick -= OnButtonClick;
            _addListener2 = false;
        }
    }

    public override void Init1()
    {
        base.Init1();
        if (!_addListener2)
        {
            MainButton.OnGroupButtonClick += OnButtonClick;
            _addListener2 = true;
        }
    }

    public override void Init()
    {
        base.Init();

    }

    public override IEnumerator InitByCoroutine()
    {
        yield return null;
        if (m_CaveRushLayerPrefObj == null)
        {
            m_CaveRushLayerPrefObj = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/CaveRushLayerItem");
            m_CaveRushLayerPrefObj.transform.parent = transform;
            m_CaveRushLayerPrefObj.SetActive(false);
        }
        if (m_LayerItemList == null)
        {
            m_LayerItemList = new List<CaveRushLayerItem>();
        }
        // Items are built only while the list is empty, so later coroutine inits reuse them and
        // the item count stays at the level count seen on the first build.
        if (m_LayerItemList.Count == 0)
        {
            for (int i = 0, count = DataManager.CaveRushLevelData.Count; i < count; ++i)
            {
                CaveRushLayerItem caveRushLayerItem = GameObject.Instantiate(m_CaveRushLayerPrefObj).GetComponent<CaveRushLayerItem>();
                caveRushLayerItem.transform.parent = m_Grid.transform;
                caveRushLayerItem.transform.localScale = Vector3.one;
                caveRushLayerItem.gameObject.SetActive(true);
                m_LayerItemList.Add(caveRushLayerItem);
            }
        }

        // SetData selects the tab whose position plus one equals the type's int value and
        // deselects the rest.
        SetData(_GetDefaultMultipleType());

        _UpdateOpenTagUI();

        _UpdateUI();

        m_Grid.Reposition();

        InitByCoroutineCallback();
    }

    /// <summary>
    /// Writes the choice both locally and into the WebServerMonitor and ProxyUser copies of
    /// CaveRushInfo so they agree, then flags the login message to be saved.
    /// </summary>
    private void _SetMultipleSaveData(int costCount)
    {
        m_CostCount = costCount;

        WebServerMonitor.Instance.LoginData.UserInfo.CaveRushInfo.m_CostCount = costCount;
        ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount = costCount;

        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    CaveRushMultipleType _GetDefaultMultipleType()
    {
        return CaveRushMultipleType.None;
    }

    public void SetData(CaveRushMultipleType multipleType)
    {
        // For example, a type whose int value is 3 selects _tabBtns[2]; a value matching no
        // position leaves every tab unselected.
        for (var i = 0; i < _tabBtns.Count; i++)
        {
            //通过改变Tab
            if (i + 1 == (int)multipleType)
            {
                _tabBtns[i].Init(true);
            }
            else
            {
                _tabBtns[i].Init(false);
            }
        }
    }

    /// <summary>
    /// Same selection rule as SetData, but passes false as MainButton.Init's second argument;
    /// OnButtonClick uses this to redraw after a click.
    /// </summary>
    public void InitTabUI(CaveRushMultipleType multipleType)
    {
        for (var i = 0; i < _tabBtns.Count; i++)
        {
            //通过改变Tab
            if (i + 1 == (int)multipleType)
            {
                _tabBtns[i].Init(true, false);
            }
            else
            {
                _tabBtns[i].Init(false, false);
            }
        }
    }

    private void _UpdateOpenTagUI()
    {
        for (int i = 0, count = _caveRushMultipleOpenArr.Length; i < count; i++)
        {
            int nextLevel = 0;
            // CheckFuncOpen returns the required VIP level through nextLevel; the lock tag shows
            // only while the function is closed.
            m_OpenTagObjArr[i].SetActive(!ProxyVip.Instance.CheckFuncOpen(_caveRushMultipleOpenArr[i], out nextLevel));
            m_OpenTagLblArr[i].text = string.Format("V{0}开启", nextLevel);
        }
    }

    void _UpdateUI()
    {
        
        m_ChangeTimesLbl.text = string.Format("[634037]挑战次数：[-][FFEF82]{0}[-]", ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ResetTimes);
        m_ChangeTimesLbl2.text = string.Format("[634037]剩余：[-][cd280d]{0}次[-]", ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ResetTimes);

        for (int i = 0, count = m_LayerItemList.Count; i < count; ++i)
        {
            // Level data ids are 1-based, so item i shows level i + 1.
            m_LayerItemList[i].Init(DataManager.CaveRushLevelData.GetObject(i + 1), this);
        }
        // Attaches guide button 146 to the layer item whose data id is 1.
        AddGuideBtn(1, 146);
    }

    public void Invke_AddResetCount()
    {
        CaveRushUtils.AddCaveResetTimes();
    }

    /// <summary>
    /// Every item with a matching data id gets a GuideBtn, which is added if absent and then has
    /// its id set.
    /// </summary>
    public void AddGuideBtn(int id, int guideBtnId)
    {
        for (int i = 0; i < m_LayerItemList.Count; ++i)
        {
            if (m_LayerItemList[i].Data.Id == id)
            {
                GuideBtn guideBtn = m_LayerItemList[i].GetComponent<GuideBtn>();
                if (guideBtn == null)
                {
                    guideBtn = m_LayerItemList[i].gameObject.AddComponent<GuideBtn>();
                }
                guideBtn.GuideBtnId = guideBtnId;
            }
        }
    }

    void _OnRefreshResetTimes()
    {
        m_ChangeTimesLbl.text = string.Format("[634037]挑战次数：[-][FFEF82]{0}[-]", ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ResetTimes);
        m_ChangeTimesLbl2.text = string.Format("[634037]剩余：[-][cd280d]{0}次[-]", ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ResetTimes);

        // The cost shown is m_CostCount, and the multiple comes from CaveRushUtils for that same
        // count.
        m_MultipleTipLbl.text = string.Format("[634037]消耗[cd280d]{0}次[-]次数获得[cd280d]{1}倍[-]奖励", m_CostCount, CaveRushUtils.GetMultipleByTimes(m_CostCount));
    }

    void _OnBuyRMBSuccess()
    {
        // Re-runs Init only, which does not rebuild the layer items.
        Init();
    }

    void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
    {

        // Clicks from other button types are ignored, because the event is shared by all
        // MainButtons.
        if (ButtonType == MainButton.MainButton_Type.CaveRushMultiple)
        {
            switch ((CaveRushMultipleType)ID)
            {
                case CaveRushMultipleType.One:
                    _SetMultipleSaveData(ID);
                    break;
                case CaveRushMultipleType.Two:
                case CaveRushMultipleType.Three:

                    // ID 2 maps to index 0 and ID 3 to index 1 of _caveRushMultipleOpenArr.
                    FuncType fType = _caveRushMultipleOpenArr[(ID - 2)];
                    int needVipLevel = 0;
                    if (!ProxyVip.Instance.CheckFuncOpen(fType, out needVipLevel))
                    {
                        // The amount passed is the remaining VIP exp, i.e. the needed level's Exp
                        // minus the user's VipExp; for example, 500 - 320 = 180.
                        var vipData = DataManager.VipData[needVipLevel];
                        HudBuyGoldOrSilver p = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, false) as HudBuyGoldOrSilver;
                        p.SetData(1, vipData.Exp - ProxyUser.Instance.RecLogin.UserInfo.VipExp, SystemType.VipShop, () =>
                        {
                            // The purchase panel's callback replays this click, so the unlock
                            // check runs again and the choice is saved if it now passes.
                            OnButtonClick(ButtonType, ID);
                            return;
                        }, string.Format("[634037]VIP等级不足，是否提升至[cd280d]VIP{0}[-],开启[cd280d]{1}倍[-]奖励挑战", needVipLevel, ID));

                    }
                    else
                    {
                        _SetMultipleSaveData(ID);
                    }
                    break;
            }

            // Tabs are redrawn from m_CostCount rather than the clicked ID, so a refused locked
            // tab falls back to the previously saved choice.
            InitTabUI((CaveRushMultipleType)m_CostCount);
            _OnRefreshResetTimes();
        }
    }
}
