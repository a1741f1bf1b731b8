/*
 * Runs the royal-duel main HUD: it sets up its child panels, loads ranking data and shows queued
 * popup panels one at a time. Init hands each child panel a reference back to this HUD, and Init1
 * calls ReqWeb. ReqWeb either reuses the cached rank or sends a forced request whose success path
 * ends in OnGetRankInfo. HandlePopUI rebuilds _popLst from the local save info's NeedPop flags in
 * a fixed priority order and sets NeedPopNext. Update calls JudgePopLogic every frame, which opens
 * only the head entry and then clears NeedPopNext, so the next entry waits until the flag is set
 * true again. Listeners added in AddListener are paired with releases in ReleaseListener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HudRoyalDuel : HudBase
{
	//全部的子集
	public RoyalDuelEnterPanel RoyalDuelEnterPanel;//进入界面
	public RoyalDuelBuffPanel RoyalDuelBuffPanel;//展示Buff界面
	public RoyalDuelFirstPassPanel RoyalDuelFirstPassPanel;//首通界面
	public RoyalDuelExtraRewardPanel RoyalDuelExtraRewardPanel;//额外奖励界面
	public RoyalDuelMopResultPanel RoyalDuelMopResultPanel;//扫荡结果界面
	public RoyalDuelLayerPanel RoyalDuelLayerPanel;  //当前棋盘界面
	public RoyalDuelRankPanel RoyalDuelRankPanel;//排名界面
	public RoyalDuelEventPanel RoyalDuelEventPanel;//剧情事件界面
	public RoyalDuelBothExtraRewardPanel _RoyalDuelBothExtraRewardPanel;//额外奖励和排行奖励界面
	public RoyalDuelFiveRewardPanel _RoyalDuelFiveRewardPanel;//通关挑战五层奖励界面
	public RoyalDuelComTips _RoyalDuelComTips;//结束提示界面
	public RoyalDuelHanZhanPanel _RoyalDuelHanZhanPanel; //奇遇战斗胜利界面

    /// <summary>
    /// Local save copy that every NeedPop flag is read from; HandlePopUI reassigns it before
    /// building the queue.
    /// </summary>
    private RoyalDuelSaveInfo _royalDuelSaveInfo;
    /// <summary>
    /// Last rank record accepted by OnGetRankInfo; it stays null until a non-empty ranklist
    /// arrives.
    /// </summary>
    private RecRoyalDuelRank _royalDuelRankInfo;
    public int Layer;

    /// <summary>
    /// Shown only while an Events popup is pending; SetData and OnEventPop hide it.
    /// </summary>
    public Animator Ani;
    private bool _firstLogin;

    //弹出框的优先级
    private List<PopUIType> _popLst; 

    /// <summary>
    /// Gate for JudgePopLogic: true lets one queue entry open on the next Update, and JudgePopLogic
    /// resets it to false right after opening that entry.
    /// </summary>
    public bool NeedPopNext;


    /// <summary>
    /// Returns null until OnGetRankInfo has accepted a rank with at least one entry.
    /// </summary>
    public RecRoyalDuelRank RoyalDuelRankInfo
    {
        get
        {
            return _royalDuelRankInfo;
        }
    }

    public override void Init()
    {
        base.Init();
		// Must be assigned before SetData, because OnEnterRoyalDuelMainMenu reads
		// HasGetYesterDayReward from this field.
		_royalDuelSaveInfo = ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo;
        NeedPopNext = false;
		RoyalDuelLayerPanel.Init(this);
        RoyalDuelEnterPanel.Init(this);
        RoyalDuelBuffPanel.Init(this);
        RoyalDuelFirstPassPanel.Init(this);
        RoyalDuelExtraRewardPanel.Init(this);
        RoyalDuelMopResultPanel.Init(this);
		RoyalDuelRankPanel.Init(this);
        RoyalDuelEventPanel.Init(this);
        _RoyalDuelBothExtraRewardPanel.Init(this);
        _RoyalDuelFiveRewardPanel.Init(this);
        _RoyalDuelComTips.Init(this);
        _RoyalDuelHanZhanPanel.Init(this);
        // ClosePanel switches the music back to the map track, so this track plays only while the
        // HUD is open.
        AudioManager.Instance.PlayMusic(AudioManager.RoyalDuelBgMusicFilePath, 0f);
        SetData();
        
    }

    public override void Init1()
    {
        base.Init1();
        // The HUD is hidden and the proxy's Init1 runs before ReqWeb, because ReqWeb reads the
        // proxy's save info.
        HideHud();
        Singleton<ProxyRoyalDuel>.Instance.Init1();
        ReqWeb();


    }

    public override void ReqWeb()
    {
        base.ReqWeb();

        // If the cached rank or its ranklist is missing, the rank is fetched from the server;
        // otherwise the cached rank is copied into the proxy and handled at once with no network
        // call.
        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.RoyalDuelRank == null || ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.RoyalDuelRank.ranklist == null)
        {
            // The reset runs on both the local and the web save copies, and the flag is cleared on
            // both so it happens only once. SaveLoginMsgPerFrame marks the change for saving, the
            // same pattern used in OnSaoDang and the AcheieTip popup.
            if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.IsFirstOpenHud)
            {
                //初次登陆，需要更新雷达值
                ProxyRoyalDuel.Instance.ResetWuXue(ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo);
                ProxyRoyalDuel.Instance.ResetWuXue(ProxyRoyalDuel.Instance.WebRoyalDuelSaveInfo);
                ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.IsFirstOpenHud = false;
                ProxyRoyalDuel.Instance.WebRoyalDuelSaveInfo.IsFirstOpenHud = false;
                WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            }
            ReqRoyalDuelRank _ReqRoyalDuelRank = new ReqRoyalDuelRank();
            // Forced so that the request is sent even where an unforced one might be skipped.
            _ReqRoyalDuelRank.ForceReq = true;
            AddReq(_ReqRoyalDuelRank);
            HttpRequest();
        }
        else
        {
            ProxyRoyalDuel.Instance.RoyalDuelRank = ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.RoyalDuelRank;
            OnGetRankInfo();
        }
     
    }

    public override void RequestSuccessCallback()
    { 

        // With 50 or more entries the base success handling runs and the rank is processed. With
        // fewer entries, RankJiQiRen is called with JiQiRenCallBack instead, which also ends in
        // OnGetRankInfo.
        if (ProxyRoyalDuel.Instance.RoyalDuelRank.ranklist.Count >= 50)
        {
            base.RequestSuccessCallback();
            OnGetRankInfo();
        }
        else
        {
            // When fewer than 50 random names are held, two ReqRandName requests are chained one
            // after the other before RankJiQiRen is called.
            if (ProxyRoyalDuel.Instance.RandomNames.Count < 50)
            {
                ReqRandName _ReqRandName = new ReqRandName();
                _ReqRandName.HttpRequest();
                _ReqRandName.ReqSuccessCallback = () =>
                {
                    ReqRandName _ReqRandName1 = new ReqRandName();
                    _ReqRandName1.HttpRequest();
                    _ReqRandName1.ReqSuccessCallback = () =>
                    {
                        Singleton<ProxyRoyalDuel>.Instance.RankJiQiRen(JiQiRenCallBack);
                    };
                };
            }
            else
            {
                Singleton<ProxyRoyalDuel>.Instance.RankJiQiRen(JiQiRenCallBack);
            }
        }
    }

    /// <summary>
    /// Completion callback of RankJiQiRen: it sets DoTweenAtInitt, announces this HUD to the
    /// nest-panel listeners when it is a Nest-level HUD, and then processes the rank.
    /// </summary>
    public void JiQiRenCallBack()
    {
        DoTweenAtInitt = true;
        if (HudLevelType == HudLevelType.Nest)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast<HudBase, Callback<HudBase>>(MSG_HUD.START_OPEN_NEST_PANEL.ToString(), this, null);
        }

        OnGetRankInfo();
    }

    public override IEnumerator InitByCoroutine()
    {
        // Waits one frame before running the base callback.
        yield return null;
        InitByCoroutineCallback();

        
        
    }

    public override void RequestFailedCallback(int errorResult) // 通信失败回调
    {
        base.RequestFailedCallback(errorResult);
        HudTips.Instance.PlayTip("网络连接失败，请联网后再试");
    }

    public override void AddListener()
    {
        base.AddListener();
        // The rank broadcast is handled by the same OnGetRankInfo used after a request. Each
        // message added here needs the matching ReleaseListener call with the same handler.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.GET_ROYAL_DUEL_RANK.ToString(), OnGetRankInfo);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.PASS_ROYAL_DUEL_LAYER.ToString(), OnJustPassLevel);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ROYALDUES_SAODANG_SUCCESS.ToString(), OnSaoDang);
        Broadcast.BroadcastMsg.Instance.AddListener<RoyalDuelFightParam>(MSG_HUD.ROYALDUES_FASTBATTLE_SUCCESS.ToString(), OnFastBattle);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ROYALDUES_EVENTPOP_SUCCESS.ToString(), OnEventPop);
        RoyalDuelEnterPanel.AddListener();
		RoyalDuelLayerPanel.AddListener();
        RoyalDuelMopResultPanel.AddListener();
        RoyalDuelBuffPanel.AddListener();
        RoyalDuelEventPanel.AddListener();


    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        // Must mirror AddListener exactly, for both this HUD and its child panels.
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_ROYAL_DUEL_RANK.ToString(), OnGetRankInfo);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.PASS_ROYAL_DUEL_LAYER.ToString(), OnJustPassLevel);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ROYALDUES_SAODANG_SUCCESS.ToString(), OnSaoDang);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RoyalDuelFightParam>(MSG_HUD.ROYALDUES_FASTBATTLE_SUCCESS.ToString(), OnFastBattle);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ROYALDUES_EVENTPOP_SUCCESS.ToString(), OnEventPop);
        RoyalDuelEnterPanel.ReleaseListener();
		RoyalDuelLayerPanel.ReleaseListener();
        RoyalDuelMopResultPanel.ReleaseListener();
        RoyalDuelBuffPanel.ReleaseListener();
        RoyalDuelEventPanel.ReleaseListener();
    }

    public override void Update()
    {
        base.Update();

       
        // JustPassLevel is polled every frame and reset after one use, so one pass rebuilds the
        // popup queue only once.
        if (Singleton<ProxyRoyalDuel>.Instance.JustPassLevel)
        {
            OnJustPassLevel();
            Singleton<ProxyRoyalDuel>.Instance.JustPassLevel = false;
        }

        // Runs every frame but does nothing unless the queue has entries and NeedPopNext is true.
        JudgePopLogic();

    }

    public void SetData()
    {
        OnEnterRoyalDuelMainMenu();
        // Ani stays hidden until an Events popup turns it on.
        Ani.gameObject.SetActive(false);
    }
  

    //处理弹出界面优先级  
    public void HandlePopUI()
    {
        // A new list replaces the old one, so entries still pending are dropped and rebuilt from
        // the current flags. The order of the Add calls is the display order; for example,
        // FirstPass and Buff flags with LeftBattleCount 0 give [FirstPass, Buff, End].
        _popLst = new List<PopUIType>();
        _royalDuelSaveInfo = ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo;
        if(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.NeedPopEventUI)
        {

            _popLst.Add(PopUIType.Events);
        
        }

        if (_royalDuelSaveInfo.NeedPopFirstPassUI)
        {
            _popLst.Add(PopUIType.FirstPass);
        }

        if (_royalDuelSaveInfo.NeedPopRewardUI)
        {
            _popLst.Add(PopUIType.FiveReward);
        }

        if (_royalDuelSaveInfo.NeedPopBuffUI)
        {
            _popLst.Add(PopUIType.Buff);
        }
  
        // The extra-reward and rank-reward flags add at most one entry: both set gives
        // BothExtraRankReward, otherwise the one that is set.
        if (_royalDuelSaveInfo.NeedPopExtraReawrdUI || _royalDuelSaveInfo.NeedPopRankUI)
        {
            if (_royalDuelSaveInfo.NeedPopExtraReawrdUI && _royalDuelSaveInfo.NeedPopRankUI)
            {
              
                _popLst.Add(PopUIType.BothExtraRankReward);
            }
            else if (_royalDuelSaveInfo.NeedPopRankUI)
            {
               
                _popLst.Add(PopUIType.RankReward);
            }
            else if (_royalDuelSaveInfo.NeedPopExtraReawrdUI)
            {
               
                _popLst.Add(PopUIType.ExtraReward);
            }
        }

        if (_royalDuelSaveInfo.NeedPopSaoDangRewardUI)
        {

            _popLst.Add(PopUIType.SaoDangFiveAward);
        }

        if (_royalDuelSaveInfo.NeedPopSaoDangBuffUI)
        {
            _popLst.Add(PopUIType.SaoDangBuff);
        }

        // Appended last, so the end tip comes after every other popup built here.
        if (_royalDuelSaveInfo.LeftBattleCount <= 0)
        {
            _popLst.Add(PopUIType.End);
        }

        // Allows JudgePopLogic to open the head entry on the next Update.
        NeedPopNext = true; 
    }

    public void JudgePopLogic()
    {
     
        if (_popLst == null || _popLst.Count == 0)
        {
            return;
        }

        // Only _popLst[0] is opened. Each panel's close callback removes its own entry, which
        // moves the next one to the head.
        if (_popLst.Count > 0 && NeedPopNext)
        {

            switch (_popLst[0])
            {
                case PopUIType.Buff:
                   
                    // Layer 1 passes true to the Buff panel's first argument and any other layer
                    // passes false; both remove the Buff entry on close.
                    if (_royalDuelSaveInfo.CurrentLayer == 1)
                    {
                        //目前只有第一次进入buff的时候需要有特效                       
                        RoyalDuelBuffPanel.OpenPanel(true, () =>
                        {
                          
                            _popLst.Remove(PopUIType.Buff);
                        });
                       
                    }
                    else
                    {
                        RoyalDuelBuffPanel.OpenPanel(false, () =>
                        {
                         
                            _popLst.Remove(PopUIType.Buff);
                        });
                       
                    }
                    
                    break;
                case PopUIType.FirstPass:
         
                    RoyalDuelFirstPassPanel.OpenPanel(() =>
                    {
                     
                        _popLst.Remove(PopUIType.FirstPass);
                    });
                  
                    break;
                case PopUIType.BothExtraRankReward:
                  
                    _RoyalDuelBothExtraRewardPanel.OpenPanel(() =>
                    {
                    
                        _popLst.Remove(PopUIType.BothExtraRankReward);                      
                    });
                   
                    break;

                case PopUIType.ExtraReward:
                  
                    RoyalDuelExtraRewardPanel.OpenExtraPanel(() =>
                    {
                     
                        _popLst.Remove(PopUIType.ExtraReward);
                    });
                
                    break;

                case PopUIType.RankReward:
                 
                    RoyalDuelExtraRewardPanel.OpenRankPanel(() =>
                    {
                      
                        _popLst.Remove(PopUIType.RankReward);
                    });


                   
                    break;

                case PopUIType.FiveReward:
                
                    // This case and SaoDangFiveAward share the five-reward panel but open it
                    // through different methods.
                    _RoyalDuelFiveRewardPanel.OpenPanel(true, () =>
                    {
                      
                        _popLst.Remove(PopUIType.FiveReward);
                    });
           
                    break;

                case PopUIType.SaoDangBuff:
                   
                    // Reuses the Buff panel with false and a trailing true, and removes the
                    // SaoDangBuff entry instead of Buff.
                    RoyalDuelBuffPanel.OpenPanel(false, () =>
                    {
                       
                        _popLst.Remove(PopUIType.SaoDangBuff);
                    },true);

                   
                    break;

                case PopUIType.SaoDangFiveAward:
                 
                    _RoyalDuelFiveRewardPanel.OpenSaoDangPanel(() =>
                    {
                   
                        _popLst.Remove(PopUIType.SaoDangFiveAward);
                    });                                      
                    
                    break;

                case PopUIType.End:
                 
                    _RoyalDuelComTips.OpenPanel(RoyalTipsType.End);
                
                    break;
                case PopUIType.Events:
                
                    // The Events entry is removed in OnEventPop, which runs on the
                    // ROYALDUES_EVENTPOP_SUCCESS broadcast rather than from a panel callback.
                    Ani.gameObject.SetActive(true);
                 
                    break;
                case PopUIType.AcheieTip:
                       string _name = string.Empty;
                       // Finds the first achievement whose UnlockLayer equals MaxLayerAllTime.
                       for (int i = 0, count = DataManager.RoyalDuelAchievementData.Count; i < count; i++)
                       {
                           if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.MaxLayerAllTime == DataManager.RoyalDuelAchievementData[i].UnlockLayer)
                           {
                               _name = DataManager.RoyalDuelAchievementData[i].Name;
                               break;
                           }
                       }
                       string _str = ProxyRoyalDuel.Instance.ChatAcheieStr;
                       // Unlike the other cases, this callback sets NeedPopNext to true itself so
                       // the queue moves on. It also clears NeedPopAcheieTips on both save copies
                       // and marks them for saving.
                       Singleton<ProxyRoyalDuel>.Instance.InsertChatAtFirst(_str, () =>
                           {
                               _popLst.Remove(PopUIType.AcheieTip);
                               NeedPopNext = true;
                               ProxyRoyalDuel.Instance.WebRoyalDuelSaveInfo.NeedPopAcheieTips = false;
                               ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.NeedPopAcheieTips = false;
                               WebServerMonitor.Instance.SaveLoginMsgPerFrame = true; 
                           });

                    break;
                default:
                    break;
            }
         
          

            // Cleared after dispatch so the head entry is not opened again on every frame while
            // its panel is still showing.
            NeedPopNext = false;
        }
    }

    /// <summary>
    /// Processes a rank only when the proxy holds one with at least one entry; otherwise it logs an
    /// error and leaves the previous rank in place.
    /// </summary>
    public void OnGetRankInfo() //排名
    {
        _royalDuelRankInfo = Singleton<ProxyRoyalDuel>.Instance.RoyalDuelRank;
        if (_royalDuelRankInfo == null)
        {
            Debug.LogError("没有获取到排名消息！！！");
            return;
        }
        if (_royalDuelRankInfo.ranklist == null || _royalDuelRankInfo.ranklist.Count == 0)
        {
            Debug.LogError("获取到排名信息,但是RankList为空！！");
            return;
        }
        RefreshRankInfo(_royalDuelRankInfo);

        // When a configured reward exists for myrank and it hasn't been claimed, the yesterday
        // reward is set to true; a rank with no reward entry, or one already claimed, sets it to
        // false.
        RoyalDuelRankAwardData _RoyalDuelRankAwardData = DataManager.GetRoyalDuelYesterDayRewards(_royalDuelRankInfo.myrank);
        if (_RoyalDuelRankAwardData != null && !ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.HasGetYesterDayReward)
        {
              ProxyRoyalDuel.Instance.SetYestodayReward(true);                      
        }
        else
        {
            ProxyRoyalDuel.Instance.SetYestodayReward(false);      
        }
    }
  

    public void RefreshRankInfo(RecRoyalDuelRank RankInfo)
    {
        RoyalDuelEnterPanel.RefreshRankInfo(RankInfo);
    }


    public override void ClosePanel(Callback closePanelCallback)
    {
        base.ClosePanel(closePanelCallback);
        // Restores the map music that Init replaced.
        AudioManager.Instance.PlayMusic("Music/Map", 0.5f);
    }


    //以下是方法处理
    public void OnEnterRoyalDuelMainMenu()  //刷新进入界面
    {
        if (!_royalDuelSaveInfo.HasGetYesterDayReward)
        {

        }
       
    }

    /*刚刚通过某层*/
    public void OnJustPassLevel()
    {
        // Reached both from the Update flag and from the PASS_ROYAL_DUEL_LAYER broadcast.
        HandlePopUI();
    }

    /*触发一次剧情*/
    public void OnEventPop()
    {
        // Hides the event prompt and opens the event panel; on close the Events entry leaves the
        // queue and the proxy's event pop state is set to false.
        this.Ani.gameObject.SetActive(false);
        //剧情界面打开
        this.RoyalDuelEventPanel.OpenPanel(() =>
        {
            _popLst.Remove(PopUIType.Events);
            Singleton<ProxyRoyalDuel>.Instance.ChangeEventPopState(false);
        });
    }


    /*扫荡*/
    public void OnSaoDang()
    {
        // The layer panel is re-initialised to redraw the board, and the popup queue is rebuilt
        // from the flags. IsSaoDangFlag is then set on both save copies, which are marked for
        // saving.
        RoyalDuelLayerPanel.Init(this);
        HandlePopUI();
        Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.IsSaoDangFlag = true;
        Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.IsSaoDangFlag = true;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ROYAL_STAR_ADD.ToString());
    }

    /*快速战斗*/
    public void OnFastBattle(RoyalDuelFightParam param)
    {
        // Shows the mop result for the given parameters with no close callback, then redraws the
        // board; the popup queue is left unchanged.
        RoyalDuelMopResultPanel.OpenPanel(param, null);
        RoyalDuelLayerPanel.Init(this);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ROYAL_STAR_ADD.ToString());
    }

    public void AutoSelectCallBack()
    {
        // Refreshes the star display and opens the BuffAdd tip.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ROYAL_STAR_ADD.ToString());
        _RoyalDuelComTips.OpenPanel(RoyalTipsType.BuffAdd);
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
        // The layer panel is closed after the base close.
        RoyalDuelLayerPanel.ClosePanel();
    }
}
