/*
 * Drives the event panel of the royal duel HUD: it lists saved events as scrollable items, shows
 * the selected one as a fight, shop or accidental choice with a three-hour countdown, and resolves
 * a choice into rewards, buffs and an item exchange. OpenPanel calls SetData, which drops expired
 * events, picks an event id and rebuilds the list through UpdateUI(true). A once-per-second tick
 * in Update and the select broadcast handled by OnSelect re-run UpdateUI as events expire or the
 * selection changes. Invoke_Confirm and Invoke_Cancel route through Invoke_Choose, which settles
 * the event in ProxyRoyalDuel and sends the exchange request. The panel closes itself when no
 * event id remains or every saved event has timed out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Broadcast;

public class RoyalDuelEventPanel : MonoBehaviour
{
    //******************主面板***********************
    public UILabel TitleLbl;
    public UILabel Describe;
    public UILabel ConfirmTextLbl;
    public UILabel CancelTextLbl;
    public UILabel TimeLbl;

    //******************商店***********************
    public UILabel Describe1;
    public UILabel ConfirmTextLbl1;
    public Transform ShopPreViewRoot;

    //******************抉择***********************
    public UILabel Describe2;
    public UILabel ConfirmTextLbl2;
    public UILabel CancelTextLbl2;
    public UI2DSprite BgSpriteFight;
    public UI2DSprite BgSpriteShop;
    public UI2DSprite BgSpriteOuRan;

    //******************结算***********************
    public UI2DSprite MoneyIcon;
    public UILabel MoneyNum;
    public UI2DSprite BgResult;
    public UILabel ItemDesc;
    public UI2DSprite IconResult;
    public UILabel DescribeResult;
    public UILabel BuffResult;

    //******************Item***********************
    public Transform ItemsRoot;
    public PanelEffect PanelEffect;
    //*****************滚动菜单变量*******************
    public UIScrollView ScrollView;
    public UICenterOnChild UICenter;
    public GameObject EventItemsGrid;
    public List<EventItem> EventItems = new List<EventItem>();
    public GameObject UpBtn;
    public GameObject DownBtn;
    /// <summary>
    /// MaxCount is how many items fit without scrolling; at or below it, scrolling, centering and
    /// the arrow buttons are all turned off. CenterOffset is how many items must stay on each side
    /// of the centered one, and ScollSpeed is how many items one arrow press moves.
    /// </summary>
    public int MaxCount;
    public int CenterOffset;
    public int ScollSpeed;
    public Vector3 InitPos;

    public GameObject FightPanel;
    public GameObject ShopPanel;
    public GameObject OuRanPanel;
    public GameObject ResultPanel;

    //布局
    public Vector3 CenterPos = new Vector3(55, -150, 0);
    public Vector3 ItemPos = new Vector3(55, -150, 0);
    public Vector3 BuffPos = new Vector3(55, -150, 0);


    public Callback CloseCallback;

    public RoyalDuelEventResultPanel _RoyalDuelEventResultPanel;

    HudRoyalDuel _manager;
    int _eventId;
    /// <summary>
    /// EventTime is the start time of the shown event, parsed from its saved string. sp is the
    /// remaining time, three hours minus the time elapsed since EventTime.
    /// </summary>
    DateTime EventTime;
    TimeSpan sp;

    /// <summary>
    /// Set by UpdateUI from the event's config row and read by Invoke_Choose, so a choice is
    /// resolved with the type of the event UpdateUI last drew.
    /// </summary>
    RoyalEventType _type;

    /// <summary>
    /// The list item of the shown event; Invoke_Choose refreshes it after settling, so it must be
    /// set by UpdateUI(true) or OnSelect before a choice is made.
    /// </summary>
    EventItem ActiveEventItem;

    /// <summary>
    /// Accumulates frame time so the expiry check in Update runs about once per second instead of
    /// every frame.
    /// </summary>
    float timer;

    /// <summary>
    /// Item the scroll view is centered on or moving to; UpdateUpDownDisplay reads it to pick which
    /// arrows to show.
    /// </summary>
    Transform _target;

    //************************流程*******************
    public void Init(HudRoyalDuel manager)
    {
        // Must run before the panel can close, since ClosePanel writes to the manager.
        _manager = manager;
    }

    public void SetData()
    {
        // Expired events are dropped first so GetEventId never picks one that is already past its
        // three hours.
        _handleEvent();
        _eventId = GetEventId();
        // The panel closes when there is nothing to show, or when every saved event counts as
        // timed out. The same test guards UpdateUI, so both entry points agree on when to close.
        if (_eventId == 0 || Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic.Count == Singleton<ProxyRoyalDuel>.Instance.GetTimeOutEventCount())
        {
            ClosePanel();
            return;
        }
        RoyalDuelEventInfo info = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic[_eventId];
        EventTime = DateTime.Parse(info.Time);
        _handleTimer();
        // The centering callbacks are hooked here, before UpdateUI(true) builds the items they
        // will report on.
        UICenter.onCenter = OnCenterCallback;
        UICenter.onFinished = OnCenterCompleteCallback;
        UpdateUI(true);
    }

    /// <summary>
    /// Returns the key of the last unfinished event in the iteration order of the valid-event
    /// dictionary. When every event is finished it falls back to the last key, and it returns 0
    /// only for an empty dictionary. Example: keys 5, 7, 9 with only 7 unfinished give 7; all
    /// finished give 9.
    /// </summary>
    int GetEventId()
    {
        int count = 0;
        int id = 0;
        int sum = 0;
        var dic = Singleton<ProxyRoyalDuel>.Instance.GetVaildEvents(out count);
        foreach (var item in dic)
        {
            if (!item.Value.IsFinished)
            {
                id = item.Key;
            }
            sum++;
            // Only true on the final item and only if no unfinished event was seen.
            if (id == 0 && sum == dic.Count)
            {
                id = item.Key;
            }
        }
        return id;
    }

    public void AddListener()
    {
        // OnSelect is registered with the same key and signature that ReleaseListener removes, so
        // the two calls must be kept in matching pairs.
        BroadcastMsg.Instance.AddListener<int, EventItem>(MSG_HUD.ROYALDUES_EVENT_SELECT_SUCCESS.ToString(), OnSelect);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<int, EventItem>(MSG_HUD.ROYALDUES_EVENT_SELECT_SUCCESS.ToString(), OnSelect);
    }

    public void Update()
    {
        timer += Time.deltaTime;
        // The countdown label is refreshed every frame; only the expiry check below waits for the
        // one-second tick.
        _handleTimer();
        if (timer >= 1)
        {
            timer = 0;
            _handleTimer();
            // When any event expired, the list is rebuilt with UpdateUI(true) so its items match
            // the shrunken event set.
            if (_handleEvent())
            {
                UpdateUI(true);
            }
        }
    }

    void _handleTimer()
    {
        // Remaining = 3h − (server now − event start). Example: started 1h20m ago gives 1:40:0.
        // The label has no zero padding, and the colour turns red once less than one hour remains.
        sp = new TimeSpan(3, 0, 0) - (ServerTime.Instance.GetTime() - EventTime);
        TimeLbl.text = sp.Hours + ":" + sp.Minutes + ":" + sp.Seconds;
        if (sp < new TimeSpan(1, 0, 0))
        {
            TimeLbl.color = new Color(161 / 255.0f, 40 / 255.0f, 40 / 255.0f, 1);
        }
        else
        {
            TimeLbl.color = new Color(0.996f, 0.918f, 0.627f, 1);
        }
    }

    /// <summary>
    /// Collects every saved event older than three hours that is not yet marked timed out, hands
    /// them to ProxyRoyalDuel in one batch and tells the red-point and star HUD to refresh. Returns
    /// true only when something was removed, so callers redraw only then.
    /// </summary>
    bool _handleEvent()
    {
        List<int> _removeEventList = new List<int>();
        foreach (var item in Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic)
        {
            // CompareTo returns 1 only when the elapsed time is greater, so an event exactly three
            // hours old is not yet removed.
            if ((ServerTime.Instance.GetTime() - DateTime.Parse(item.Value.Time)).CompareTo(new TimeSpan(3, 0, 0)) >= 1 && !item.Value.IsTimeOut)
            {
                _removeEventList.Add(item.Key);
            }
        }
        if (_removeEventList.Count != 0)
        {
            Singleton<ProxyRoyalDuel>.Instance.RemoveEvents(_removeEventList);
            BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
            //更新星运值
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ROYAL_STAR_ADD.ToString());

            // If the shown event just expired, a new one is picked; the caller then redraws with
            // it or closes the panel.
            if (_removeEventList.Contains(_eventId))
            {
                _eventId = GetEventId();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Redraws the panel for _eventId. With IsStart the list items are also created, trimmed and
    /// re-bound; without it only the main area changes, which is how OnSelect calls it.
    /// </summary>
    public void UpdateUI(bool IsStart = false)
    {
        if (_eventId == 0 || Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic.Count == Singleton<ProxyRoyalDuel>.Instance.GetTimeOutEventCount())
        {
            ClosePanel();
            return;
        }
        RoyalDuelEventInfo info = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic[_eventId];
        RoyalDuelEventsChoose _data = DataManager.RoyalDuelEventsChoose.Get(info.EventId);

        EventTime = DateTime.Parse(info.Time);
        _type = (RoyalEventType)_data.Type;
        if (info.IsTimeOut)
        {
            // Timed-out events show zero remaining instead of a negative span.
            sp = new TimeSpan(0, 0, 0);
        }
        else
        {
            sp = new TimeSpan(3, 0, 0) - (ServerTime.Instance.GetTime() - EventTime);
        }
        TimeLbl.text = sp.Hours + ":" + sp.Minutes + ":" + sp.Seconds;
        if (IsStart)
        {
            int _hash = 0;
            var _Activehash = Singleton<ProxyRoyalDuel>.Instance.GetVaildEvents(out _hash);
            if (EventItems != null)
            {
                int index = 1;
                int itemsCount = EventItems.Count;
                // Only adds items until there is one per valid event. Each new item sits 76 units
                // right of the previous one and is named by its zero-based index, a name
                // OnCenterCallback parses back into an int.
                foreach (var item in _Activehash)
                {
                    if (index > itemsCount)
                    {
                        EventItem _newItem = UnityEngine.Object.Instantiate(PrefabLoader.Instance.EventItemPrefab);
                        EventItems.Add(_newItem);
                        _newItem.transform.parent = EventItemsGrid.transform;
                        _newItem.transform.localScale = new Vector3(1, 1, 1);
                        _newItem.transform.localPosition = new Vector3((index - 1) * 76, 0, 0);
                        _newItem.gameObject.name = (index - 1).ToString();

                    }
                    index++;
                }

                // Surplus items are removed from the end backward so indexes still to be visited
                // stay valid.
                for (int i = EventItems.Count - 1; i >= 0; i--)
                {
                    if (i >= _Activehash.Count)
                    {
                        UnityEngine.Object.Destroy(EventItems[i].gameObject);
                        EventItems.RemoveAt(i);
                    }
                }

                int unFinishNum = 0;
                int finishNum = 0;
                // Finished events fill slots from the last one backward; unfinished events fill
                // slots backward from _hash places before the last. Example: 5 items and _hash = 2
                // put finished events at 4 and 3 and unfinished ones at 2, 1 and 0, when the out
                // count equals the number of finished events.
                foreach (var item in _Activehash)
                {
                    if (item.Value.IsFinished)
                    {
                        EventItems[EventItems.Count - 1 - finishNum].Init(ScrollView, item.Key);
                        if (item.Key == _eventId)
                        {
                            EventItems[EventItems.Count - 1 - finishNum].SelectFxObj.SetActive(true);
                            ActiveEventItem = EventItems[EventItems.Count - 1 - finishNum];
                        }
                        finishNum++;
                    }
                    else
                    {
                        EventItems[EventItems.Count - 1 - _hash - unFinishNum].Init(ScrollView, item.Key);
                        if (item.Key == _eventId)
                        {
                            EventItems[EventItems.Count - 1 - _hash - unFinishNum].SelectFxObj.SetActive(true);
                            ActiveEventItem = EventItems[EventItems.Count - 1 - _hash - unFinishNum];
                        }
                        unFinishNum++;
                    }
                }
            }
        }
        // A list that fits on screen is static: no dragging, no centering and no arrows.
        UICenter.enabled = !(EventItems.Count <= MaxCount);
        ScrollView.enabled = !(EventItems.Count <= MaxCount);
        if (EventItems.Count <= MaxCount)
        {
            UpBtn.SetActive(false);
            DownBtn.SetActive(false);
        }

        //更改主信息
        TitleLbl.text = _data.Describe;
        // Unfinished events show their choice view for the config type; finished ones show the
        // settlement view.
        if (!info.IsFinished)
        {
            ResultPanel.SetActive(false);
            switch ((RoyalEventType)_data.Type)
            {
                case RoyalEventType.Fight:
                    FightPanel.SetActive(true);
                    ShopPanel.SetActive(false);
                    OuRanPanel.SetActive(false);
                    BgSpriteFight.sprite2D = Common.GetSpriteFromResources("Hud/$HudRoyalDuel/EventsItems/" + _data.EventsPic);
                    Describe.text = _data.Body.Replace("\\n", "\n");
                    ConfirmTextLbl.text = _data.FirstChooseDescribe1;
                    CancelTextLbl.text = _data.SecondChooseDescribe2;
                    break;
                case RoyalEventType.Shop:
                    FightPanel.SetActive(false);
                    ShopPanel.SetActive(true);
                    OuRanPanel.SetActive(false);
                    BgSpriteShop.sprite2D = Common.GetSpriteFromResources("Hud/$HudRoyalDuel/EventsItems/" + _data.EventsPic);
                    ShopPreViewRoot.DestroyAllChild();
                    Describe1.text = _data.Body.Replace("\\n", "\n");
                    ConfirmTextLbl1.text = _data.FirstChooseDescribe1;

                    // The shop preview reads the first choice's end row, the same row
                    // Invoke_Confirm settles with. Each entry has the form
                    // "item;count:moneyType;price".
                    if (!string.IsNullOrEmpty(DataManager.RoyalDuelEventsEnd.Get(info.ChooseID1).ResultBargin))
                    {
                        var bargin = DataManager.RoyalDuelEventsEnd.Get(info.ChooseID1).ResultBargin.Split('|');
                        for (int i = 0, max = bargin.Length; i < max; i++)
                        {
                            NewItem newitem = UnityEngine.Object.Instantiate(PrefabLoader.Instance.NewItemPrefab);
                            newitem.m_alignment = AlignMentType.RoyalDuelEventItem;
                            newitem.Init(int.Parse(bargin[i].Split(':')[0].Split(';')[0]), int.Parse(bargin[i].Split(':')[0].Split(';')[1]), false, true);
                            newitem.transform.parent = ShopPreViewRoot;
                       
                            newitem.transform.localScale = Vector3.one * 1.6f;
                            newitem.transform.localPosition = Vector3.zero;
                            // A discount below 1 shows its tenths with the 折 suffix. Example:
                            // DisCount 0.5 on price 200 shows 5折 and a cost of 100, truncated to
                            // an int.
                            if (info.DisCount < 1)
                            {
                                newitem.FirstPassFlag.gameObject.SetActive(true);
                                newitem.FirstPassFlag.text = ((int)(info.DisCount * 10)).ToString()+"折";
                            }
                            else
                            {
                                newitem.FirstPassFlag.gameObject.SetActive(false);
                            }
                            int moneyType = int.Parse(bargin[i].Split(':')[1].Split(';')[0]);
                            // Each pass overwrites the money icon and amount, so with several
                            // entries the last entry's price is what is shown.
                            MoneyIcon.sprite2D = Common.GetSpriteFromResources("Textures/$Goods/" + (ItemType)moneyType);
                            int num = (int)(int.Parse(bargin[i].Split(':')[1].Split(';')[1]) * info.DisCount);
                            MoneyNum.text = num.ToString();
                        }
                    }


                    break;
                case RoyalEventType.Accidental:
                    FightPanel.SetActive(false);
                    ShopPanel.SetActive(false);
                    OuRanPanel.SetActive(true);
                    BgSpriteOuRan.sprite2D = Common.GetSpriteFromResources("Hud/$HudRoyalDuel/EventsItems/" + _data.EventsPic);
                    Describe2.text = _data.Body.Replace("\\n", "\n");
                    ConfirmTextLbl2.text = _data.FirstChooseDescribe1;
                    CancelTextLbl2.text = _data.SecondChooseDescribe2;
                    break;
            }
        }
        else
        {
            //——————————结算——————————
            RoyalDuelEventsEnd giftData = DataManager.RoyalDuelEventsEnd.Get(info.ChooseID);
            Dictionary<int, int> barginItems = new Dictionary<int, int>();
            Dictionary<int, int> gainItems = new Dictionary<int, int>();
            Dictionary<int, float> _buffDic = new Dictionary<int, float>();
            FightPanel.SetActive(false);
            ShopPanel.SetActive(false);
            OuRanPanel.SetActive(false);
            ResultPanel.SetActive(true);
            string IconStr = _data.EventsPic;
            IconResult.sprite2D = Common.GetSpriteFromResources("Hud/$HudRoyalDuel/EventsItems/" + IconStr);
            switch (_type)
            {
                case RoyalEventType.Fight:
                    CheckRewardItems(giftData, gainItems, _buffDic);
                    break;
                case RoyalEventType.Shop:
                    ItemDesc.gameObject.SetActive(false);
                    BgResult.gameObject.SetActive(false);
                    BuffResult.gameObject.SetActive(false);
                    break;
                case RoyalEventType.Accidental:
                    CheckRewardItems(giftData, gainItems, _buffDic);
                    break;
            }

            //文本
            DescribeResult.text = giftData.ResultDescribe.Replace("\\n", "\n");
        }
    }

    /// <summary>
    /// Centering handler from UICenterOnChild. It records the centered item, updates the arrows and
    /// pulls the view back inside the band where CenterOffset items remain on each side. It skips
    /// that correction in the frame the mouse button is released.
    /// </summary>
    void OnCenterCallback(GameObject centeredObject)
    {
        if (EventItems.Count <= MaxCount)
        {
            UpBtn.SetActive(false);
            DownBtn.SetActive(false);
            return;
        }
        _target = centeredObject.transform;
        UpdateUpDownDisplay();
        if (EventItems == null || EventItems.Count == 0)
        {
            return;
        }

        if (Input.GetMouseButtonUp(0))
        {
            return;
        }
        // Item names are zero-based indexes set when the items were created, so they compare
        // directly with CenterOffset. Example: 10 items and offset 2 allow centering only on
        // indexes 2 through 7.
        if (int.Parse(centeredObject.name) < CenterOffset)
        {
            Transform _t = EventItems[CenterOffset].transform;
            UICenter.CenterOn(_t);
            return;
        }
        else if (int.Parse(centeredObject.name) > EventItems.Count - 1 - CenterOffset)
        {
            Transform _t = EventItems[EventItems.Count - 1 - CenterOffset].transform;
            UICenter.CenterOn(_t);
            return;
        }

    }

    void OnCenterCompleteCallback()
    {
    }

    /// <summary>
    /// At or before the first allowed center only Down is shown, at or after the last allowed
    /// center only Up is shown, and in between both show with their position tweens restarted from
    /// the beginning.
    /// </summary>
    public void UpdateUpDownDisplay()
    {
        if (_target == null)
        {
            return;
        }
        EventItem eventItem = _target.gameObject.GetComponent<EventItem>();
        int index = EventItems.IndexOf(eventItem);
        if (index <= CenterOffset)//滚动到最上面
        {
            UpBtn.SetActive(false);
            DownBtn.SetActive(true);
        }
        else if (index >= EventItems.Count - 1 - CenterOffset)//滚动到最下面
        {
            UpBtn.SetActive(true);
            DownBtn.SetActive(false);
        }
        else
        {
            UpBtn.SetActive(true);
            TweenPosition _tweenpos = null;
            _tweenpos = UpBtn.GetComponent<TweenPosition>();
            _tweenpos.ResetToBeginning();
            _tweenpos.PlayForward();
            DownBtn.SetActive(true);
            _tweenpos = DownBtn.GetComponent<TweenPosition>();
            _tweenpos.ResetToBeginning();
            _tweenpos.PlayForward();
        }
    }

    public void Reposition()
    {
        // MonoBehaviour.Invoke finds the method by its string name, so renaming _reposition breaks
        // the delayed reset silently.
        this.Invoke("_reposition", 0.1f);
    }

    void _reposition()
    {
        ScrollView.ResetPosition();
    }

    public void Invoke_Confirm()
    {
        // Confirm settles with the event's first choice id; Invoke_Cancel uses the second.
        Invoke_Choose(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic[_eventId].ChooseID1);
    }


    /// <summary>
    /// Settles the shown event with the given choice. Fight and accidental choices build reward and
    /// buff lists and apply buffs at once. A shop choice builds cost and gain lists and returns
    /// with a tip, before anything is saved, when the player cannot pay the discounted cost. All
    /// paths then show the result, mark the event finished, refresh its item and send one exchange
    /// request with the cost, the gains and the discount.
    /// </summary>
    void Invoke_Choose(int chooseId)
    {
        RoyalDuelEventInfo info = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic[_eventId];
        RoyalDuelEventsEnd giftData = DataManager.RoyalDuelEventsEnd.Get(chooseId);
        RoyalDuelEventsChoose _eventdata = DataManager.RoyalDuelEventsChoose.Get(info.EventId);
        Dictionary<int, int> barginItems = new Dictionary<int, int>();
        Dictionary<int, int> gainItems = new Dictionary<int, int>();
        Dictionary<int, float> _buffDic = new Dictionary<int, float>();
        string IconStr = _eventdata.EventsPic;
        IconResult.sprite2D = Common.GetSpriteFromResources("Hud/$HudRoyalDuel/EventsItems/" + IconStr);
        switch (_type)
        {
            case RoyalEventType.Fight:
                CheckRewardItems(giftData, gainItems, _buffDic);

                //增加buff
                if (_buffDic.Count > 0)
                {
                    Singleton<ProxyRoyalDuel>.Instance.GetBuff(0, _buffDic, null);
                    //更新星运值
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ROYAL_STAR_ADD.ToString());
                }
                break;
            case RoyalEventType.Shop:
                //物品显示
                if (!string.IsNullOrEmpty(giftData.ResultBargin))
                {
                    var bargin = giftData.ResultBargin.Split('|');
                    for (int i = 0, max = bargin.Length; i < max; i++)
                    {
                        string[] array = bargin[i].Split(':');
                        // Cost maps money type to price and gain maps item id to count; a repeated
                        // money type or item id in one row makes Dictionary.Add throw.
                        barginItems.Add(int.Parse(array[1].Split(';')[0]), int.Parse(array[1].Split(';')[1]));
                        gainItems.Add(int.Parse(array[0].Split(';')[0]), int.Parse(array[0].Split(';')[1]));
                    }
                }
                if (!_itemsEnough(barginItems, ProxyUser.Instance.RecLogin, info.DisCount))
                {
                    HudTips.Instance.PlayTip("所需物品数量不足！");

                    return;

                }
                ItemDesc.gameObject.SetActive(false);
                BgResult.gameObject.SetActive(false);
                BuffResult.gameObject.SetActive(false);
                break;
            case RoyalEventType.Accidental:
                CheckRewardItems(giftData, gainItems, _buffDic);
                //增加buff
                if (_buffDic.Count > 0)
                {
                    Singleton<ProxyRoyalDuel>.Instance.GetBuff(0, _buffDic, null);
                    //更新星运值
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ROYAL_STAR_ADD.ToString());
                }
                break;
        }

        //文本
        DescribeResult.text = giftData.ResultDescribe.Replace("\\n", "\n");

        FightPanel.SetActive(false);
        ShopPanel.SetActive(false);
        OuRanPanel.SetActive(false);
        ResultPanel.SetActive(true);
        // The result popup opens only when the end row has a cost, a buff or items to show.
        if (!string.IsNullOrEmpty(giftData.ResultBargin) || !string.IsNullOrEmpty(giftData.Resultbuff) || !string.IsNullOrEmpty(giftData.ResultThings))
        {
            _RoyalDuelEventResultPanel.OpenPanel();
            _RoyalDuelEventResultPanel.SetData(giftData);
        }

        // Marking the event finished comes before refreshing ActiveEventItem so the item redraws
        // in its finished state.
        Singleton<ProxyRoyalDuel>.Instance.FinishEvents(_eventId, chooseId);


        //更新星运值
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ROYAL_STAR_ADD.ToString());

        ActiveEventItem.UpdateUI();
        ProxyUser.Instance.ExChangeItemTip = "事件触发";
        // For fight and accidental choices barginItems is empty, so the request only grants the
        // items CheckRewardItems collected.
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
                                            barginItems, gainItems, info.DisCount, false, null, null, true, true, false, null, null);


    }

    /// <summary>
    /// Returns false for a null save. A discount in [0, 1) scales each cost and truncates it, and
    /// any other discount keeps the costs as given. Example: 199 at 0.5 needs 99. Gold, silver and
    /// WuMuCoin are checked against the user's currency fields; every other key needs a bag entry
    /// at least as large. Empty costs return true.
    /// </summary>
    bool _itemsEnough(Dictionary<int, int> Items, RecLogin UserSave, float discount = 1)
    {
        if (UserSave != null)
        {
            Dictionary<int, int> _Item = new Dictionary<int, int>();
            if (discount < 1 && discount >= 0)
            {
                foreach (var item in Items)
                {
                    _Item.Add(item.Key, (int)(item.Value * discount));
                }
            }
            else
            {
                _Item = Items;
            }
            foreach (var item in _Item)
            {
                switch ((ItemType)item.Key)
                {
                    case ItemType.Gold:
                        if (UserSave.UserInfo.Gold < item.Value)
                        {
                            return false;
                        }
                        break;
                    case ItemType.Silver:
                        if (UserSave.UserInfo.Silver < item.Value)
                        {
                            return false;
                        }
                        break;
                    case ItemType.WuMuCoin:
                        if (UserSave.UserInfo.WuMuCoin < item.Value)
                        {
                            return false;
                        }
                        break;
                    default:
                        if (!UserSave.UserInfo.Bag.ContainsKey(item.Key) || (int)UserSave.UserInfo.Bag[item.Key] < item.Value)
                        {
                            return false;
                        }
                        break;
                }
            }
            return true;
        }
        return false;
    }


    /// <summary>
    /// Fills the settlement area from an end row. "id;count|…" entries in ResultThings become item
    /// icons and are added to gainItem, and attribute strings in Resultbuff are added to _buffDic
    /// by attribute id and written as coloured text. When both are present they take ItemPos and
    /// BuffPos; a lone one takes CenterPos. The background shows when either is present.
    /// </summary>
    void CheckRewardItems(RoyalDuelEventsEnd _data, Dictionary<int, int> gainItem, Dictionary<int, float> _buffDic)
    {
        bool isShow = false;
        if (!string.IsNullOrEmpty(_data.ResultThings))
        {
            ItemsRoot.DestroyAllChild();
            ItemDesc.gameObject.SetActive(true);
            isShow = true;
            var resultThing = _data.ResultThings.Split('|');
            for (int i = 0, max = resultThing.Length; i < max; i++)
            {
                NewItem newItem = UnityEngine.Object.Instantiate(PrefabLoader.Instance.NewItemPrefab);
                newItem.m_alignment = AlignMentType.OnlyPicAndNum;
          
                newItem.Init(int.Parse(resultThing[i].Split(';')[0]), int.Parse(resultThing[i].Split(';')[1]), false, true);
                newItem.transform.parent = ItemsRoot;
                newItem.transform.localScale = Vector3.one * 1.05f;
                newItem.transform.localPosition = Vector3.zero;
                // Same id parsed twice in one row makes this Add throw, like the buff Add below.
                gainItem.Add(int.Parse(resultThing[i].Split(';')[0]), int.Parse(resultThing[i].Split(';')[1]));
            }
           
            if (!string.IsNullOrEmpty(_data.Resultbuff))
            {
                ItemDesc.transform.localPosition = ItemPos;
            }
            else
            {
                ItemDesc.transform.localPosition = CenterPos;
            }
        }
        else
        {
            ItemsRoot.DestroyAllChild();
            ItemDesc.gameObject.SetActive(false);
        }
        string _brownColor = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        string _redColor = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        if (!string.IsNullOrEmpty(_data.Resultbuff))
        {
            var _buffRet = _data.Resultbuff.Split('|');
            BuffResult.gameObject.SetActive(true);
            BuffResult.text = string.Empty;
            isShow = true;
            for (int i = 0, max = _buffRet.Length; i < max; i++)
            {
                // Adding a second buff for the same attribute id in one row throws, since
                // Dictionary.Add does not overwrite.
                _buffDic.Add(ProxyAttr.GetAttrID(_buffRet[i]), ProxyAttr.GetAttrValue(_buffRet[i]));
                string _str = string.Empty;
                // Positive values get an explicit plus sign; negative ones keep the sign from
                // HandleBuffStr.
                if (ProxyAttr.GetAttrValue(_buffRet[i]) > 0)
                {
                    _str = "+" + Singleton<ProxyRoyalDuel>.Instance.HandleBuffStr(_buffRet[i]);
                }
                else
                {
                    _str = Singleton<ProxyRoyalDuel>.Instance.HandleBuffStr(_buffRet[i]);

                }

                // Brown prefix, "你的", the attribute name, then the red value closed by the NGUI
                // [-] colour tag, so each buff ends back in brown.
                BuffResult.text += string.Format("{3}你的{0}{1}{2}[-] ",
                                            ProxyAttr.GetAttributeDataById(ProxyAttr.GetAttrID(_buffRet[i])).Name1, _redColor, _str, _brownColor);

            }
            if (!string.IsNullOrEmpty(_data.ResultThings))
            {
                BuffResult.transform.localPosition = BuffPos;
            }
            else
            {
                BuffResult.transform.localPosition = CenterPos;
            }
        }
        else
        {
            BuffResult.gameObject.SetActive(false);
        }
        BgResult.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Moves the center ScollSpeed items toward the start, clamped at CenterOffset. Example: index
    /// 4, speed 3 and offset 2 go to 2.
    /// </summary>
    public void Invoke_Up()
    {
        if (EventItems.Count <= MaxCount)
        {
            return;
        }
        _target = null;
        if (UICenter.centeredObject == null)
        {
            // Recenter first so there is a centered object to read the current index from.
            UICenter.Recenter();
        }
        EventItem current = UICenter.centeredObject.GetComponent<EventItem>();
        int currentindex = EventItems.IndexOf(current);
        int index = (currentindex - ScollSpeed);
        if (index < CenterOffset)
        {
            index = CenterOffset;
        }
        _target = EventItems[index].transform;
        UICenter.CenterOn(_target);
    }
    /// <summary>
    /// Moves the center ScollSpeed items toward the end, clamped at Count − 1 − CenterOffset.
    /// Example: 10 items, offset 2, speed 3 and index 6 go to 7.
    /// </summary>
    public void Invoke_Down()
    {
        if (EventItems.Count <= MaxCount)
        {
            return;
        }
        _target = null;
        if (UICenter.centeredObject == null)
        {
            UICenter.Recenter();
        }
        EventItem current = UICenter.centeredObject.GetComponent<EventItem>();
        int currentindex = EventItems.IndexOf(current);
        int index = (currentindex + ScollSpeed);
        if (index > EventItems.Count - 1 - CenterOffset)
        {
            index = EventItems.Count - 1 - CenterOffset;
        }
        _target = EventItems[index].transform;
        UICenter.CenterOn(_target);
    }

    public void Invoke_Cancel()
    {
        Invoke_Choose(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic[_eventId].ChooseID2);
    }

    /// <summary>
    /// Handles the select broadcast: it highlights only the chosen item and redraws without
    /// rebuilding the list. The expiry check runs first so a choice that just expired is replaced
    /// or closes the panel.
    /// </summary>
    public void OnSelect(int eventId, EventItem item)
    {
        _eventId = eventId;
        ActiveEventItem = item;
        for (int i = 0; i < EventItems.Count; i++)
        {
            EventItems[i].SelectFxObj.gameObject.SetActive(false);
        }
        ActiveEventItem.SelectFxObj.gameObject.SetActive(true);
        _handleEvent();
        UpdateUI();
    }

    public void OpenPanel(Callback callback = null)
    {
        // The object is activated before SetData because SetData may close it again at once when
        // no event is left.
        this.gameObject.SetActive(true);
        CloseCallback = callback;
        PanelEffect.Do(0, false, null);
        SetData();

        //更新星运值
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ROYAL_STAR_ADD.ToString());
    }

    /// <summary>
    /// Runs the stored close callback and then tells the HUD manager it may show the next popup.
    /// </summary>
    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
        if (CloseCallback != null)
        {
            CloseCallback();
        }
        _manager.NeedPopNext=true;
    }
}
