/*
 * Drives the hero roster screen: it builds a sorted list of CardInfo entries from the card table
 * and the logged-in user's data, then passes the selected card to the left, right, bottom, detail,
 * fashion and XiaYuan panels. Init1 prepares the child panels. InitByCoroutine, or its synchronous
 * twin SetOpenHudType, then builds the list, initializes the panels, selects a starting card and
 * opens the view chosen by the guide panel. Handlers registered in AddListener refresh the panels
 * after star, step, fashion, material and weapon changes. The _openDetail and _openXiaYuan flags
 * decide whether closing backs out of a sub-view or closes the whole screen.
 */
using UnityEngine;
using System.Collections;

using Broadcast;
using System.Collections.Generic;
using System;

public class HudXiaKe : HudBase
{
    public XiaKeLeftPanel                            XiaKeLeftPanel;
    public XiaKeRightPanel                           XiaKeRightPanel;
    public XiaKeBottomPanel                          XiaKeBottomPanel;
    public XiaKeRoleDetailPanel                      XiaKeRoleDetailPanel;
    public XiaKeGuidePanel                           XiaKeGuidePanel;
    public XiaKeFashionPanel                         XiaKeFashionPanel;
    public TianFuTipsPanel                           TianFuTipsPanel;
    public SkillTipsPanel                            SkillTipsPanel;
    public XiakeUpStarSuccessPanel                   XiakeUpStarSuccessPanel;
    //  主界面侠缘Panel
    public XiaYuanPanel                              XiaYuanPanel;
    /// <summary>
    /// Current selection, set by OnSelectCardItem or SelectCardItemById and read by the star,
    /// weapon and fashion handlers.
    /// </summary>
    private CardInfo                                 _selectCardInfo;
    public List<PanelEffect>                         OpenDetailPanelEffect;
    
    /// <summary>
    /// Card id to select on the next InitByCoroutine or SetOpenHudType. A value of 0 means the
    /// first entry of the sorted list; both methods reset it to 0 after using it.
    /// </summary>
    private int                                      _initSelectCardId = 0;
    /// <summary>
    /// Card id to level map used as the sort key inside each segment. It is filled only on the
    /// SetData call that finds it still null.
    /// </summary>
    private Dictionary<int, CARD_LEVEL>              _allCardInfoLevel = null;
    /// <summary>
    /// Roster cards in display order. SetData updates existing entries in place, so a CardInfo
    /// already held as the selection keeps receiving new values.
    /// </summary>
    private List<CardInfo>                           allCardInfoLst = new List<CardInfo>();
    public CardInfo                                  SelectCardInfo
    {
        get { return _selectCardInfo; }
    }

    private bool _openDetail = false;

    private bool _openXiaYuan = false;
   
    /// <summary>
    /// Sets up the fashion, right and guide panels and hides the three popups. Any id stored by
    /// SelectFirstCardItem before this call is cleared.
    /// </summary>
    public override void Init1()
    {
        base.Init1();
        this.XiaKeFashionPanel.Init1();
        this.XiaKeRightPanel.Init1(this);
        this.XiaKeGuidePanel.Init1();
        this.TianFuTipsPanel.ClosePanel();
        this.SkillTipsPanel.ClosePanel();
        this.XiakeUpStarSuccessPanel.ClosePanel();
        _initSelectCardId = 0;
    }

    /// <summary>
    /// Yields a frame between stages: rebuild data; initialize panels with fashion and XiaYuan
    /// hidden; select the starting card; open the guide's requested view; then signal completion.
    /// </summary>
    public override IEnumerator InitByCoroutine()
    {
        yield return null;
        HudManager.Instance.CloseHud(HudType.HudGetCardItem);
        SetData();
        yield return null;

        this.XiaKeLeftPanel.Init(this);
        this.XiaKeRightPanel.Init();
        this.XiaKeBottomPanel.Init(this);
        this.XiaKeRoleDetailPanel.Init(this);
        this.XiaKeGuidePanel.Init(this);
        this.XiaKeFashionPanel.Init(this);
        this.XiaKeFashionPanel.gameObject.SetActive(false);

        this.XiaYuanPanel.Init(this);
        this.XiaYuanPanel.gameObject.SetActive(false);
        
        yield return null;

        // Selects the first entry when no id was requested, otherwise the entry with that id. If
        // the id is not in the list, nothing is selected here.
        for(int i = 0; i < allCardInfoLst.Count; i++)
        {
            if(_initSelectCardId == 0)
            {
                this.OnSelectCardItem(allCardInfoLst[i]);
                break;
            }
            else
            {
                if(allCardInfoLst[i].CardId == _initSelectCardId)
                {
                    this.OnSelectCardItem(allCardInfoLst[i]);
                    break;
                }
            }
        }
        _initSelectCardId = 0;
       
        //  更新界面显示
        if(this.XiaKeGuidePanel.InitClickPanelIndex == 0)
        {
            // InitClickPanelIndex 0 shows the roster with its right buttons. Values 1, 2 and 3
            // hide the buttons and open the detail, weapon and clothe views; any other value opens
            // nothing.
            XiaKeRightPanel.RightBtnsPanel.SetActive(true);
            XiaKeGuidePanel.Invoke_XiaKe();
        }
        else if(this.XiaKeGuidePanel.InitClickPanelIndex == 1)
        {
            XiaKeRightPanel.RightBtnsPanel.SetActive(false);
            XiaKeGuidePanel.Invoke_OpenDetail();
        }
        else if(this.XiaKeGuidePanel.InitClickPanelIndex == 2)
        {
            XiaKeRightPanel.RightBtnsPanel.SetActive(false);
            XiaKeGuidePanel.Invoke_Weapon();
        }
        else if(this.XiaKeGuidePanel.InitClickPanelIndex == 3)
        {
            XiaKeRightPanel.RightBtnsPanel.SetActive(false);
            XiaKeGuidePanel.Invoke_Clothe();
        }
        // Reset so the next opening defaults to the roster view.
        this.XiaKeGuidePanel.InitClickPanelIndex = 0;
        yield return null;
        this.InitByCoroutineCallback();
    }

    /// <summary>
    /// Same sequence as InitByCoroutine, done within one call: data rebuild, panel init, starting
    /// selection and guide view. It does not close HudGetCardItem first.
    /// </summary>
    public void SetOpenHudType()
    {
        SetData();

        this.XiaKeLeftPanel.Init(this);
        this.XiaKeRightPanel.Init();
        this.XiaKeBottomPanel.Init(this);
        this.XiaKeRoleDetailPanel.Init(this);
        this.XiaKeGuidePanel.Init(this);
        this.XiaKeFashionPanel.Init(this);
        this.XiaKeFashionPanel.gameObject.SetActive(false);

        this.XiaYuanPanel.Init(this);
        this.XiaYuanPanel.gameObject.SetActive(false);

        for(int i = 0; i < allCardInfoLst.Count; i++)
        {
            if(_initSelectCardId == 0)
            {
                this.OnSelectCardItem(allCardInfoLst[i]);
                break;
            }
            else
            {
                if(allCardInfoLst[i].CardId == _initSelectCardId)
                {
                    this.OnSelectCardItem(allCardInfoLst[i]);
                    break;
                }
            }
        }
        _initSelectCardId = 0;

        if(this.XiaKeGuidePanel.InitClickPanelIndex == 0)
        {
            XiaKeRightPanel.RightBtnsPanel.SetActive(true);
            XiaKeGuidePanel.Invoke_XiaKe();
        }
        else if(this.XiaKeGuidePanel.InitClickPanelIndex == 1)
        {
            XiaKeRightPanel.RightBtnsPanel.SetActive(false);
            XiaKeGuidePanel.Invoke_OpenDetail();
        }
        else if(this.XiaKeGuidePanel.InitClickPanelIndex == 2)
        {
            XiaKeRightPanel.RightBtnsPanel.SetActive(false);
            XiaKeGuidePanel.Invoke_Weapon();
        }
        else if(this.XiaKeGuidePanel.InitClickPanelIndex == 3)
        {
            XiaKeRightPanel.RightBtnsPanel.SetActive(false);
            XiaKeGuidePanel.Invoke_Clothe();
        }
        this.XiaKeGuidePanel.InitClickPanelIndex = 0;
        this.InitByCoroutineCallback();
    }
    //  获取所有卡信息
    
    public void SetData()
    {
        
        // Rebuilds allCardInfoLst from DataManager.CardData and skips cards that CheckNeedShowCard
        // rejects. Known ids are updated in place and new ones are appended. The whole list is
        // re-sorted on every call.
        bool     _needSort = false;
        // Levels are recorded only while the map is being created; later calls reuse it unchanged.
        if(_allCardInfoLevel == null)
        {
            _needSort   =   true;
            _allCardInfoLevel = new Dictionary<int, CARD_LEVEL>();
            
        }
        CardInfo    _cardInfo = null;
        bool        _getSameObject = false;
        foreach(CardData _data in DataManager.CardData)
        {
            //  判断此ID武将需不需要显示
            if(!ProxyUser.Instance.CheckNeedShowCard(_data.Id))
            {
                continue;
            }
            // Linear search through the private indexer; -1 means the card is not in the list yet.
            int index = this[_data.Id];
            if(index != -1)
            {
                _cardInfo = allCardInfoLst[index];
                _getSameObject = true;
            }
            else
            {
                _cardInfo = new CardInfo();
                _cardInfo.CardId     = _data.Id;                
            }

            // Unowned cards get star 0, which sortData uses to tell owned from unowned.
            if(ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_cardInfo.CardId))
            {
                _cardInfo.CardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[_cardInfo.CardId];
            }
            else
            {
                _cardInfo.CardStar   = 0;
            }
            _cardInfo.WeaponId   = ProxyUser.Instance.GetCurrectFashionId(_cardInfo.CardId, ItemType.Weapon);
            _cardInfo.SkinId     = ProxyUser.Instance.GetCurrectFashionId(_cardInfo.CardId, ItemType.Skin);
            _cardInfo.StepLv     = (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[_cardInfo.CardId];
            if(!_getSameObject)
            {
                allCardInfoLst.Add(_cardInfo);
            }
            // Cleared so the next card is appended unless the lookup finds it.
            _getSameObject = false;
            if(_needSort)
            {
                _allCardInfoLevel[_cardInfo.CardId]  = (CARD_LEVEL)_data.Level;
            }
            

        }
        this.sortData();
    }

    public List<CardInfo> AllCardInfoLst
    {
        get{return allCardInfoLst;}
    }

    /// <summary>
    /// Returns the list position of the card id, or -1 when it is absent.
    /// </summary>
    private int this[int _cardId]
    {
        get
        {
            for(int i = 0; i < allCardInfoLst.Count; i++)
            {
                if(allCardInfoLst[i].CardId == _cardId)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Partitions the list in one pass into three blocks, then sorts each block by level. The
    /// blocks are: unowned cards whose star-upgrade red point is lit, then owned cards (star above
    /// 0), then the remaining unowned cards. Each move inserts the card at its block boundary and
    /// removes the old copy, which has shifted to i + 1, so Count never changes.
    /// </summary>
    private void sortData()
    {
        int _index = 0;
        int _secondIndex = 0;
        for(int i = 0, _n = allCardInfoLst.Count; i < _n; i++)
        {
            if(allCardInfoLst[i].CardStar == 0)
            {   
                if(RedPointMonitor.CardUpgradeStarRedPoint(allCardInfoLst[i].CardId))
                {
                    // Example: [A unowned without red point, B owned, C unowned with red point].
                    // At i=1, B moves to 0, giving [B, A, C] and _secondIndex 1. At i=2, C moves
                    // to 0, giving [C, B, A], with _index 1 and _secondIndex 2.
                    allCardInfoLst.Insert(_index, allCardInfoLst[i]);
                    allCardInfoLst.RemoveAt(i + 1);
                    // Inserting into the front block pushes the owned block right by one, so its
                    // end marker _secondIndex also advances.
                    _index++;
                    _secondIndex++;
                }
                else
                {
                   continue;
                }
            }
            else
            {
                allCardInfoLst.Insert(_secondIndex, allCardInfoLst[i]);
                allCardInfoLst.RemoveAt(i + 1);
                _secondIndex++;
            }
        }

        // The segments are the half-open ranges [0,_index), [_index,_secondIndex) and
        // [_secondIndex,Count).
        this.sortBySegment(allCardInfoLst, 0, _index);

        this.sortBySegment(allCardInfoLst, _index, _secondIndex);

        this.sortBySegment(allCardInfoLst, _secondIndex, allCardInfoLst.Count);
    }

    /// <summary>
    /// Orders one half-open range by ascending CARD_LEVEL. For each i it swaps in any later entry
    /// with a lower level, so position i ends with the minimum of the rest. Equal levels are never
    /// swapped directly, but earlier swaps can reorder them: [2a, 2b, 1] becomes [1, 2b, 2a].
    /// </summary>
    private void sortBySegment(List<CardInfo> _cardLst, int _startIndex, int _endIndex)
    {
        CardInfo _card = null;
        for(int i = _startIndex; i < _endIndex; i++)
        {
            for(int j = i; j < _endIndex; j++)
            {
                if(_allCardInfoLevel[_cardLst[i].CardId] > _allCardInfoLevel[_cardLst[j].CardId])
                {

                    _card = _cardLst[j];
                    _cardLst[j] = _cardLst[i];
                    _cardLst[i] = _card;
                }
            }
        }


    }


    /// <summary>
    /// Each registration here is mirrored in ReleaseListener with the same message and method; a
    /// new handler needs its release added there too.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<CardInfo>(MSG_HUD.ON_SELECT_CARD_INFO.ToString(),     OnSelectCardItem);

        BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.UPDDATE_CARD_STAR.ToString(),           OnUpdateCardStar);

        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.XIAKE_SELECT_SKILL.ToString(),           this.ShowSkillTipPanel);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_MATERIALS.ToString(),                 this.UpdateMaterials);

        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.GAIN_FASHION.ToString(),                 this.OnGainFashion);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.EQUIP_FASHION.ToString(),                this.OnEquipFashion);

        this.XiaKeRightPanel.AddListener();

        //  英雄升阶成功
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.CARD_STEP_SUCCESS.ToString(),            this.StepSuccessCallback);

        // 武器进化
        BroadcastMsg.Instance.AddListener(MSG_HUD.WeaponsPolish.ToString(),                     this.OnWeaponPolish);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<CardInfo>(MSG_HUD.ON_SELECT_CARD_INFO.ToString(), OnSelectCardItem);

        BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.UPDDATE_CARD_STAR.ToString(),       OnUpdateCardStar);

        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.XIAKE_SELECT_SKILL.ToString(),       this.ShowSkillTipPanel);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_MATERIALS.ToString(),             this.UpdateMaterials);

        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.GAIN_FASHION.ToString(),             this.OnGainFashion);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.EQUIP_FASHION.ToString(),            this.OnEquipFashion);

        this.XiaKeRightPanel.ReleaseListener();

        //  英雄升阶成功
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.CARD_STEP_SUCCESS.ToString(),        this.StepSuccessCallback);
        
        // 武器进化
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.WeaponsPolish.ToString(),                 this.OnWeaponPolish);

    }

    /// <summary>
    /// Does nothing while the XiaYuan view is open. Otherwise it stores the card and puts it into
    /// the list slot with the same id, so the list and the selection share one object. It shows the
    /// wait-load HUD if the skin model is not pooled, then pushes the card to each panel.
    /// </summary>
    public void OnSelectCardItem(CardInfo cardInfo)
    {
        if(OpenXiaYuan)
        {
            return;
        }
        this._selectCardInfo = cardInfo;
        for (int i = 0; i < allCardInfoLst.Count; i++)
        {
            if (allCardInfoLst[i].CardId == this._selectCardInfo.CardId)
            {
                allCardInfoLst[i]=this._selectCardInfo;
                break;
            }
        }
        // The model path is built from the selected skin, so SkinId must already be set on the
        // card.
        string _cardModelPath = ResourceType.ModelEasy+"/"+DataManager.GetSkinDataByID(_selectCardInfo.CardId, _selectCardInfo.SkinId).ModelName;
        
        if(!PoolManager.Instance.IsHaveResource(_cardModelPath))
        {
            HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, false, null, true, string.Empty);            
        }
                
        
        this.XiaKeLeftPanel.OnSelectCardItem(cardInfo);

        this.XiaKeRightPanel.SetData(cardInfo);

        this.PlayCardSpeeking(cardInfo.CardId);

        // Reads SelectCardData from the right panel after XiaKeRightPanel.SetData has run for this
        // card, so this call must stay below it.
        this.XiaKeFashionPanel.OnSelectCardItem(this.XiaKeRightPanel.SelectCardData);

        this.XiaKeRoleDetailPanel.SetData(cardInfo);

        this.XiaKeRightPanel.CharLANSALIXPanel.SetData(cardInfo);
    }

    /// <summary>
    /// Repeats the panel updates of OnSelectCardItem one frame later. It skips the XiaYuan check,
    /// the list swap and the model cache check, and does not store the selection.
    /// </summary>
    private IEnumerator SelectCard(CardInfo cardInfo)
    {
        yield return null;
        this.XiaKeLeftPanel.OnSelectCardItem(cardInfo);

        this.XiaKeRightPanel.SetData(cardInfo);

        this.PlayCardSpeeking(cardInfo.CardId);

        this.XiaKeFashionPanel.OnSelectCardItem(this.XiaKeRightPanel.SelectCardData);

        this.XiaKeRoleDetailPanel.SetData(cardInfo);

        this.XiaKeRightPanel.CharLANSALIXPanel.SetData(cardInfo);
    }

    /// <summary>
    /// Selects through the left panel's card map and updates only the left and right panels. A null
    /// map or an unknown id leaves the selection unchanged.
    /// </summary>
    public void SelectCardItemById(int cardId)
    {
        if(this.XiaKeLeftPanel.AllHeroCards != null && this.XiaKeLeftPanel.AllHeroCards.ContainsKey(cardId))
        {
            _selectCardInfo = this.XiaKeLeftPanel.AllHeroCards[cardId].CardInfo;
            this.XiaKeLeftPanel.OnSelectCardItem(_selectCardInfo);
            this.XiaKeRightPanel.SetData(_selectCardInfo);
        }
    }
    /// <summary>
    /// Only records the id. It takes effect on the next InitByCoroutine or SetOpenHudType, which
    /// select it if the id is in the list.
    /// </summary>
    public void SelectFirstCardItem(int cardId)
    {
        _initSelectCardId = cardId;
    }
    

    /// <summary>
    /// Handles a star change for the selected card and returns early when the user does not own it.
    /// It copies the new star, rebuilds and re-sorts the list, and refreshes the panels. It then
    /// plays the upgrade effect and sound, and shows the success popup unless isNew is true.
    /// </summary>
    public void OnUpdateCardStar(bool isNew = false)
    {
        if(!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_selectCardInfo.CardId))
        {
            return;
        }
        
        
        if(_selectCardInfo != null)
        {
            _selectCardInfo.CardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[_selectCardInfo.CardId];
        }
        
        // When the selection came from OnSelectCardItem it is the same object as its list entry,
        // so this rebuild updates it rather than replacing it.
        SetData();
        
        this.XiaKeLeftPanel.UpdateUI(true);

        this.XiaKeRightPanel.SetData(_selectCardInfo);

        this.XiaKeRightPanel.XiaKeTianFuPanel.Refresh(this.XiaKeRightPanel.SelectCardData);

        if(!isNew)
        {
            this.XiakeUpStarSuccessPanel.OpenPanel(XiaKeRightPanel.SelectCardData, false);
        }
        
        this.XiaKeRightPanel.PlayUpgradeStarFx();

        AudioManager.PlaySound(AudioManager.YiJianStepPath, 0.1f);

        this.XiaKeBottomPanel.UpdateUI();

        this.XiaKeFashionPanel.OnUpgradeStar();
    }

    //  升阶成功
    public void StepSuccessCallback(int stepLv)
    {
        // Only the right panel receives stepLv. The success popup shows the step panel's card data
        // with its flag set to true, where the star path passes false.
        this.XiaKeLeftPanel.UpdateUI(true);
        this.XiaKeRightPanel.StepSuccessCallback(stepLv);
        this.XiaKeBottomPanel.UpdateUI();
        this.XiakeUpStarSuccessPanel.OpenPanel(this.XiaKeRightPanel.XiaKeCardStepPanel.StepCardData, true);
        this.XiaKeRightPanel.PlayUpgradeStarFx();
        AudioManager.PlaySound(AudioManager.YiJianStepPath, 0.1f);
        
    }

    /// <summary>
    /// Forwards the centred fashion item's data and slot type to the right panel.
    /// </summary>
    public void OnCenterItem(FashionItem item, ItemType itemtype)
    {
        this.XiaKeRightPanel.ChangeFashion(item.Data, itemtype);
    }

    /// <summary>
    /// Closing backs out one layer at a time: the detail view first, then the XiaYuan view. Only
    /// with neither open does it close the HUD through the base class.
    /// </summary>
    public override void Invoke_Close()
    {
        XiaKeRightPanel.RightBtnsPanel.SetActive(false);
        // The pending shop type is copied before the static field is reset below, because the
        // async callback may run after that reset and would then read None.
        ItemType _shopType = HudFashionShop.FashionShopToXiaKeItemType;
        if(HudFashionShop.FashionShopToXiaKeItemType != ItemType.None)
        {
            HudManager.Instance.OpenHudAsync(HudType.HudFashionShop, false, (_hud)=>
                {
                    HudFashionShop _fHud = _hud as HudFashionShop;
                    
                    if(_fHud != null)
                    {
                        _fHud.SetData(_shopType);
                        HudFashionShop.FashionShopToXiaKeItemType = ItemType.None;
                    }
                    
                });
            HudFashionShop.FashionShopToXiaKeItemType = ItemType.None;
        }

        if(this._openDetail == true)
        {
            //  关闭武将详细
            if(this.XiaKeFashionPanel.gameObject.activeSelf)
            {
                this.XiaKeFashionPanel.gameObject.SetActive(false);
            }
            this.XiaKeGuidePanel.Invoke_XiaKe();
        }
        else if(_openXiaYuan)
        {
            //  关闭侠缘界面
            if(this.XiaYuanPanel.gameObject.activeSelf)
            {
                this.XiaYuanPanel.gameObject.SetActive(false);
            }
            this.XiaKeGuidePanel.Invoke_XiaKe();
            // Unlike the detail path, leaving XiaYuan also refreshes the bottom panel.
            this.XiaKeBottomPanel.UpdateUI();
        }
        else
        {
            base.Invoke_Close();
        }
    }


    public bool OpenDetail
    {
        get{return _openDetail;}
    }

    /// <summary>
    /// Stores the detail flag, updates the right panel and runs every OpenDetailPanelEffect. Each
    /// effect gets !_openDetail and DetailDisplayCallback. The bottom panel is hidden while the
    /// detail view is open.
    /// </summary>
    public void SetDetailDisplay(bool active)
    {
        this._openDetail = active;
        this.XiaKeRightPanel.SetDetailDisplay(_openDetail);
        for(int i = 0; i < OpenDetailPanelEffect.Count; i++)
        {
            OpenDetailPanelEffect[i].Do(0, !this._openDetail, this.DetailDisplayCallback);                
        }
        this.XiaKeBottomPanel.gameObject.SetActive(!_openDetail);
    }


    public bool OpenXiaYuan
    {
        get{return _openXiaYuan;}
    }

    public void OnWeaponPolish()
    {
        this.XiaKeFashionPanel.OnSelectCardItem(this.XiaKeRightPanel.SelectCardData);

        this.XiaKeRightPanel.CharLANSALIXPanel.SetData(_selectCardInfo);

        this.XiaKeBottomPanel.UpdateUI();
    }

    /// <summary>
    /// Opens or closes the XiaYuan view. It runs the base PanelEffects with active, shows the right
    /// buttons only while XiaYuan is closed, and activates and re-inits XiaYuanPanel. It then adds
    /// or releases that panel's listeners to match.
    /// </summary>
    public void SetXiaYuanDisplay(bool active)
    {
        this._openXiaYuan = active;
        // Passes the current detail flag unchanged, re-applying the right panel's detail state.
        this.XiaKeRightPanel.SetDetailDisplay(_openDetail);
        for(int i = 0; i < PanelEffects.Count; i++)
        {
            PanelEffects[i].Do(0, active);
        }
        this.XiaKeRightPanel.RightBtnsPanel.SetActive(!OpenXiaYuan);
        
        // Follows _openDetail, not active, so toggling XiaYuan alone does not hide the bottom
        // panel.
        this.XiaKeBottomPanel.gameObject.SetActive(!_openDetail);

        this.XiaYuanPanel.gameObject.SetActive(active);
        this.XiaYuanPanel.Init(this);
        if(active)
        {
            this.XiaYuanPanel.OnAddListener();
        }
        else
        {
            this.XiaYuanPanel.OnReleaseListener();
        }

        // This effect receives the inverse of active, unlike the PanelEffects loop above; its
        // callback re-applies the right button visibility.
        this.XiaYuanPanel.Effect.Do(0, !this._openXiaYuan, this.XiaYuanDisplayCallback);
    }
    
    private void XiaYuanDisplayCallback()
    {
        this.XiaKeRightPanel.RightBtnsPanel.SetActive(!OpenXiaYuan);
    }

    /// <summary>
    /// Restores the right buttons only once the detail view is closed; when opening, the buttons
    /// stay as SetDetailDisplay left them.
    /// </summary>
    private void DetailDisplayCallback()
    {
        if(!this._openDetail)
        {
            this.XiaKeRightPanel.SetRightBtns(true);
        }
    }
    
    public void ShowSkillTipPanel(int id)
    {
        this.XiaKeRoleDetailPanel.ShowSelectEffect(id);
        this.SkillTipsPanel.OpenPanel(id);
    }

    /// <summary>
    /// Refreshes the talent panel with the card data it already holds, not with the current
    /// selection.
    /// </summary>
    public void UpdateMaterials()
    {
        this.XiaKeRightPanel.UpdateBottomPanelDisplay();
        this.XiaKeRightPanel.UpdateRightBtnDisplay();
        this.XiaKeRightPanel.XiaKeTianFuPanel.Refresh(this.XiaKeRightPanel.XiaKeTianFuPanel.CardData);
    }

    private void OnGainFashion(int fashionId)
    {
        this.XiaKeFashionPanel.OnGainFashion(fashionId);
        this.XiaKeRightPanel.CharLANSALIXPanel.SetData(this._selectCardInfo);
    }

    private void OnEquipFashion(int fashionId)
    {
        this.XiaKeFashionPanel.OnEquipFashion(fashionId);
    }
    
    /// <summary>
    /// True when the card is not owned at a star above 0 and the bag holds fewer fragments than the
    /// first entry of CardFragmentNumArr, with the card id used as the bag key. Example: with a
    /// requirement of 30, 29 in the bag gives true and 30 gives false.
    /// </summary>
    public bool CanPopGiftBagPanel(int cardId)
    {
        if(ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(cardId) && (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[cardId] > 0)
        {
            return false;
        }

        int[] _materials = Ex.GetObject(DataManager.CardData, cardId).CardFragmentNumArr;
        
        if(ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(cardId) && (int)ProxyUser.Instance.RecLogin.UserInfo.Bag[cardId] >= _materials[0])
        {
            return false;
        }

        return true;
    }

    public void PlayCardSpeeking(int cardId)
    {
        this.XiaKeLeftPanel.PlayCardSpeeking(cardId);
    }

#region 引导使用

/// <summary>
/// When the guide ends, moves the left panel's root back to its local origin.
/// </summary>
public override void End()
{
    base.End();
    if(this.XiaKeLeftPanel != null)
    {
        this.XiaKeLeftPanel.PanelRoot.transform.localPosition = Vector3.zero;
    }
}

#endregion
}
