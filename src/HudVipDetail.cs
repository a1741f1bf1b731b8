/*
 * Shows the VIP detail screen: the player's own VIP level and progress on the left, the privileges
 * of a browsed level (_curShowVipLv) in the middle, and that level's gift bag with its price and
 * buy button at the bottom. Init starts browsing at the player's own level, and ShowVipDetailPanel
 * redraws all regions; the arrow handlers step the browsed level and redraw. Privilege rows
 * combine hand-placed VipItems with rows instantiated per VipOpenData entry, sorted by
 * VipDecribeItem.m_SortIndex into grid order. Buying checks the remaining count, the VIP
 * requirement and gold in turn, then requests the purchase and an item exchange whose success
 * callback redraws the screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

/// <summary>
/// VIP详情Hud
/// </summary>
public class HudVipDetail : HudBase
{
    //左侧
    public UILabel                              m_CurVipLbl;                // 当前Vip
    public UILabel                              m_DialogLbl;                // 对话
    public UILabel                              m_VipExpProgressLbl;        // Vip进度显示
    public UISlider                             m_VipExpSlider;             // Vip进度条
    public UILabel                              m_ContinueChargeNumLbl;     // 继续充值数量
    public UILabel                              m_TargetVipLbl;             // 目标Vip描述
    public GameObject                           m_MascotRoot;     // 吉祥物根节点
    public GameObject                           m_ContinueChargeRoot; //继续充值显示和隐藏
    public UI2DSprite                           m_MascotSprite;             // 吉祥物贴图
    private string                              m_MascotPathRoot = ResourceType.Textures.ToString() + "/$CharUpperBody/"; // 吉祥物贴图根目录
    /// <summary>
    /// Keyed by the mascot resource path: each path is borrowed from PoolManager once, then only
    /// hidden and reshown, and every entry is handed back to the pool in _ClearWuGongCache.
    /// </summary>
    private Dictionary<string, GameObject>      m_WuGongCacheDic = new Dictionary<string, GameObject>(); // 武功图标缓存


    // 中部
    public UILabel m_LeftVipLbl, m_CurShowVipLbl, m_RightVipLbl;                // 左、右Vip等级
    public GameObject m_LeftBtnRoot, m_RightBtnRoot; // 左、右按钮根节点
    public List<VipDecribeItem> VipItems;             // 可排序的Vip条目（手动挂点的）
    public UIGrid                         m_PrivilegeGrid;                    // vip项容器
    private string                        m_PrivilegePrefPath = ResourceType.Hud.ToString() + "/$Items/VipDescribeItem"; // 物品路径
    /// <summary>
    /// Rows here are only ever added, never destroyed; rows beyond the current data count are kept
    /// but hidden through Init(null).
    /// </summary>
    private List<VipDecribeItem>          m_VipFuncOpenItems;                 // vip特权条目   
    private List<VipOpenData>             m_VipOpenDataList;                  // vip特权数据
    private UnityEngine.Object            m_PrivilegePrefObj;                  // vip特权预设

    // 底部
    public UIGrid                   m_Grid;
    public GameObject               m_BottomRoot; //  底部显示和隐藏
    /// <summary>
    /// Filled once with exactly _maxShowCount items on the first bottom-panel draw and reused
    /// afterwards.
    /// </summary>
    private List<NewItem3>          _giftItemList = new List<NewItem3>();

    private string                  _giftItemPath;
    /// <summary>
    /// Rewards past this count are not shown; the fixed slot count also sets how many gift items
    /// are created.
    /// </summary>
    private int                     _maxShowCount = 5;   // 最多显示5个
    public Vector3                  m_ItemScale;
    public UILabel                  m_OriPriceLbl, m_NowPriceLbl,m_BuyBtnLbl;         //两个价格
    public UI2DSprite               m_BuyBtnBG;
    public BoxCollider2D            m_BuyBtnCol;

    // 数据相关
    private int                     _curShowVipLv;

    /// <summary>
    /// Set by _UpdateBottomPanel; null hides the bottom region and makes Invoke_Buy log and return.
    /// </summary>
    private GiftBagData             _giftData;
    private BuyData                 _buyData; 


    /// <summary>
    /// Reused merge buffer of all privilege rows; it is cleared and refilled on every middle-panel
    /// refresh.
    /// </summary>
    List<VipDecribeItem>            _totalVipDescribeList = new List<VipDecribeItem>();


    // 逻辑相关
    public override void Init()
    {
        base.Init();
        _giftItemPath = ResourceType.Hud + "/$Items/Item3";
        // Browsing starts at the player's own level so the first draw shows their current
        // privileges.
        _curShowVipLv = ProxyUser.Instance.RecLogin.UserInfo.VipLv;
        ShowVipDetailPanel();
    }

    #region 广播监听

    public override void AddListener()    
    {
        base.AddListener();
        // The same handler is passed to ReleaseListener, so the pair stays matched and the
        // listener is removed on release.
        BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.VIP_REFRESH_VIP_EXP.ToString(), RefreshVipInfo);            // 刷新Vip等级和经验
        

    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.VIP_REFRESH_VIP_EXP.ToString(), RefreshVipInfo);        // 刷新Vip等级和经验
    }

    /// <summary>
    /// Only the left panel depends on VIP exp, so only it is redrawn; the middle and bottom regions
    /// stay on the browsed level.
    /// </summary>
    private void RefreshVipInfo(int oldVipExp, int newVipExp)
    {
        _UpdateLeftPanel();
    }

    #endregion

    // 显示Vip
    private void ShowVipDetailPanel()
    {
        _UpdateLeftAndRightBtn();
        _UpdateLeftPanel();
        _UpdateMiddlePanel();
        _UpdateBottomPanel();
    }

    // 更新左侧
    private void _UpdateLeftPanel()
    {

        UserInfo userInfo = ProxyUser.Instance.RecLogin.UserInfo;

        int curVipLv = userInfo.VipLv;
        // When the player is at the top level this equals curVipLv, which the check further down
        // treats as max level.
        int targetVipLv = ProxyVip.Instance.NextVipLv;
        m_CurVipLbl.text = ProxyVip.Instance.GetVipLvDescribe2(curVipLv,string.Empty);

        // The dialog follows the browsed level rather than the player's own; HaveIp picks which of
        // the two tip texts is used.
        if (ConfigManager.Instance.HaveIp)
        {
            m_DialogLbl.text = DataManager.VipData[_curShowVipLv].Privilege_Tip;
        }
        else
        {
            m_DialogLbl.text = DataManager.VipData[_curShowVipLv].Privilege_Tip_NoIp;
        }

        // 根据最大的vip等级求还差多少可以充值到下一个等级
        VipData vipData = DataManager.VipData[targetVipLv];
        m_VipExpProgressLbl.text = string.Format("{0}/{1}", userInfo.VipExp, vipData.Exp);   // 当前累积金额/升级所需金额
        // Float ratio of accumulated exp to the next level's requirement, e.g. VipExp 300 of Exp
        // 500 gives 0.6.
        m_VipExpSlider.value = userInfo.VipExp * 1.0f / vipData.Exp;


        // At the top level the continue-charge hint is hidden, while the progress label and slider
        // above are still filled.
        if (curVipLv == targetVipLv)   // 满级
        {
            m_ContinueChargeRoot.SetActive(false);
        }
        else
        {
            m_ContinueChargeRoot.SetActive(true);
            // Remaining exp converted to a gold amount, e.g. Exp 500 minus VipExp 300 leaves 200
            // exp, which ConvertVipExpToGold turns into the shown number.
            int needToChargeVipExp = vipData.Exp - userInfo.VipExp;
            int nowContinueCharge = ProxyVip.Instance.ConvertVipExpToGold(needToChargeVipExp);

            m_ContinueChargeNumLbl.text = nowContinueCharge.ToString();

            m_TargetVipLbl.text = string.Format("[634037]即可升级到[A12828]{0}[-][-]", ProxyVip.Instance.GetVipLvDescribe2(ProxyVip.Instance.NextVipLv,string.Empty));
        }
         //刷新吉祥物
        string mascot = DataManager.VipData[_curShowVipLv].GiftShow_Privilege;

        // Every cached WuGong object is hidden first, so after switching levels only the current
        // mascot's object can be visible.
        _HideAllWuGong();

        // The path text picks the display: a CharUpperBody path uses the 2D sprite, mirrored by
        // the -1 x scale, while a WuGong path uses a pooled object; any other path leaves the
        // sprite as it was and all WuGong objects hidden.
        if (mascot.Contains("CharUpperBody"))
        {
            m_MascotSprite.gameObject.SetActive(true);
            m_MascotSprite.sprite2D = Common.GetSpriteFromResources(mascot);
            m_MascotSprite.transform.localScale = new Vector3(-1, 1, 1);
        }
        else if (mascot.Contains("WuGong"))
        {
            m_MascotSprite.gameObject.SetActive(false);
            if (!m_WuGongCacheDic.ContainsKey(mascot))
            {
                // On the first visit the object is borrowed, parented under the mascot root, its
                // scale and position reset, and its layer set through WuXueIcon; later visits only
                // reactivate the cached object.
                GameObject wugong = PoolManager.Instance.BorrowResource(mascot);
                wugong.transform.parent = m_MascotRoot.transform;
                wugong.transform.localScale = Vector3.one;
                wugong.transform.localPosition = Vector3.zero;
                wugong.GetComponent<WuXueIcon>().SetLayer(30);
                m_WuGongCacheDic.Add(mascot, wugong);
            }
            else
            {
                m_WuGongCacheDic[mascot].gameObject.SetActive(true);
            }
        }

     
    }

    /// <summary>
    /// Only deactivates; the objects stay cached for reuse.
    /// </summary>
    private void _HideAllWuGong()
    {
        Dictionary<string, GameObject>.Enumerator enumerator = m_WuGongCacheDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            enumerator.Current.Value.SetActive(false);
        }
    }

    /// <summary>
    /// Returns each object to the pool under its path key, then empties the dictionary so that no
    /// entry still points at a returned object.
    /// </summary>
    private void _ClearWuGongCache()
    {
        var enumerator = m_WuGongCacheDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var p = enumerator.Current;
            PoolManager.Instance.ReturnResource(p.Key, p.Value);
        }
        m_WuGongCacheDic.Clear();
    }


    /// <summary>
    /// Builds the open-privilege data for the browsed level, sizes and fills the rows, initialises
    /// the fixed VipItems, then sorts all rows and applies that order to the grid's children before
    /// Reposition.
    /// </summary>
    private void _UpdateMiddlePanel()
    {
        _UpdateVipOpenFuncDataList(_curShowVipLv);
        _UpdateVipFuncOpenItems();
        m_CurShowVipLbl.text = _curShowVipLv.ToString();
        for (int i = 0, count = VipItems.Count; i < count; i++)
        {
            VipItems[i].Init(_curShowVipLv);
        }

        // 特权功能开放条目加入全部列表中
        _totalVipDescribeList.Clear();
        _totalVipDescribeList.AddRange(m_VipFuncOpenItems);
        _totalVipDescribeList.AddRange(VipItems);
        // List.Sort uses CompareTo, ascending by m_SortIndex, e.g. refresh rows keep their
        // VipRefreshType value, an open-privilege row with Id 3 gets 1003, and hidden rows at
        // 10000 go last; rows with equal indices keep no guaranteed order.
        _totalVipDescribeList.Sort();
        for (int i = 0, count = _totalVipDescribeList.Count; i < count; i++)
        {
            // Sibling order is set from the sorted list so the grid lays out children in that
            // sequence.
            _totalVipDescribeList[i].transform.SetSiblingIndex(i);
        }
        m_PrivilegeGrid.Reposition();

    
    }


    // 更新指定Vip等级的VipOpenData列表
    private void _UpdateVipOpenFuncDataList(int vipLv)
    {
        // Kept only entries whose VipOpenLv equals the level exactly, so the list holds privileges
        // opened at that level, not everything available up to it.
        if (m_VipOpenDataList == null)
        {
            m_VipOpenDataList = new List<VipOpenData>();
        }
        m_VipOpenDataList.Clear();
        for (int i = 0, count = DataManager.VipOpenData.Count; i < count; i++)
        {
            if (vipLv == DataManager.VipOpenData[i].VipOpenLv)
            {
                m_VipOpenDataList.Add(DataManager.VipOpenData[i]);
            }
        }
    }

    // 更新Vip功能开放条目
    private void _UpdateVipFuncOpenItems()
    {
        if (m_VipFuncOpenItems == null)
        {
            m_VipFuncOpenItems = new List<VipDecribeItem>();
        }

        // Grows the row pool on demand: with 2 rows and 5 data entries, 3 rows are instantiated;
        // when fewer are needed the extra rows stay and are hidden below.
        int count = m_VipFuncOpenItems.Count;
        int dataCount = m_VipOpenDataList.Count;
        if (count < dataCount)
        {
            if (m_PrivilegePrefObj == null)
            {
                // The prefab is loaded once and kept for later growth.
                m_PrivilegePrefObj = GameRunningData.Instance.Load(m_PrivilegePrefPath);
            }
            for (int i = 0, num = dataCount - count; i < num;i++ )
            {
                var go = UnityEngine.Object.Instantiate(m_PrivilegePrefObj) as GameObject;
                go.transform.SetParent(m_PrivilegeGrid.transform);
                go.transform.localScale = UnityEngine.Vector3.one;
                m_VipFuncOpenItems.Add(go.GetComponent<VipDecribeItem>());
            }

        }

        // 加载数据
        for (int i = 0, count2 = m_VipFuncOpenItems.Count; i < count2; i++ )
        {
            if (i < dataCount)
            {
                m_VipFuncOpenItems[i].Init(m_VipOpenDataList[i]);
            }
            else
            {
                // The cast selects the VipOpenData overload, which hides the row and gives it the
                // last sort index.
                m_VipFuncOpenItems[i].Init((VipOpenData)null);
            }
        }
    }

    private void _UpdateBottomPanel()
    {
        _giftData = ProxyVip.Instance.GetGiftBagData(_curShowVipLv);
        // The buy entry is looked up only when a gift bag exists for the browsed level.
        _buyData = _giftData == null ? null : DataManager.GetBuyDataByID(_giftData.BuyId);

        if (_giftData == null)
        {
            m_BottomRoot.SetActive(false);
        }
        else
        {
            m_BottomRoot.SetActive(true);

            List<NewItemStruct> itemList = SplitUtils.Instance.ParseToNewItemStructList(_giftData.Reward, false);
            int count = itemList.Count;
            count = Mathf.Min(count, _maxShowCount);

            // The gift slots are created only on the first draw and reused after that.
            if (_giftItemList == null || _giftItemList.Count == 0)
            {
                UnityEngine.Object prefab = GameRunningData.Instance.Load(_giftItemPath);
                for (int i = 0; i < _maxShowCount; i++)
                {
                    _giftItemList.Add((UnityEngine.Object.Instantiate(prefab) as GameObject).GetComponent<NewItem3>());
                    _giftItemList[i].transform.parent = m_Grid.transform;
                }
            }
            m_Grid.Reposition();
            for (int i = 0; i < _maxShowCount; i++)
            {
                // Unused slots are scaled to zero instead of being deactivated; used slots get
                // m_ItemScale and are reactivated if they were inactive.
                if (i >= count)
                {
                    _giftItemList[i].transform.localScale = Vector3.zero;
                }
                else
                {
                    _giftItemList[i].Init((int)itemList[i].id, (int)itemList[i].num);
                    _giftItemList[i].transform.localScale = m_ItemScale;
                    if (!_giftItemList[i].gameObject.activeSelf)
                    {
                        _giftItemList[i].gameObject.SetActive(true);
                    }
                }
            }

            // 剩余购买数量
            int leftNum = ProxyVip.Instance.GetVipGiftBagLeftBuyCount(_giftData.Id);
            bool canBuy = leftNum > 0;
            m_OriPriceLbl.text = _buyData.GoldCost.ToString();
            // The small offset keeps float error from truncating one gold too low, e.g. GoldCost
            // 100 with Discount 0.7 may compute as 69.99999, which becomes 70 only with the
            // offset.
            int nowPrice = (int)(_buyData.GoldCost * _giftData.Discount+0.0001f);
            m_NowPriceLbl.text = nowPrice.ToString();
            if (canBuy)
            {
                // The discount is shown as a tenths figure, truncated, e.g. Discount 0.8 gives 8.
                m_BuyBtnLbl.text = string.Format("[fff182]{0}折[-]购买", (int)(_giftData.Discount * 10));
                m_BuyBtnBG.color = Color.white;
                m_BuyBtnCol.enabled = true;
            }
            else
            {
                // Sold out: the label changes, the background darkens and the collider is disabled
                // so the button takes no clicks.
                m_BuyBtnLbl.text = "已购买";
                m_BuyBtnBG.color = Color.black;
                m_BuyBtnCol.enabled = false;
            }
        }
    }

    // 更新左、右边的按钮
    private void _UpdateLeftAndRightBtn()
    {
        // The right arrow's limit comes from the player's own level's MaxShowPriVipLv, the left
        // one from ProxyVip.MinVipLv; neighbour labels are written even when an arrow is hidden.
        int maxVipLv = DataManager.VipData[ProxyUser.Instance.RecLogin.UserInfo.VipLv].MaxShowPriVipLv;
        m_LeftBtnRoot.SetActive(_curShowVipLv > ProxyVip.Instance.MinVipLv);
        m_RightBtnRoot.SetActive(_curShowVipLv < maxVipLv);

        m_LeftVipLbl.text = ProxyVip.Instance.GetVipLvDescribe2(_curShowVipLv - 1,string.Empty);
        m_RightVipLbl.text = ProxyVip.Instance.GetVipLvDescribe2(_curShowVipLv + 1,string.Empty);
    }

    public override void End()
    {
        base.End();
        // Hands the cached WuGong objects back to the pool as the HUD ends.
        _ClearWuGongCache();
    }

    public void Invoke_OpenChargePanel()
    {
        // Passes this HUD's type to the recharge panel call.
        ProxyVip.Instance.OpenVipRechargePanel(global::HudType.HudVipDetail);
    }

    // 购买礼包
    public void Invoke_Buy()
    {
        if (_giftData == null)
        {
            PG.PGDebug.LogError("_giftData == null");
            return;
        }

        BuyData buyData = DataManager.GetBuyDataByID(_giftData.BuyId);
        // Same price formula as the bottom panel, recomputed from freshly looked-up buy data.
        int nowGoldCost = (int)(buyData.GoldCost * _giftData.Discount + 0.0001F);

        int leftCount = ProxyVip.Instance.GetVipGiftBagLeftBuyCount(_giftData.Id);
        if (leftCount <= 0)
        {
            HudTips.Instance.PlayTip("已达限购次数");
            return;
        }

        // When the player's level is below the gift's requirement, the offered gold covers the exp
        // still missing to reach the browsed level, e.g. Exp 1000 minus VipExp 600 leaves 400 exp
        // to convert; Invoke_Buy is handed to the opened HUD.
        if (ProxyUser.Instance.RecLogin.UserInfo.VipLv < ProxyVip.Instance.GetGiftNeedLvByGiftID(_giftData.Id))
        {
            string str = string.Format("VIP等级不足，是否提升至VIP{0}", _curShowVipLv.ToString());
            
            HudBuyGoldOrSilver hud = HudManager.Instance.OpenHud(global::HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
            int vipLvExp = DataManager.VipData[_curShowVipLv].Exp;
            int leftVipExp = vipLvExp - ProxyUser.Instance.RecLogin.UserInfo.VipExp;  // 还需多少VIP经验可以达到当前查看的VIP等级
            int needGold = ProxyVip.Instance.ConvertVipExpToGold(leftVipExp);
  
            hud.SetData(1, needGold, SystemType.VipShop, Invoke_Buy,str); // 提示买到能开启VIP等级礼包
            return;
        }

        // Not enough gold: the shortfall, price minus current gold, is offered with Invoke_Buy
        // handed over in the same way.
        if (ProxyUser.Instance.RecLogin.UserInfo.Gold < nowGoldCost)
        {
            HudBuyGoldOrSilver hud = HudManager.Instance.OpenHud(global::HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
            hud.SetData(1, nowGoldCost - ProxyUser.Instance.RecLogin.UserInfo.Gold, SystemType.VipShop, Invoke_Buy);
            return;
        }

        ProxyVip.Instance.ReqBuyVipGiftBag(_giftData.Id);

        // The consumption map holds the price under key 1; the reward map sums slot contents by
        // ID, skipping ID 0 and merging duplicates, e.g. two slots of ID 5 holding 10 and 20 give
        // 30.
        Dictionary<int, int> changeItemDic = new Dictionary<int, int>();
        Dictionary<int, int> consumeItemDic = new Dictionary<int, int>();
        consumeItemDic.Add(1, nowGoldCost);
        for (int i = 0; i < _giftItemList.Count;i++ )
        {
            if (_giftItemList[i].m_ID == 0)
            {
                continue;
            }
            if (!changeItemDic.ContainsKey(_giftItemList[i].m_ID))
            {
                changeItemDic.Add(_giftItemList[i].m_ID, _giftItemList[i].m_Num);
            }
            else
            {
                changeItemDic[_giftItemList[i].m_ID] += _giftItemList[i].m_Num;
            }
        }

        ProxyUser.Instance.ExChangeItemTip = "Vip礼包";
        
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.VIP礼包, SourceGetChineseType.VIP礼包, SourceUseChineseType.VIP礼包, SourceUseChineseType.VIP礼包, consumeItemDic, changeItemDic, 1, false,this.BuyGiftSuccessCallback);

    }

    /// <summary>
    /// After a successful exchange the upgrade panel opens and the whole detail screen is redrawn
    /// with the new state.
    /// </summary>
    private void BuyGiftSuccessCallback()
    {
        ProxyVip.Instance.OpenVipUpgradePanel(true);
        ShowVipDetailPanel();
    }



    // 向上查看vip特权
    public void Invoke_LeftVipPrevilege()
    {
        // Clamped at MinVipLv; the redraw runs only when the level actually changes.
        int newVipLv = Mathf.Max(ProxyVip.Instance.MinVipLv, _curShowVipLv - 1);   // 不低于最小等级
        if (_curShowVipLv != newVipLv)
        {
            _curShowVipLv = newVipLv;
            ShowVipDetailPanel();
        }

    }

    // 向下查看vip特权
    public void Invoke_RightVipPrevilege()
    {
        // Clamped at ProxyVip.MaxVipLv, with the same change-only redraw.
        int newVipLv = Mathf.Min(ProxyVip.Instance.MaxVipLv, _curShowVipLv+1);
        if (_curShowVipLv != newVipLv)
        {
            _curShowVipLv = newVipLv;
            ShowVipDetailPanel();
        }
    }



}


/// <summary>
/// One privilege row that is filled either from refresh data for a VIP level or from a VipOpenData
/// entry; both Init paths set m_SortIndex, which CompareTo uses for ordering.
/// </summary>
public class VipDecribeItem : MonoBehaviour, IComparable<VipDecribeItem>
{
    public UILabel                      Content,Additon;
    public VipRefreshType               VipRefreshType;                     // VIP刷新类型  
    public int                          m_SortIndex;                        // 排序用的序号ID
    private int                         _lastIndex = 10000;                  // 排在最后面的一个：不符合条件的
    private int                         _vipOpenFuncSortIndexBegin = 1000;   // Vip开放功能描述序号起始



    // Vip优先级 + fixedInex 来排序
    public void Init(int vipLv)
    {
        // The default sort key is the enum value; if no refresh data matches, the text and active
        // state keep whatever the previous Init left.
        m_SortIndex = (int)(VipRefreshType);
        foreach (VipRefreshData data in DataManager.VipRefreshData)
        {
            // A row changes only when all three conditions hold; since the loop never breaks, the
            // last matching entry wins.
            if (!string.IsNullOrEmpty(data.SpecialAwards) 
                && data.VipLv == vipLv
                && data.VipRefreshType == VipRefreshType)
            {
                // 是否显示在Vip描述界面
                if (!data.IsShowSpecial)
                {
                    // Rows that should not be shown get the last-place index, so they sort after
                    // all visible rows.
                    m_SortIndex = _lastIndex;   // 排到最后
                }
                this.gameObject.SetActive(data.IsShowSpecial);

                Content.text = data.SpecialAwards;
                Additon.text = "+" + data.AddCount.ToString() + "次";
            }
        }
    }


    public void Init(VipOpenData openData)
    {
        if (openData == null)
        {
            gameObject.SetActive(false);
            m_SortIndex = _lastIndex;
            return;
        }

        gameObject.SetActive(true);
        // Offset by 1000 so that open-privilege rows follow the refresh rows, ordered among
        // themselves by Id.
        m_SortIndex = _vipOpenFuncSortIndexBegin + openData.Id;
        Content.text = openData.PrivilegeDescribe;
        Additon.text = string.Empty;
    }

    public int CompareTo(VipDecribeItem rhs)
    {
        return m_SortIndex.CompareTo(rhs.m_SortIndex);
    }
}
