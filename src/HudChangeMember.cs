/*
 * Lets the player build a lineup of up to three cards in slots 1 to 3. SetData gathers all cards:
 * the guide card first during guide 102, then the other owned cards, then every configured card
 * the player lacks, each at star 0. It also works out which slots are free, and UpdateUI creates
 * one pooled SelectCardItem per card the first time and marks lineup cards with their slot.
 * Selecting a card fills the lowest free slot, and AddCanSelectIndex frees a slot and drops it
 * from the lineup. Every lineup change is broadcast. Invoke_ReqMembers sends a three-entry request
 * and shows the waiting flag until a success or failure message restores the confirm flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class HudChangeMember : HudChangeMemberBase
{
    /// <summary>
    /// Card id to pooled item; CreateCardItems fills it once and End empties it.
    /// </summary>
    private Dictionary<int, SelectCardItem> _allSelectCardItems = new Dictionary<int, SelectCardItem>();
    private float _scale = 0.93f;

    /// <summary>
    /// Slot number (1 to 3) to card. SetData stores the caller's dictionary itself, and SelectItem
    /// adds into it until SetSelectDataControl swaps in a new dictionary.
    /// </summary>
    private Dictionary<int, CardInfo> _selectCardInfos = new Dictionary<int, CardInfo>();
    private Dictionary<int, CardInfo> _allCardInfos = new Dictionary<int, CardInfo>();
    /// <summary>
    /// Free slot numbers kept in ascending order; SelectItem takes the first one.
    /// </summary>
    private List<int> _canSelectIndexs = new List<int>();

    private HudType m_ParentHudType;

    //强制满3人
    private bool _forceFull;

    public UIGrid Grid;

    //确定按钮和等待中图片
    public GameObject QueDingFlag;
    public GameObject WaitReqFlag;

    // 阵容卡牌item信息
    public Dictionary<int, CardInfo> SelectCardInfos
    {
        get { return _selectCardInfos; }
    }

    // 可以更换的位置
    public List<int> CanSelectIndexs
    {
        get { return _canSelectIndexs; }
    }

    public override void Init()
    {
        base.Init();
        _canSelectIndexs.Clear();

    }

    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_MEMBER_FAILED.ToString(), OnChangeMemberSuccess);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_MEMBER_FAILED.ToString(), OnChangeMemberSuccess);
    }

    List<int> _GetGuideXiaKe()
    {
        List<int> guideCardList = null;

        // Returns a list holding only card 123 during guide step 102, and null otherwise.
        if (GuideManager.Instance.Guiding && GuideManager.Instance.CurGuideId == 102)
        {
            guideCardList = new List<int>();
            guideCardList.Add(123);
        }

        return guideCardList;
    }

    public void SetData(Dictionary<int, CardInfo> selectCardInfos, HudType parentHudType = HudType.HudLevelReady, bool forceFull = true)
    {
        m_ParentHudType = parentHudType;

        _forceFull = forceFull;

        _selectCardInfos = selectCardInfos;

        _allCardInfos.Clear();

        ProxyUser.Instance.SortUserInfoCards();

        var guideCardList = _GetGuideXiaKe();

        // The guide card is added before the other owned cards, and the following loop skips it
        // through ContainsKey.
        if (guideCardList != null && guideCardList.Count > 0)
        {
            Dictionary<int, EncryptInt> userHaveCards = ProxyUser.Instance.RecLogin.UserInfo.Cards;
            if (userHaveCards != null && userHaveCards.Count > 0)
            {
                for (int i = 0, count = guideCardList.Count; i < count; ++i)
                {
                    if (userHaveCards.ContainsKey(guideCardList[i]))
                    {
                        int key = guideCardList[i];
                        var info = new CardInfo();
                        info.CardId = key;
                        info.CardStar = userHaveCards[key];
                        info.WeaponId = ProxyUser.Instance.GetCurrectFashionId(key, ItemType.Weapon);
                        info.SkinId = ProxyUser.Instance.GetCurrectFashionId(key, ItemType.Skin);
                        info.StepLv = ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[key];

                        _allCardInfos.Add(info.CardId, info);
                    }
                }
            }
        }

        // 拥有卡牌信息,ID,星级
        foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.Cards)
        {
            if (!_allCardInfos.ContainsKey(item.Key))
            {
                var info = new CardInfo();
                info.CardId = item.Key;
                info.CardStar = item.Value;
                info.WeaponId = ProxyUser.Instance.GetCurrectFashionId(item.Key, ItemType.Weapon);
                info.SkinId = ProxyUser.Instance.GetCurrectFashionId(item.Key, ItemType.Skin);
                info.StepLv = ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[item.Key];

                _allCardInfos.Add(info.CardId, info);
            }
        }

        // 补全配置表中未拥有的
        for (int i = 0; i < DataManager.CardData.Count; i++)
        {
            if (!_allCardInfos.ContainsKey(DataManager.CardData[i].Id))
            {
                var info = new CardInfo();
                info.CardId = DataManager.CardData[i].Id; ;
                info.CardStar = 0;
                info.WeaponId = 0;
                info.SkinId = 0;
                info.StepLv = 0;
                _allCardInfos.Add(DataManager.CardData[i].Id, info);
            }
        }

        _canSelectIndexs.Clear();
        // For example, a lineup holding slots 1 and 3 leaves _canSelectIndexs as [2].
        for (int i = 0; i < 3; i++)
        {
            if (!selectCardInfos.ContainsKey(i + 1))
            {
                _canSelectIndexs.Add(i + 1);
            }
        }

        UpdateUI();

        // Resets the flags to the confirm state for a fresh selection.
        QueDingFlag.gameObject.SetActive(true);
        WaitReqFlag.gameObject.SetActive(false);
    }

    public void SetSelectData(Dictionary<int, CardInfo> selectCardInfos)
    {
        _selectCardInfos = selectCardInfos;

        UpdateUI();

        BroadcastMsg.Instance.Broadcast<Dictionary<int, CardInfo>>(MSG_HUD.SET_CHANGE_MEMBER.ToString(), _selectCardInfos);// 通知战斗队列
    }

    private void CreateCardItems()
    {
        // Items are created only on the first call after End, so item keys come from the card set
        // built at that time, and UpdateUI looks each key up in _allCardInfos.
        if (_allSelectCardItems != null && _allSelectCardItems.Count > 0)
        {
            return;
        }

        foreach (var item in _allCardInfos)
        {
            GameObject go = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/SelectCardItem");
            SelectCardItem selectCardItem = go.GetComponent<SelectCardItem>();
            selectCardItem.Init(this, 1.1f);
            selectCardItem.transform.parent = Grid.transform;
            selectCardItem.transform.localScale = new Vector3(_scale, _scale, _scale);
            _allSelectCardItems.Add(item.Key, selectCardItem);
        }

        // Grid reposition is deferred by 0.1 s through the timer.
        GameRunningData.Instance.Timer(0.1f, Reposition, false);
        // Guide buttons 430 and 431 go on cards 102 and 123; a card with no item logs an error and
        // is skipped.
        AddGuideBtn(102, 430);
        AddGuideBtn(123, 431);
    }

    public void AddGuideBtn(int cardId, int guideBtnId)
    {
        if (!_allSelectCardItems.ContainsKey(cardId))
        {
            PG.PGDebug.LogError("AddGuideBtn : 没有找到CardId");
            return;
        }
        GuideBtn guideBtn = _allSelectCardItems[cardId].GetComponent<GuideBtn>();
        if (guideBtn == null)
        {
            guideBtn = _allSelectCardItems[cardId].gameObject.AddComponent<GuideBtn>();
        }
        guideBtn.GuideBtnId = guideBtnId;
    }

    private void UpdateUI()
    {
        CreateCardItems();

        // Reverse map from card id to slot; items outside the lineup get slot 0. A card placed in
        // two slots would make Add throw.
        Dictionary<int, int> cardId = new Dictionary<int, int>();
        foreach (var item in _selectCardInfos)
        {
            cardId.Add(item.Value.CardId, item.Key);
        }
        foreach (var item in _allSelectCardItems)
        {
            if (cardId.ContainsKey(item.Key))
            {
                item.Value.UpdateUI(_allCardInfos[item.Key], cardId[item.Key]);
                item.Value.CardItem.SelectFx.gameObject.SetActive(true);
            }
            else
            {
                item.Value.UpdateUI(_allCardInfos[item.Key], 0);
            }
        }
    }

    private void UpdateHaveCards()
    {

    }

    /// <summary>
    /// Returns the card's slot, or 0 when it is not in the lineup.
    /// </summary>
    public int GetSelectCardPos(int cardId)
    {
        foreach (var item in _selectCardInfos)
        {
            if (item.Value.CardId == cardId)
            {
                return item.Key;
            }
        }
        return 0;
    }

    private void Reposition()
    {
        Grid.repositionNow = true;
        Grid.Reposition();
    }

    #region - 更换 -

    public override void AddCanSelectIndex(int index)
    {
        base.AddCanSelectIndex(index);
        bool haveInsert = false;
        // Inserts before the first larger entry to keep the order ascending; for example, [1,3]
        // plus 2 gives [1,2,3], and a larger value is appended.
        for (int i = 0; i < _canSelectIndexs.Count; i++)
        {
            if (index < _canSelectIndexs[i])
            {
                _canSelectIndexs.Insert(i, index);
                haveInsert = true;
                break;
            }
        }

        if (!haveInsert)
        {
            _canSelectIndexs.Add(index);
        }

        SetSelectDataControl();
    }

    void SetSelectDataControl()
    {
        // Copies only slots that are not free, so a freed slot's card leaves the lineup; the
        // result is a new dictionary.
        Dictionary<int, CardInfo> newSelectCardInfos = new Dictionary<int, CardInfo>();
        foreach (var item in _selectCardInfos)
        {
            if (!_canSelectIndexs.Contains(item.Key))
            {
                newSelectCardInfos.Add(item.Key, item.Value);
            }
        }

        SetSelectData(newSelectCardInfos);
    }

    public override void SelectItem(CardInfo cardInfo)
    {
        base.SelectItem(cardInfo);

        var cardData = DataManager.CardData.GetObject(cardInfo.CardId);
        // Star 0 marks an unowned card; a tip names it when config data exists.
        if (cardInfo.CardStar == 0)
        {
            if (cardData != null)
            {
                HudTips.Instance.PlayTip(string.Format("尚未拥有\"{0}\"", Common.GetNameByIp(cardData.Name)));
            }
            else
            {
                HudTips.Instance.PlayTip("尚未拥有该角色");
            }
            
            return;
        }

        // Three entries means every slot is filled.
        if (_selectCardInfos.Count == 3)
        {
            HudTips.Instance.PlayTip("队伍阵容已满");
            return;
        }

        // For example, free slots [2,3] put this card in slot 2 and leave [3].
        int pos = _canSelectIndexs[0];
        _canSelectIndexs.RemoveAt(0);

        _selectCardInfos.Add(pos, cardInfo);
        SetSelectDataControl();
    }

    public void Invoke_ReqMembers()
    {
        // Checked in order: a not-full lineup when full is forced, then an empty lineup.
        if (_canSelectIndexs.Count > 0 && _forceFull)
        {
            HudTips.Instance.PlayTip("请选中侠客数量3位");
            return;
        }

        if (_selectCardInfos.Count <= 0)
        {
            HudTips.Instance.PlayTip("至少需要一位侠客!");
            return;
        }

        // Always three entries in slot order 1, 2, 3, with an empty CardInfo for each free slot.
        List<CardInfo> list = new List<CardInfo>();
        if (_selectCardInfos.ContainsKey(1))
        {
            list.Add(_selectCardInfos[1]);
        }
        else
        {
            CardInfo card1 = new CardInfo();
            list.Add(card1);
        }

        if (_selectCardInfos.ContainsKey(2))
        {
            list.Add(_selectCardInfos[2]);
        }
        else
        {
            CardInfo card1 = new CardInfo();
            list.Add(card1);
        }

        if (_selectCardInfos.ContainsKey(3))
        {
            list.Add(_selectCardInfos[3]);
        }
        else
        {
            CardInfo card1 = new CardInfo();
            list.Add(card1);
        }

        WaitReqFlag.gameObject.SetActive(true);
        QueDingFlag.gameObject.SetActive(false);
        BroadcastMsg.Instance.Broadcast<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), list);
    }

    /// <summary>
    /// Handles both CHANGE_MEMBER_SUCCESS and CHANGE_MEMBER_FAILED, and only restores the confirm
    /// flag.
    /// </summary>
    void OnChangeMemberSuccess()
    {
        QueDingFlag.gameObject.SetActive(true);
        WaitReqFlag.gameObject.SetActive(false);
    }

    #endregion

    public override void End()
    {
        // Skips cleanup for a HUD that was never initialized.
        if (!_init)
            return;

        base.End();

        if (_allSelectCardItems != null)
        {
            foreach (var item in _allSelectCardItems)
            {
                Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/$Items/SelectCardItem", item.Value.gameObject);
            }
        }
        _allSelectCardItems.Clear();
        // Returns the pooled items first, then destroys whatever children remain in the grid.
        TransformExtension.DestroyAllChild(Grid.transform);

        // Announces the close and asks for battle-ready player data.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.CLOSE_HUD_CHANGE_MEMBER.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.BATTLE_READY_PLAYERDATA.ToString());
    }
}
