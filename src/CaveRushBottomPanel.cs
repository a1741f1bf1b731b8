/*
 * Drives the bottom strip of the cave-rush screen. The left side shows the current fighting hero's
 * card, name, power and an animated HP bar. The right side shows the mopping state, the coin and
 * reset counts, the reward multiplier and the next floor-reward box. Init1 must run before Init,
 * and CurBattleXiaKe must be given a hero first, because Init refreshes the left side without a
 * null check. AddListener and ReleaseListener subscribe and unsubscribe the same set of broadcast
 * handlers. Ending a run with NormalBack, _DeadBack or a successful _EscortBack requests package
 * rewards scaled by a discount times the multiplier, plays fireworks, then requests a reset.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 剑冢：底栏面板
/// </summary>
public class CaveRushBottomPanel : MonoBehaviour
{
    // 数据
    private CaveRushXiaKeData m_CurBattleXiaKe;
    /// <summary>
    /// Looked up by card id every time CurBattleXiaKe is set, and passed to the card widget when
    /// the left side refreshes.
    /// </summary>
    private CharacterData m_CurCharacterData;

    // 左下角UI
    private Card m_CurCard;
    /// <summary>
    /// Set by Init1; used to reach the hero selection panels and the middle panel's firework
    /// animators.
    /// </summary>
    private HudCaveRush m_HudCaveRush;
    public UILabel m_NameLbl;
    public UILabel m_HPLbl;
    public UILabel m_ZDLLbl;
    public UI2DSprite m_HPSprite;
    public Transform m_HeadIconPosTrans;
    /// <summary>
    /// Applied once, when the pooled card is first created.
    /// </summary>
    private Vector3 m_CardScale = new Vector3(1.1f, 1.1f, 1f);
    /// <summary>
    /// HP bar width is m_MinHPWidth + round(percent × m_DeltaHPWidth), so it ranges from 14 at 0%
    /// to 144 at 100%; for example, 50% gives 14 + 65 = 79.
    /// </summary>
    private int m_DeltaHPWidth = 130;
    private int m_MinHPWidth = 14;

    // 正在探索中的 “包袱” UI
    public CaveRushPackagePanel m_CaveRushPackagePanel;

    /// <summary>
    /// One dialog shared by the next-layer hint, the end-of-run prompt and the floor-box preview;
    /// each Init call replaces what the previous caller set.
    /// </summary>
    public ConfirmPanel m_CaveRushConfirmPanel;

    // 右下角UI
    private int m_OriMopBtnPanelDepth;
    public GameObject m_FloorRewardRoot;
    public UILabel m_MopCoinLbl;
    public UILabel m_ResetCountLbl;
    public UILabel m_MopStateLbl;
    public BuyItemPanel m_CaveRushBuyMopCoinPanel;
    public UIPanel m_MopBtnPanel;
    public UIPanel m_MopMaskPanel;
    public UILabel m_FloorLbl;
    public UILabel m_MultipleLbl;
    public Animation m_FloorBoxAnim;
    public Transform m_FloorBox;
    public Transform m_FloorBoxTransRoot;
    public Transform m_FloorBoxCenterPosTrans;      // 以中心点做锚点，做左右偏移
    public Transform m_DefaultFloorBoxPosTrans;
    public Transform m_FloorBoxLblPosTrans;
    public GameObject m_IconMopBG;
    /// <summary>
    /// Elements are hidden by moving them here rather than by deactivating them (the mop mask and
    /// the centre box anchor).
    /// </summary>
    private Vector3 m_OutOfScreenPos = new Vector3(10000f, 10000f, 10000f);
    /// <summary>
    /// Next unclaimed floor reward from CaveRushUtils.GetNextFloorData; null means none is left,
    /// and the reward root is hidden.
    /// </summary>
    private CaveFloorRewardsData m_NextFloorRewardData;
    /// <summary>
    /// Set by _ForceShowFloorBoxUI so that the next Invoke_FloorBox claims the box at once instead
    /// of opening the preview dialog; Invoke_FloorBox clears it on every path.
    /// </summary>
    private bool m_DirectGetFloorBox;

    // 强制显示宝箱动画，完成动画后执行回调
    private System.Action m_ForceFloorBoxCallback;

    /// <summary>
    /// 初始化1
    /// </summary>
    /// <param name="hudCaveRush"></param>
    public void Init1(HudCaveRush hudCaveRush)
    {
        m_HudCaveRush = hudCaveRush;
        // Starts with the shared dialog closed so no earlier content shows.
        m_CaveRushConfirmPanel.ClosePanel();
    }


    public void Init()
    {
        // The panel is activated before its contents are built.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // The left side reads m_CurBattleXiaKe directly, so the setter must already have been
        // called.
        _InitBottomLeftInfo();
        _InitBottomRightInfo();
    }

    public CaveRushXiaKeData CurBattleXiaKe
    {
        get { return m_CurBattleXiaKe; }
        set
        {
            m_CurBattleXiaKe = value;
            // The value must be non-null, because its card info is read straight away to fetch the
            // matching character data.
            m_CurCharacterData = DataManager.CharacterData.GetObject(m_CurBattleXiaKe.m_CardInfo.CardId);
            _UpdateBottomLeftUI();
        }
    }

    public void AddListener()
    {
        // Each registration has a matching release in ReleaseListener with the same message,
        // generic type and handler; add or remove them in pairs.
        Broadcast.BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.CAVE_RUSH_REFRESH_MOP_STATE.ToString(), _OnRefreshMopState);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_OPEN_GAME_OVER_PANEL.ToString(), _OnShowGameOverPanel);
        Broadcast.BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.CAVE_RUSH_HINT_BEFORE_GO_TO_NEXT_LAYER.ToString(), _OnShowHintBeforeGoToNextLayer);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_FLOOR_REWARD.ToString(), _OnGetFloorReward);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_UPDATE_FLOOR_UI.ToString(), _UpdateFloorRewardUI);
        Broadcast.BroadcastMsg.Instance.AddListener<System.Action>(MSG_HUD.CAVE_RUSH_FORCE_SHOW_FLOOR_BOX.ToString(), _ForceShowFloorBoxUI);
        m_CaveRushConfirmPanel.AddListener();
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.CAVE_RUSH_REFRESH_MOP_STATE.ToString(), _OnRefreshMopState);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_OPEN_GAME_OVER_PANEL.ToString(), _OnShowGameOverPanel);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.CAVE_RUSH_HINT_BEFORE_GO_TO_NEXT_LAYER.ToString(), _OnShowHintBeforeGoToNextLayer);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_FLOOR_REWARD.ToString(), _OnGetFloorReward);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_UPDATE_FLOOR_UI.ToString(), _UpdateFloorRewardUI);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<System.Action>(MSG_HUD.CAVE_RUSH_FORCE_SHOW_FLOOR_BOX.ToString(), _ForceShowFloorBoxUI);
        m_CaveRushConfirmPanel.ReleaseListener();
    }

    /// <summary>
    /// 8-1版本改版：无限次数扫荡，功能取消
    /// </summary>
    private void _OnShowBuyMopCoinPanel()
    {
        // Opens the shared buy panel for the mop coin item type.
        m_CaveRushBuyMopCoinPanel.Init(ItemType.CaveRushMopCoin, 1);
    }

    private void _OnRefreshMopState(bool isMopping)
    {
        // true switches the bottom right to the mopping layout and false restores the normal one;
        // _InitBottomRightInfo also calls this with false to reset the layout.
        if (isMopping)
        {
            _OnStartMop();
        }
        else
        {
            _OnEndMop();
        }
    }

    /// <summary>
    /// Runs on the game-over broadcast. HP is zeroed and redrawn and mopping is ended before the
    /// end-of-run dialog opens.
    /// </summary>
    private void _OnShowGameOverPanel()
    {
        // 当前侠客的总兵量设置为0
        m_CurBattleXiaKe.CurHPPercent = 0;
        // 更新UI
        this.UpdateCharacterHP();
        // 剑冢扫荡：重置标记
        Singleton<CaveRushMopUtils>.Instance.EndMopping();
        // 兵量耗光，剑冢探索结束，弹窗并领取奖励
        this.Invoke_GetRewardsBack();
    }

    /// <summary>
    /// 进入下一层之前弹出继续挑战的提示框
    /// </summary>
    /// <param name="isMopping"></param>
    private void _OnShowHintBeforeGoToNextLayer(bool isMopping)
    {
        // The current layer is the key into the layer table; its LevelReward string is split on
        // '|' and ';' into items, then merged into a dictionary for the dialog's reward display.
        var layerID = (int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer;
        var layerData = DataManager.CaveRushData.GetObject(layerID);
        var items = Singleton<SplitUtils>.Instance.ParseToNewItemStructArr(layerData.LevelReward, '|', ';');
        var dic = Common.ConvertItemCollectionToDic(items);
        // While mopping no dialog appears. The next-layer animation and request are issued inside
        // the reward callback, so they happen only after the rewards response returns.
        if (isMopping)
        {
            CaveRushReqUtils.Instance.ReqAddRewardsToPackage(layerID, delegate (List<NewItemStruct> itemsList)
            {
                var panel = HudManager.Instance.OpenHud(HudType.HudAwardsPanel) as HudAwardsPanel;
                panel.AddItems(itemsList);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_PLAY_GOTO_NEXT_LAYER_ANIM.ToString());
                // OnGotoNextLayer is the completion callback, so the mopping utility carries on
                // once the layer changes.
                CaveRushReqUtils.Instance.ReqCaveRushGotoNextLayer(Singleton<CaveRushMopUtils>.Instance.OnGotoNextLayer);
            });
        }
        else
        {
            // The mop mask is moved off-screen while the dialog is open; the confirm action puts
            // it back only if mopping is still active at that moment.
            m_MopMaskPanel.transform.localPosition = m_OutOfScreenPos;
            // The loss shown is (1 − m_DeadRewardsDiscount) × 100; for example, a discount of 0.3
            // shows 70%.
            m_CaveRushConfirmPanel.Init(string.Format("[634037]结束：\n[sup]结束本次探索，获得100%当前探索奖励[/sup]\n继续：\n[sup]领取奖励并继续探索，但一旦所有侠客阵亡将会损失[A12828]{0}%[-]的所获[/sup][-]", (1 - CaveRushUtils.m_DeadRewardsDiscount) * 100), "继续探索", string.Empty, dic, () =>
            {
                if (Singleton<CaveRushMopUtils>.Instance.IsMopping)
                {
                    m_MopMaskPanel.transform.localPosition = Vector3.zero;
                }
                // Here the next-layer request and animation broadcast are issued right after the
                // reward request, without waiting for its callback.
                CaveRushReqUtils.Instance.ReqAddRewardsToPackage(layerID, delegate (List<NewItemStruct> itemsList)
                {
                    var panel = HudManager.Instance.OpenHud(HudType.HudAwardsPanel) as HudAwardsPanel;
                    panel.AddItems(itemsList);
                });
                CaveRushReqUtils.Instance.ReqCaveRushGotoNextLayer(Singleton<CaveRushMopUtils>.Instance.OnGotoNextLayer);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_PLAY_GOTO_NEXT_LAYER_ANIM.ToString());
            }, NormalBack, () =>
            {
                if (isMopping)
                {
                    Singleton<CaveRushMopUtils>.Instance.IsMopping = false;
                }
            }
            , "继续", "结束"
            , ConfirmPanel.BtnPosType.Confirm_Right, () => { Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_CONFIRM_PANEL_REFRESH_REWARDS_INFO.ToString()); }
            , true, true);
        }
    }

    /// <summary>
    /// 初始化左下角信息
    /// </summary>
    private void _InitBottomLeftInfo()
    {
        _UpdateBottomLeftUI();
    }

    private void _UpdateBottomLeftUI()
    {
        // The card is borrowed from the pool only once, parented to the head anchor and given its
        // click handler; later refreshes reuse it.
        if (m_CurCard == null)
        {
            var go = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/CaveRushCard", 0, CacheResType.None, true);
            go.transform.parent = m_HeadIconPosTrans;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = m_CardScale;
            m_CurCard = go.GetComponent<Card>();
            // The first child of the card carries the UIEventTrigger; its click list is cleared
            // first so that only _ClickCardIconCallback fires.
            var btnTrans = m_CurCard.transform.GetChild(0);
            var eventTrigger = btnTrans.GetComponent<UIEventTrigger>();
            eventTrigger.onClick.Clear();
            eventTrigger.onClick.Add(new EventDelegate(_ClickCardIconCallback));

        }
        var cardInfo = m_CurBattleXiaKe.m_CardInfo;
        m_CurCard.Init(m_CurCharacterData, cardInfo.CardStar, cardInfo.WeaponId, cardInfo.SkinId, 0);
        // 名字
        m_NameLbl.text = Common.GetNameByIp(cardInfo.CardId);
        // 战斗力
        m_ZDLLbl.text = m_CurBattleXiaKe.m_ZDL.ToString();


        UpdateCharacterHP();
    }

    // 更新兵量和血条
    public void UpdateCharacterHP()
    {
        // This guards only the hero; m_CurCard must also exist, and it is created by
        // _UpdateBottomLeftUI.
        if (m_CurBattleXiaKe == null)
        {
            return;
        }
        // The label value is clamped to [0, Health]; for example, CurHPAbsolute −20 with Health
        // 500 shows "0/500".
        int hp = Mathf.Clamp(m_CurBattleXiaKe.CurHPAbsolute, 0, m_CurBattleXiaKe.Health);
        // 兵量
        m_HPLbl.text = string.Format("{0}/{1}", hp, m_CurBattleXiaKe.Health);
        // 个人血条
        int lastWidth = m_HPSprite.width;
        // Uses the percent, clamped to 0..1, rather than the absolute HP; for example, 0.25 gives
        // 14 + round(32.5) = 14 + 32 = 46, since Mathf.Round rounds halves to even.
        int width = m_MinHPWidth + (int)Mathf.Round(Mathf.Clamp01(m_CurBattleXiaKe.CurHPPercent) * m_DeltaHPWidth);
        // Tweens the sprite width from its width before this call to the new width over one
        // second.
        DOTween.To(() => lastWidth, (w) => { m_HPSprite.width = w; }, width, 1f);
        // Death is judged by absolute HP ≤ 0, and a dead hero's icon is tinted black.
        bool isDead = m_CurBattleXiaKe.CurHPAbsolute <= 0;
        Color color = isDead ? Color.black : Color.white;
        m_CurCard.SetIconColor(color);
    }

    /// <summary>
    ///  当某个角色掉血之后，更新兵量条信息
    /// </summary>
    public void OnCharacterHPChanged()
    {
        UpdateCharacterHP();
    }

    // 点击卡牌图标回调
    private void _ClickCardIconCallback()
    {
        // Before the battle list is confirmed, clicking opens the lineup selection; after it is
        // confirmed, clicking opens the panel that switches the current hero.
        if (!(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleListConfirmed))
        {
            m_HudCaveRush.m_CaveRushChuZhanXiaKePanel.Init(null);
            m_HudCaveRush.m_CaveRushChuZhanXiaKePanel.OpenPanel();
        }
        else
        {
            m_HudCaveRush.m_CaveRushChangeCurrentXiaKePanel.Init(null);
        }
    }

    // 初始化右下角信息
    private void _InitBottomRightInfo()
    {
        // The depth is read before the forced non-mopping reset below, so the value restored later
        // is the panel's own depth.
        if (m_OriMopBtnPanelDepth == 0)
        {
            m_OriMopBtnPanelDepth = m_MopBtnPanel.depth;
        }
        _OnRefreshMopState(false);

        // Reloads the next floor reward before the right-side labels are redrawn.
        m_NextFloorRewardData = CaveRushUtils.GetNextFloorData();
        _UpdateBottomRightUI();
    }

    private void _ResetFloorBoxAnim()
    {
        // Re-parents the box root to its default anchor and resets the box transform, undoing any
        // offsets left by the box animation or by centring.
        m_FloorBoxTransRoot.parent = m_DefaultFloorBoxPosTrans;
        m_FloorBoxTransRoot.localPosition = Vector3.zero;
        m_FloorBox.localPosition = Vector3.zero;
        m_FloorBox.localScale = Vector3.one;
        m_FloorBox.localRotation = Quaternion.identity;
    }

    private void _UpdateFloorRewardUI()
    {
        if (m_NextFloorRewardData == null)
        {
            m_FloorRewardRoot.SetActive(false);
            return;
        }
        m_FloorRewardRoot.SetActive(true);
        var myFloor = (int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer;
        var needFloor = m_NextFloorRewardData.MinFloor;
        string needFloorColor = "[A12828]";
        string curFloorColor = "[BCFFEE]";
        // The animation is stopped and the box reset first, so a box that was playing cannot stay
        // displaced; the animation is turned back on only when the floor is reached.
        m_FloorBoxAnim.enabled = false;
        _ResetFloorBoxAnim();
        // Reached when the current layer is at least MinFloor; the current-floor number then turns
        // to the reached colour.
        if (myFloor >= needFloor)
        {
            m_FloorBoxAnim.enabled = true;
            needFloorColor = "[0C4530]";
        }
        // Argument order is colour, current floor, needed floor, second colour; for example, floor
        // 7 of 10 gives "[A12828]7[-][BCFFEE]/10".
        m_FloorLbl.text = string.Format("{0}{1}[-]{3}/{2}", needFloorColor, myFloor, needFloor, curFloorColor);
    }

    /// <summary>
    /// Moves the box between a centre anchor (label at x −24) and its default anchor (label at x
    /// −43, centre anchor sent off-screen).
    /// </summary>
    private void SetFloorBoxPos(bool isCenter)
    {
        var floorBoxLblPos = m_FloorBoxLblPosTrans.localPosition;
        if (isCenter)
        {
            m_FloorBoxTransRoot.parent = m_FloorBoxCenterPosTrans;
            m_FloorBoxTransRoot.localPosition = Vector3.zero;
            m_FloorBoxCenterPosTrans.localPosition = Vector3.zero;
            m_FloorBoxLblPosTrans.localPosition = new Vector3(-24, floorBoxLblPos.y, floorBoxLblPos.z);
            // Turning the object off and then on re-runs OnDisable and OnEnable on it and its
            // children, so anything set up on enable starts again at the new position.
            m_FloorBoxCenterPosTrans.gameObject.SetActive(false);
            m_FloorBoxCenterPosTrans.gameObject.SetActive(true);
        }
        else
        {
            m_FloorBoxTransRoot.parent = m_DefaultFloorBoxPosTrans;
            m_FloorBoxTransRoot.localPosition = Vector3.zero;
            m_FloorBoxCenterPosTrans.localPosition = m_OutOfScreenPos;
            m_FloorBoxLblPosTrans.localPosition = new Vector3(-43f, floorBoxLblPos.y, floorBoxLblPos.z);
            // Toggles only when the root is already active, so an inactive root stays inactive.
            if (m_FloorBoxTransRoot.gameObject.activeSelf)
            {
                m_FloorBoxTransRoot.gameObject.SetActive(false);
                m_FloorBoxTransRoot.gameObject.SetActive(true);
            }
        }
    }

    private void _ForceShowFloorBoxUI(System.Action action)
    {
        // Clears any earlier callback so that a stale one cannot be passed to the claim request.
        m_ForceFloorBoxCallback = null;
        bool isMopping = Singleton<CaveRushMopUtils>.Instance.IsMopping;
        // If a reward is ready, the box is centred and marked for a direct claim. While mopping,
        // the claim fires by itself after 0.8 s and receives the action; otherwise it waits for a
        // tap and the action is not kept.
        if (CaveRushUtils.CheckHasFloorRewardToGet())
        {
            SetFloorBoxPos(true);
            m_DirectGetFloorBox = true;
            if (isMopping)
            {
                m_ForceFloorBoxCallback = action;
                // Runs on GameRunningData.Instance, so the wait's lifetime follows that object
                // rather than this panel.
                GameRunningData.Instance.StartCoroutine(WaitTime_Do(0.8f, Invoke_FloorBox));
            }
        }
        else
        {
            // With no reward to claim, the caller's action runs at once.
            if (action != null)
            {
                action();
            }
        }
    }

    private void _UpdateBottomRightUI()
    {
        m_MopCoinLbl.text = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MopCoinNum.ToString();
        m_ResetCountLbl.text = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ResetTimes.ToString();
        // The cost count is kept at least 1 before the multiplier lookup; the corrected value is
        // written back into the shared user info, as in each end-of-run path.
        if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount <= 0)
        {
            ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount = 1;
        }
        m_MultipleLbl.text = string.Format("x{0}", CaveRushUtils.GetMultipleByTimes(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount));
        // Keeps the centre box anchor off-screen until a forced box display centres it.
        m_FloorBoxCenterPosTrans.localPosition = m_OutOfScreenPos;
        _UpdateFloorRewardUI();
    }

    public void OnRefreshMopCoin()
    {
        // Refreshes only the coin label, without touching the rest of the right side.
        m_MopCoinLbl.text = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MopCoinNum.ToString();
    }

    // 开始扫荡
    public void _OnStartMop()
    {
        m_MopStateLbl.text = "停止扫荡";
        // 解决特殊情况下，剑冢的UIPanel因depth属性被重置，导致扫荡时，点击扫荡面板的X键没有反应
        // 注意深度的设置！
        m_MopBtnPanel.depth = Mathf.Max(m_MopMaskPanel.depth + 1, 153);
        m_MopBtnPanel.sortingLayerName = "DialogUI";
        m_MopBtnPanel.sortingOrder = m_MopBtnPanel.depth;
        // Brings the mask on screen to cover the rest of the UI while mopping.
        m_MopMaskPanel.transform.localPosition = Vector3.zero;
        m_IconMopBG.SetActive(true);
    }

    // 结束扫荡
    public void _OnEndMop()
    {
        m_MopStateLbl.text = "开始扫荡";
        m_MopMaskPanel.transform.localPosition = m_OutOfScreenPos;
        // Restores the depth captured in _InitBottomRightInfo, then syncs the sorting order and
        // sets the layer back to "UI".
        m_MopBtnPanel.depth = m_OriMopBtnPanelDepth;
        m_MopBtnPanel.sortingOrder = m_MopBtnPanel.depth;
        m_MopBtnPanel.sortingLayerName = "UI";
        m_IconMopBG.SetActive(false);
    }

    public void Invoke_GetRewardsBack()
    {
        // Public entry point that opens the end-of-run prompt.
        _OpenExploreOverHintPanel();
    }

    /// <summary>
    /// 打开探索结束的提示框
    /// </summary>
    private void _OpenExploreOverHintPanel()
    {
        // 如果有侠客存活，不能完美回城
        int aliveCount = CaveRushUtils.GetAliveXiaKeSaveInfoList().Count;
        // With no survivors, the prompt offers a paid escort or a plain end. Each loss is 100 −
        // discount × 100 formatted with no decimals; for example, a discount of 0.6 shows "40".
        if (aliveCount == 0)
        {
            m_CaveRushConfirmPanel.Init(
                                                string.Format("[634037]完美结束：消耗[A12828]{0}[-]金砖，只损失[A12828]{1}%[-]的已获奖励\n结束：损失[A12828]{2}%[-]的已获奖励[-]", CaveRushUtils.m_EscortCostGold, (100f - CaveRushUtils.m_EscortRewardsDiscount * 100f).ToString("f0"), (100f - CaveRushUtils.m_DeadRewardsDiscount * 100f).ToString("f0")),
                                                "结束探索", string.Empty, null, _EscortBackNormal, _DeadBack, null
                                                , "完美结束", "结束"
                                                , ConfirmPanel.BtnPosType.Confirm_Right, _ConfirmPanelUICallback, true, true);
            // Sends the escort gold cost to the dialog so it can show the price.
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_CONFIRM_PANEL_REFRESH_COST_NUM_INFO.ToString(), 0, CaveRushUtils.m_EscortCostGold);
        }
        else
        {
            // With survivors, only the cancel button ("结束") has an action, NormalBack; the
            // continue button is given none.
            m_CaveRushConfirmPanel.Init(
                                                   string.Format("[634037]结束：\n[sup]结束本次探索，获得100%当前探索奖励[/sup]\n继续：\n[sup]可探索更多，但一旦所有侠客阵亡将会损失[A12828]{0}%[-]的所获[/sup][-]", (100f - CaveRushUtils.m_DeadRewardsDiscount * 100f).ToString("f0")),
                                                   "结束探索", string.Empty, null, null, NormalBack, null
                                                   , "继续", "结束"
                                                   , ConfirmPanel.BtnPosType.Confirm_Right, null, true, true);
        }
    }


    /// <summary>
    /// 缩小间距
    /// </summary>
    private void _ConfirmPanelUICallback()
    {
        // Zeroes the letter spacing of both button labels; used as the escort dialog's UI
        // callback.
        m_CaveRushConfirmPanel.m_ConfirmLbl.spacingX = 0;
        m_CaveRushConfirmPanel.m_CancelLbl.spacingX = 0;
    }

    private void _EscortBackNormal()
    {
        // Wraps _EscortBack and ignores its result.
        if (!_EscortBack()) return;
    }

    /// <summary>
    /// 尝试完美回城
    /// </summary>
    /// <returns></returns>
    private bool _EscortBack()
    {
        // needGold holds the player's current gold, and costGold is the escort price.
        int costGold = CaveRushUtils.m_EscortCostGold;
        int needGold = ProxyUser.Instance.RecLogin.UserInfo.Gold;
        // On a shortfall, the gold purchase HUD opens for the difference (for example, cost 50
        // with 30 held asks for 20), and nothing is requested.
        if (needGold < costGold)
        {
            var panel = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true) as HudBuyGoldOrSilver;
            panel.SetData(1, costGold - needGold, SystemType.CaveRush);
            return false;
        }
        if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount <= 0)
        {
            ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount = 1;
        }
        // Rewards are scaled by the escort discount times the multiplier for the current cost
        // count.
        CaveRushReqUtils.Instance.ReqCaveRushGetPackageRewards(CaveRushUtils.m_EscortRewardsDiscount * CaveRushUtils.GetMultipleByTimes(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount));

        // The exchange spends a single entry, keyed 1 with the cost, and gains nothing.
        var dict = new Dictionary<int, int>();
        dict.Add(1, costGold);
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.剑冢, SourceGetChineseType.剑冢, SourceUseChineseType.剑冢回城, SourceUseChineseType.剑冢回城, dict, new Dictionary<int, int>());
        _OnGetPackageRewards();
        // Fireworks are triggered before the reset request.
        CaveRushReqUtils.Instance.ReqCaveRushReset();
        return true;
    }

    private void _DeadBack()
    {
        if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount <= 0)
        {
            ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount = 1;
        }
        // Scales rewards by the death discount, then resets the run and stops mopping.
        CaveRushReqUtils.Instance.ReqCaveRushGetPackageRewards(CaveRushUtils.m_DeadRewardsDiscount * CaveRushUtils.GetMultipleByTimes(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount));
        _OnGetPackageRewards();
        CaveRushReqUtils.Instance.ReqCaveRushReset();
        Singleton<CaveRushMopUtils>.Instance.IsMopping = false;
    }

    public void NormalBack()
    {
        if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount <= 0)
        {
            ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount = 1;
        }
        // Full rewards (1.0 × multiplier); this is also the cancel action of the hint dialog and
        // of the end-of-run prompt with survivors.
        CaveRushReqUtils.Instance.ReqCaveRushGetPackageRewards(1f * CaveRushUtils.GetMultipleByTimes(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount));
        _OnGetPackageRewards();
        CaveRushReqUtils.Instance.ReqCaveRushReset();
        Singleton<CaveRushMopUtils>.Instance.IsMopping = false;
    }
    /// <summary>
    /// 获取包袱里的奖励
    /// </summary>
    private void _OnGetPackageRewards()
    {
        // 3. 播放烟花效果
        if (m_HudCaveRush.m_CaveRushMiddlePanel.m_TmpPackageRewardsDic.Count == 0 || ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount == 1)
        {
            // With an empty package, or a cost count of 1, no fireworks play and the end message
            // goes out at once.
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_FIREWORKDS_END.ToString());
        }
        else
        {
            _PlayFireworkAnim();
        }

    }

    private void _PlayFireworkAnim()
    {
        // The cost count picks the effects. Count 2 shows the two-times text and fireworks; count
        // 3 shows the three-times animator, which plays the clip named JZ_JS_Text_X2, and
        // fireworks. Other counts change nothing. Play with time 0 restarts each clip.
        if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount == 1)
        {
            m_HudCaveRush.m_CaveRushMiddlePanel.m_MultipleTwoAnimator.gameObject.SetActive(false);
            m_HudCaveRush.m_CaveRushMiddlePanel.m_MultipleThreeAnimator.gameObject.SetActive(false);
            m_HudCaveRush.m_CaveRushMiddlePanel.m_FireWorksAnimator.gameObject.SetActive(false);
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount == 2)
        {
            m_HudCaveRush.m_CaveRushMiddlePanel.m_MultipleTwoAnimator.gameObject.SetActive(true);
            m_HudCaveRush.m_CaveRushMiddlePanel.m_MultipleThreeAnimator.gameObject.SetActive(false);
            m_HudCaveRush.m_CaveRushMiddlePanel.m_FireWorksAnimator.gameObject.SetActive(true);
            m_HudCaveRush.m_CaveRushMiddlePanel.m_MultipleTwoAnimator.Play("JZ_JS_Text_X2", 0, 0f);
            m_HudCaveRush.m_CaveRushMiddlePanel.m_FireWorksAnimator.Play("JZ_JS_YanHua_Effect", 0, 0f);
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount == 3)
        {
            m_HudCaveRush.m_CaveRushMiddlePanel.m_MultipleTwoAnimator.gameObject.SetActive(false);
            m_HudCaveRush.m_CaveRushMiddlePanel.m_MultipleThreeAnimator.gameObject.SetActive(true);
            m_HudCaveRush.m_CaveRushMiddlePanel.m_FireWorksAnimator.gameObject.SetActive(true);
            m_HudCaveRush.m_CaveRushMiddlePanel.m_MultipleThreeAnimator.Play("JZ_JS_Text_X2", 0, 0f);
            m_HudCaveRush.m_CaveRushMiddlePanel.m_FireWorksAnimator.Play("JZ_JS_YanHua_Effect", 0, 0f);
        }
    }

    public void Invoke_BuyMopCoin()
    {
        // Opens the fast-buy HUD titled for buying mop tickets and tagged with cave-rush sources.
        var panel = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel) as HudFastBuyPanel;
        panel.SetData(16, SourceGetChineseType.剑冢, SourceUseChineseType.剑冢扫荡券, 10, "购买扫荡券", null, 1, SystemType.CaveRush, 1, -1, true, AlignMentType.None, null);
    }

    public void Invoke_Mop()
    {
        // Works as a toggle: while mopping it clears the flag. Otherwise, once the mopping utility
        // allows a start, it opens the hero switch panel with _ConfirmStartMop as its confirm and
        // broadcasts the mopping variant of that UI.
        if (Singleton<CaveRushMopUtils>.Instance.IsMopping)
        {
            Singleton<CaveRushMopUtils>.Instance.IsMopping = false;
        }
        else
        {
            Singleton<CaveRushMopUtils>.Instance.CheckCanStartMop(() =>
            {
                m_HudCaveRush.m_CaveRushChangeCurrentXiaKePanel.Init(_ConfirmStartMop, null);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_UPDATE_CHANGE_MEMBER_UI_MOP.ToString());
            });
        }
    }

    /// <summary>
    /// 开始扫荡
    /// </summary>
    private void _ConfirmStartMop()
    {
        // The mopping layout is applied before the utility starts mopping.
        _OnStartMop();
        Singleton<CaveRushMopUtils>.Instance.StartMopping();
    }

    public void Invoke_OpenPackage()
    {
        m_CaveRushPackagePanel.Init();
        m_CaveRushPackagePanel.OpenPanel();
    }

    public void Invoke_FloorBox()
    {
        // The floors are captured at call time and later decide whether the dialog's claim button
        // is enabled.
        var myFloor = (int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer;
        var gotFloor = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.HasGotRewardFloor;
        if (m_NextFloorRewardData == null)
        {
            m_FloorRewardRoot.SetActive(false);
            m_DirectGetFloorBox = false;
            return;
        }
        if (m_DirectGetFloorBox)
        {
            // The direct claim passes the stored force callback, then returns the box to its
            // default anchor.
            CaveRushReqUtils.Instance.ReqCaveRushFloorReward(m_NextFloorRewardData.Id, m_ForceFloorBoxCallback);
            SetFloorBoxPos(false);
        }
        else
        {
            // Parses the RewardsShow preview string on '|' and ';' for the dialog.
            var props = Singleton<SplitUtils>.Instance.ParseToNewItemStructArr(m_NextFloorRewardData.RewardsShow, '|', ';');
            var dic = Common.ConvertItemCollectionToDic(props);
            m_CaveRushConfirmPanel.Init(string.Empty, "层级宝箱", string.Format("[634037]抵达{0}层，领取宝箱，可能获得以下奖励[-]", m_NextFloorRewardData.MinFloor), dic, () =>
            {
                CaveRushReqUtils.Instance.ReqCaveRushFloorReward(m_NextFloorRewardData.Id, null);
            }, null, null, "领取", string.Empty, ConfirmPanel.BtnPosType.Confirm_Center, () => { _FloorUICallback(myFloor, gotFloor, m_NextFloorRewardData.MinFloor); }, true, false);
        }
        m_DirectGetFloorBox = false;
    }

    private void _FloorUICallback(int curLayer, int hasGotLayer, int minFloor)
    {
        // Both conditions must hold: the current layer is at least minFloor, and the claimed layer
        // is below it.
        if (curLayer >= minFloor && hasGotLayer < minFloor)
        {
            m_CaveRushConfirmPanel.SetConfirmBtnState(true);
        }
        else
        {
            m_CaveRushConfirmPanel.SetConfirmBtnState(false);
        }
    }

    private void _OnGetFloorReward()
    {
        // After a claim, loads the next reward and redraws the box.
        m_NextFloorRewardData = CaveRushUtils.GetNextFloorData();
        _UpdateFloorRewardUI();
        if (m_NextFloorRewardData != null)
        {
            var myFloor = (int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer;
            var needFloor = m_NextFloorRewardData.MinFloor;
            // If the new target is already reached, the box opens again one frame later.
            if (myFloor >= needFloor)
            {
                GameRunningData.Instance.StartCoroutine(WaitFrame_Do(1, Invoke_FloorBox));
            }
        }
    }

    private IEnumerator WaitTime_Do(float waitTime, System.Action action)
    {
        // WaitForSeconds uses scaled time, so the delay stretches or shrinks with Time.timeScale.
        yield return new WaitForSeconds(waitTime);
        if (action != null)
        {
            action();
        }
    }

    private IEnumerator WaitFrame_Do(int waitFrame, System.Action action)
    {
        // Yields once per frame until the counter passes zero; 1 waits one frame, and 0 runs the
        // action straight away.
        while (--waitFrame >= 0)
        {
            yield return null;
        }
        if (action != null)
        {
            action();
        }
    }

}
