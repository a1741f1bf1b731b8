/*
 * Drives the lover screen. It subscribes to broadcast messages, builds its child panels over
 * several coroutine frames, tracks the selected lover row and refreshes the matching panels when a
 * message arrives. Init1 picks the first lover id, GoTo("4") may replace it, and InitByCoroutine
 * then selects that id. Handlers that read _selectItem depend on that selection having run. Most
 * handlers and every mouse click reset _timing, which Update compares with AskIntervalTime to play
 * a voice clip for the selected lover after a quiet spell.
 */
using Broadcast;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudLove : HudBase
{
    public LoverPanel LoverPanel;

    public LoveRightPanel LoveRightPanel;

    public LoveRulePanel LoveRulePanel;

    public LoveHappinessProgressPanel LoveHappinessProgressPanel;

    public LoveUserLvProgressPanel LoveUserLvProgressPanel;

    public LoveLikingProgressPanel LoveLikingProgressPanel;

    /// <summary>
    /// Rows for choosing a lover. Rows beyond the number of LoveData entries are hidden during
    /// init, and hidden rows are skipped when selecting.
    /// </summary>
    public List<LoverSelectItem> SelectItems;

    public LoveUnlockTip LoveUnlockTip;

    public LoveLANSALIXPanel LoveLANSALIXPanel;

    public List<GameObject> BigFxObjs;

    public LoveTips LoveTips;

    /// <summary>
    /// Throws if read before a lover is selected, because _selectItem stays null until
    /// OnSelectLoverItem finds a matching row.
    /// </summary>
    public int CurSelectId { get { return _selectItem.Data.Id; } }

    private LoverSelectItem _selectItem;

    /// <summary>
    /// Lover id selected at the end of InitByCoroutine. It defaults to the first LoveData entry, or
    /// stays 0 if the table is empty.
    /// </summary>
    private int _firstSelectId;

    /// <summary>
    /// Set once InitByCoroutine finishes. GoTo("2") checks it and starts initialisation itself when
    /// the screen has not been built yet.
    /// </summary>
    private bool _firstInit = false;

    /// <summary>
    /// Threshold for _timing in Update, in the same units as the voice clip length that Update
    /// subtracts from the counter.
    /// </summary>
    public int AskIntervalTime = 30;       //询问音频的间隔时间

    #region 事件监听

    public override void AddListener()
    {
        base.AddListener();
        // Each subscription here needs a matching ReleaseListener call with the same name,
        // delegate and type argument, or the handler stays registered after release.
        BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.UPDATE_LOVE_MAJOR.ToString(), OnUpdateLoveMajor);
        BroadcastMsg.Instance.AddListener(MSG_HUD.UPDATE_LOVE_LIKING.ToString(), OnUpdateLoveLiking);
        BroadcastMsg.Instance.AddListener(MSG_HUD.UPDATE_LOVE_TILI.ToString(), OnUpdateLoveGetTiLi);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_EXP.ToString(), OnRefreshExp);
        BroadcastMsg.Instance.AddListener(MSG_HUD.LOVE_GET_HAPINESS_REWARD_SUCCESS.ToString(), GetHappinessRewardSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.RESET_SHUANGXIU_COUNT_SUCCESS.ToString(), OnResetShuangXiuCountSuccess);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.UNLOCK_SHUANGXIU_LOVER.ToString(), OnUnlockShuangXiuLover);
        BroadcastMsg.Instance.AddListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SANSHENGSHI.ToString(), OnRefreshSanShengShi);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.UPDATE_LOVE_MAJOR.ToString(), OnUpdateLoveMajor);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDATE_LOVE_LIKING.ToString(), OnUpdateLoveLiking);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDATE_LOVE_TILI.ToString(), OnUpdateLoveGetTiLi);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_EXP.ToString(), OnRefreshExp);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOVE_GET_HAPINESS_REWARD_SUCCESS.ToString(), GetHappinessRewardSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.RESET_SHUANGXIU_COUNT_SUCCESS.ToString(), OnResetShuangXiuCountSuccess);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.UNLOCK_SHUANGXIU_LOVER.ToString(), OnUnlockShuangXiuLover);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SANSHENGSHI.ToString(), OnRefreshSanShengShi);
    }


    #endregion

    #region 初始化

    public override void Init1()
    {
        base.Init1();        
        LoveRightPanel.Init1(this);
        // Guarded because an empty table has no first entry; _firstSelectId then stays 0 and no
        // row will match it.
        if (DataManager.LoveData.Count > 0)
            _firstSelectId = DataManager.LoveData[0].Id;
    } 

    public override IEnumerator InitByCoroutine()
    {
        LoverPanel.Init(this);
        LoveRightPanel.Init();
        LoveLANSALIXPanel.Init(this);
        LoveLikingProgressPanel.Init();
        LoveTips.Init();
        // Yields a frame between panel setup and row layout, which spreads the work across frames.
        yield return null;

        int index = 0;
        for (var i = 0; i < SelectItems.Count; i++)
        {
            if (i < DataManager.LoveData.Count)
            {
                SelectItems[i].Init(this, DataManager.LoveData[i]);
                // Visible rows are stacked 90 units apart starting at y = 0, so the third filled
                // row lands at y = -180, with x and z unchanged.
                SelectItems[i].transform.localPosition = new Vector3(SelectItems[i].transform.localPosition.x, index * -90f, SelectItems[i].transform.localPosition.z);
                index++;
            }
            else
            {
                SelectItems[i].gameObject.SetActive(false);
            }         
        }

        // Reports the id of the first active row to ProxyUser. Given the layout above, that is
        // LoveData[0].
        for (var i = 0; i < SelectItems.Count; i++)
        {
            if (SelectItems[i].gameObject.activeSelf)
            {
                ProxyUser.Instance.SetJieSuoLoverId(SelectItems[i].Data.Id);
                break;
            }
        }

        // Must run after the rows have data, because OnSelectLoverItem compares loveId with
        // item.Data.Id.
        OnSelectLoverItem(_firstSelectId);
        yield return null;

        // The large effects are switched on only after one more frame, and OnCloseHud switches
        // them off again.
        for (var i = 0; i < BigFxObjs.Count; i++)
        {
            BigFxObjs[i].SetActive(true);
        }

        _firstInit = true;
        InitByCoroutineCallback();
    }

    #endregion

    #region 事件

    public void GetHappinessRewardSuccess()
    {
        // Checks the reward target for the selected lover before the panels below are refreshed.
        LoveHappinessProgressPanel.OnAchieveTarget(_selectItem.Data.Id);

        LoveRightPanel.LoveMajorPanel.SetData();
        LoveHappinessProgressPanel.SetData(_selectItem.Data.Id, false);
        LoverPanel.UpdateUI();
        _selectItem.UpdateUI();
        _timing = 0;
    }

    public void OnUpdateLoveMajor(bool isOneKey)
    {
        LoveHappinessProgressPanel.OnAchieveTarget(_selectItem.Data.Id);        

        LoveRightPanel.LoveMajorPanel.SetData();
        LoveHappinessProgressPanel.SetData(_selectItem.Data.Id, true);        
        LoverPanel.UpdateUI();
        _selectItem.UpdateUI();
        PlayShuangXiuSuccessEffect(isOneKey);
        _timing = 0;
    }

    public void PlayShuangXiuSuccessEffect(bool isOneKey)
    {
        LoveRightPanel.LoveMajorPanel.PlayShuangXiuSuccessEffect(isOneKey);
    }

    public void OnResetShuangXiuCountSuccess()
    {
        LoveRightPanel.LoveMajorPanel.SetData();
        _timing = 0;
    }

    public void OnUnlockShuangXiuLover(int loveId)
    {
        foreach (var item in SelectItems)
        {
            // Data is checked for null because rows without a LoveData entry were never
            // initialised.
            if (item.Data != null && item.Data.Id == loveId)
            {
                item.UpdateUI();
            }
        }
        _timing = 0;
    }

    public void OnUpdateLoveLiking()
    {
        LoveLikingProgressPanel.SetData(_selectItem.Data.Id);
        LoveRightPanel.LoveSendLikingPanel.SetData(_selectItem.Data.Id);
        LoveLANSALIXPanel.UpdateUI();
        // Also refreshes the stat-total panel, which plays its own effect when the totals changed.
        LoverPanel.PlayHeroUpFx();
        _timing = 0;
    }

    public void OnUpdateLoveGetTiLi()
    {
        LoveRightPanel.LoveGetTiLiPanel.SetData();
    }

    private void OnLoginSuccess()
    {
        OnUpdateLoveGetTiLi();
    }

    private void OnRefreshSanShengShi()
    {
        LoveRightPanel.LoveMajorPanel.UpdateUI();
    }

    #endregion

    /// <summary>
    /// 弹出玩法说明面板
    /// </summary>
    public void Invoke_OpenRulePanel()
    {
        LoveRulePanel.gameObject.SetActive(true);
        // Starts at zero scale, so the 0.2-second OutBack tween makes the panel pop slightly past
        // full size before settling.
        LoveRulePanel.transform.localScale = Vector3.zero;
        LoveRulePanel.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Major and liking modes show opposite sets of progress panels. This one shows happiness and
    /// user level and hides liking; OnOpenLikingPanel does the reverse.
    /// </summary>
    public void OnOpenMajorPanel()
    {
        LoveHappinessProgressPanel.gameObject.SetActive(true);
        LoveHappinessProgressPanel.Init();
        LoveUserLvProgressPanel.gameObject.SetActive(true);
        LoveUserLvProgressPanel.Init();
        LoveLikingProgressPanel.gameObject.SetActive(false);
        LoverPanel.PlayBubble();
    }

    public void OnOpenLikingPanel()
    {
        LoveHappinessProgressPanel.gameObject.SetActive(false);
        LoveUserLvProgressPanel.gameObject.SetActive(false);
        LoveLikingProgressPanel.gameObject.SetActive(true);
        LoveLikingProgressPanel.Init();
        LoverPanel.PlayBubble();
    }

    public void OnSelectLoverItem(int loveId)
    {
        foreach (var item in SelectItems)
        {
            if (!item.gameObject.activeSelf)
                continue;
            // Every active row is visited, so all rows that don't match loveId lose their selected
            // look. If no row matches, _selectItem keeps its previous value.
            if (loveId == item.Data.Id)
            {
                _selectItem = item;
                item.UpdateSelectDisplay(true);                
                LoveHappinessProgressPanel.SetData(_selectItem.Data.Id, false);
                LoveLikingProgressPanel.SetData(_selectItem.Data.Id);
                LoverPanel.SetData(_selectItem.Data.Id);
                LoveRightPanel.LoveMajorPanel.RefreshTopInfo(_selectItem.Data.Id);
                LoverPanel.PlayBubble();
            }
            else
            {
                item.UpdateSelectDisplay(false);
            }            
        }
    }  

    #region 更新UI

    public void OnRefreshExp()
    {
        LoveUserLvProgressPanel.UpdateUI();
    }

    #endregion

    public override void OnCloseHud(HudType hudType)
    {
        // The close message can name another HUD, so only a matching type tears down this screen.
        if (hudType == HudType)
        {
            LoverPanel.OnCloseHud();
            
            for (var i = 0; i < BigFxObjs.Count; i++)
            {
                BigFxObjs[i].SetActive(false);
            }
        }
    }


    public override void Update()
    {
        base.Update();

        // Either mouse button counts as activity: it resets the idle counter and spawns a pooled
        // click effect at the pointer.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            _timing = 0;
            GameObject fxObj = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Fx + "/$EF_LoveClick/EF_LoveClick");
            if (fxObj != null)
            {
                FxBase fx = fxObj.GetComponent<FxBase>();
                // Converts the screen-space mouse position through the UI camera so the effect
                // appears under the cursor.
                fx.transform.position = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
                fx.transform.localScale = Vector3.one;
                fx.Init(ResourceType.Fx + "/$EF_LoveClick/EF_LoveClick");
                fx.gameObject.SetActive(true);
            }
        }
        if (_timing > AskIntervalTime)
        {
            // The server switch must be at least 1 for the ask voice to play; otherwise the
            // counter just restarts.
            if (ProxyUser.Instance.RecServerControl.SwitchControl.ShuangXiuSound >= 1)
            {
                // Random.Range with ints excludes its upper bound, so the suffix is 1, 2 or 3. It
                // is appended to the selected lover's IconSprite name.
                AudioClip clip = GameRunningData.Instance.Load("Sounds/Love/Ask/" + DataManager.LoveData.GetObject(_selectItem.Data.Id).IconSprite + "_" + Random.Range(1, 4)) as AudioClip;
                if (clip != null)
                {
                    AudioManager.PlaySound(clip);
                    // With the counter set to minus the clip length, it must rise by the clip
                    // length plus AskIntervalTime before this branch runs again. A 3-unit clip
                    // with the default 30 gives 33.
                    _timing = -clip.length;
                }
                else
                {
                    // A missing clip still restarts the counter, so the load is not retried on
                    // every frame.
                    _timing = 0;
                }
            }
            else
            {
                _timing = 0;
            }
                     
        }
    }

    public override void GoTo(string param)
    {
        base.GoTo(param);
        // "2" opens the send-gift panel, first building the screen if InitByCoroutine has not
        // completed.
        if (param == "2")
        {
            if (!_firstInit)
            {
                GameRunningData.Instance.StartCoroutine(InitByCoroutine());
            }                
            LoveRightPanel.Invoke_OpenLoveSendLikingPanel();
        }

        // "4" only sets _firstSelectId to the first lover with a positive SanShengShiCost. It
        // takes effect when InitByCoroutine later selects that id.
        if (param == "4")
        {
            foreach (LoveData item in DataManager.LoveData)
            {
                if (item.SanShengShiCost > 0)
                {
                    _firstSelectId = item.Id;
                    break;
                }
            }
        }
    }

    public override void Invoke_Close()
    {
        // Cards go back to the pool only when CloseHud returns a non-null result.
        if (HudManager.Instance.CloseHud(HudType, Invoke_CloseForce, new Callback(InvokeCloseCallback)) != null)
        {
            LoverPanel.ReturnCardToPool();
        }
    }
}
