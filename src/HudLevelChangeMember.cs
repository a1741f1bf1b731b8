/*
 * Builds a grid of pooled card items, one per card the user owns, fills them with the owned cards
 * and marks the selected one. Init sizes the item list and turns the user's card dictionary into
 * CardInfo entries, taking the key as the id and the value as the star level. It then passes them
 * to SetData. SetData and every selection change rerun UpdateUI, which first refreshes each item
 * with its owned card or with nothing, then marks the item matching the selection. Selection
 * changes, member requests and closing are announced through broadcast messages.
 */
using System.Collections.Generic;

public class HudLevelChangeMember : HudChangeMemberBase
{
    /// <summary>
    /// Public, but Init overwrites it with the owned card count each time.
    /// </summary>
    public int MaxCardNum = 0;
    public UIGrid Grid;
    /// <summary>
    /// Null until a card is selected; while it is null, no item gets marked.
    /// </summary>
    private CardInfo _selectCardInfo;
    private List<SelectCardItem> _allSelectCardItems = new List<SelectCardItem>();
    private List<CardInfo> _haveCardInfos = new List<CardInfo>();
    public override void Init()
    {
        base.Init();
        // One item is created per owned card, so the item count covers the number of cards at the
        // time of the latest Init.
        MaxCardNum = ProxyUser.Instance.RecLogin.UserInfo.Cards.Count;
        CreateCardItems();
        List<CardInfo> allCard = new List<CardInfo>();
        foreach (var card in ProxyUser.Instance.RecLogin.UserInfo.Cards)
        {
            CardInfo cardInfo = new CardInfo();
            cardInfo.CardId = card.Key;
            // The dictionary value is cast to int and becomes the star level.
            cardInfo.CardStar = (int)card.Value;
            allCard.Add(cardInfo);
        }
        SetData(allCard);
    }
    public override void AddListener()
    {
        base.AddListener();

    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

    }

    public void SetData(List<CardInfo> haveCardInfos)
    {
        _haveCardInfos = haveCardInfos;
        UpdateUI();
    }

    /// <summary>
    /// 点击主界面头像后刷新角色头像或者从这个界面点击头像调用
    /// </summary>
    /// <param name="selectCardInfo"></param>
    public void SetSelectData(CardInfo selectCardInfo)
    {
        _selectCardInfo = selectCardInfo;
        UpdateUI();
        // The new selection is sent under key 1, after the items have been redrawn.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.SET_CHANGE_MEMBER.ToString(),
            new Dictionary<int, CardInfo>() { { 1, _selectCardInfo } });
    }


    private void CreateCardItems()
    {
        // Existing items are reused; later Inits only add items for cards gained
        // since.
        if (_allSelectCardItems != null && _allSelectCardItems.Count >= MaxCardNum)
            return;
        for (int i = _allSelectCardItems.Count; i < MaxCardNum; i++)
        {
            // Items are borrowed from the pool and parented under the grid, so the grid lays them
            // out after repositioning.
            var go = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/SelectCardItem", 0,
                  CacheResType.None, true);
            SelectCardItem item = go.GetComponent<SelectCardItem>();
            item.Init(this, 1.1f);
            item.transform.parent = Grid.transform;
            _allSelectCardItems.Add(item);

        }
        // Repositioning is scheduled through the timer 0.1 after the items are parented, instead
        // of running in the same call.
        GameRunningData.Instance.Timer(0.1f, Reposition);
    }

    /// <summary>
    /// The owned-card pass runs first, resetting every item with mode 0, so the mode 1 mark from
    /// the selection pass is applied last.
    /// </summary>
    private void UpdateUI()
    {
        UpdateHaveCards();
        UpdateSelectCards();
    }

    private void UpdateHaveCards()
    {
        for (int i = 0; i < _allSelectCardItems.Count; i++)
        {
            // An item past the end of the card list, or one whose card has id 0, is cleared with
            // null. For example, 5 items and 3 cards leave items 3 and 4 empty.
            if (_haveCardInfos.Count - 1 >= i && _haveCardInfos[i].CardId!=0)
            {
                _allSelectCardItems[i].UpdateUI(_haveCardInfos[i], 0);
            }
            else
            {
                _allSelectCardItems[i].UpdateUI(null, 0);
            }
        }
    }

    private void UpdateSelectCards()
    {
        foreach (SelectCardItem selectCardItem in _allSelectCardItems)
        {
            // Only marks an item when a card has been selected and the item holds data.
            if (_selectCardInfo != null && selectCardItem.CardItem.Data != null && selectCardItem.CardItem.Data.Id == _selectCardInfo.CardId)
            {
                // Mode 1 redraws the matching item as selected, whereas UpdateHaveCards always
                // uses mode 0.
                selectCardItem.UpdateUI(_selectCardInfo, 1);
            }
        }
    }

    /// <summary>
    /// 添加可点击切卡索引
    /// </summary>
    /// <param name="index"></param>
    public override void AddCanSelectIndex(int index)
    {
        base.AddCanSelectIndex(index);
    }

    public override void SelectItem(CardInfo cardInfo)
    {
        base.SelectItem(cardInfo);
        _selectCardInfo = cardInfo;
        UpdateUI();
    }

    public void Invoke_ReqMembers()
    {
        // Sends a one-element list, which holds null if no card has been selected.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REQ_CHANGE_MEMBER.ToString()
            , new List<CardInfo> { _selectCardInfo });
    }

    void Reposition()
    {
        Grid.repositionNow = true;
        Grid.Reposition();
    }

    public override void End()
    {
        // Returns when the HUD was never initialised, so no close message is broadcast for it.
        if (_init == false)
            return;
        base.End();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CLOSE_HUD_CHANGE_MEMBER.ToString());
    }
}
