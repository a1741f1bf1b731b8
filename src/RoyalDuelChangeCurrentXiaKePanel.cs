/*
 * Lets the player pick which characters go into a royal duel battle from a grid of owned cards.
 * Init collects the owned card IDs and sorts them by quality, then by star value. It moves the
 * usable (alive) IDs to the front, loads the saved lineup up to the group's limit, and lays out
 * one instantiated icon per card. Clicking an icon toggles that ID in m_OnBattleXiaKeIDList.
 * Invoke_Confirm sends that list to ProxyRoyalDuel, then runs the confirm callback. The
 * three-argument Init must run before the one-argument overload and before any click, since both
 * rely on state it fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoyalDuelChangeCurrentXiaKePanel : MonoBehaviour
{
    /// <summary>
    /// Group settings kept from the last full Init. GoBattleCardNum gives the lineup cap, and the
    /// one-argument Init reuses this value.
    /// </summary>
    private RoyalDuelGroupInfo _groupInfo;
    public Transform m_ItemRoot;
    /// <summary>
    /// Template icon, borrowed from PoolManager once and kept hidden under this panel; every grid
    /// icon is instantiated from it.
    /// </summary>
    private GameObject m_IconPrefObj;
    public PanelEffect m_PanelEffect;
    public UILabel m_HintLbl;
    //[扫荡] 扫荡钱包ui
    public GameObject m_MopInfoRoot;
    public UILabel m_MopCoinLbl;

    private GameObject m_CachedGameObject;

    public int m_CellWidth = 80;
    /// <summary>
    /// Grid spacing in local units. The negative height places each new row below the previous one.
    /// </summary>
    public int m_CellHeight = -85;
    /// <summary>
    /// Icons per row: Init places icon i at column i % m_ColumnLimit and row i / m_ColumnLimit.
    /// </summary>
    public int m_ColumnLimit = 8;
    /// <summary>
    /// Icon components created so far, in grid order. Index i shows m_AllHaveCards[i], so the
    /// layout loop needs at least one entry per owned card.
    /// </summary>
    private List<Card> m_BattleCardList = new List<Card>();
    /// <summary>
    /// Card IDs currently picked for battle. Init fills it from the saved lineup, clicks toggle it,
    /// and confirm sends it.
    /// </summary>
    private List<int> m_OnBattleXiaKeIDList = new List<int>();
    public int m_MaxOnBattleCount = 1;
    public Vector3 m_IconScale = new Vector3(1.3f, 1.3f, 1f);

    /// <summary>
    /// Card IDs that may still be picked, taken from CanUseXiake. Icons for IDs outside it are
    /// tinted black and refuse clicks.
    /// </summary>
    private List<int> m_AliveBattleIds;

    /// <summary>
    /// 所有侠客（按顺序）
    /// </summary>
    private List<int> m_AllHaveCards = new List<int>();

    /// <summary>
    /// 点击确定的回调
    /// </summary>
    private Action m_ConfirmCallback;
    private Action m_CancelCallback;

    /// <summary>
    /// Most picks allowed at once, copied from _groupInfo.GoBattleCardNum in Init.
    /// </summary>
    private int m_LimitNumber;
    /// <summary>
    /// Resolves gameObject on first use and reuses the cached reference afterwards.
    /// </summary>
    public GameObject CachedGameObject { get { return m_CachedGameObject ?? (m_CachedGameObject = this.gameObject); } }

    /// <summary>
    /// 初始化默认提示ui等显示
    /// </summary>
    private void UpdateDefaultUI()
    {
        // Both widgets are optional, so each is null-checked. The hint is cleared and the mop
        // wallet hidden until _OnUpdateUI_Mop shows them.
        if (m_HintLbl != null)
        {
            m_HintLbl.text = string.Empty;
        }
        if (m_MopInfoRoot != null)
        {
            m_MopInfoRoot.SetActive(false);
        }
    }

    /// <summary>
    /// 监听
    /// </summary>
    public void AddListener()
    {
    }
    /// <summary>
    /// 释放
    /// </summary>
    public void ReleaseListener()
    {
    }


    /// <summary>
    /// Rebuilds all panel state from current save data; call it before OpenPanel so the grid and
    /// the picks are current.
    /// </summary>
    public void Init(Action confirmCallback, Action cancelCallback, RoyalDuelGroupInfo groupInfo)
    {
        _groupInfo = groupInfo;
        UpdateDefaultUI();

        m_ConfirmCallback = confirmCallback;
        m_CancelCallback = cancelCallback;

        // The template is borrowed only while m_IconPrefObj is null, so later Init calls reuse it
        // instead of borrowing again.
        if (m_IconPrefObj == null)
        {
            m_IconPrefObj = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/$HudRoyalDuel/RoyalDuelCard", 0);
            m_IconPrefObj.transform.parent = CachedGameObject.transform;
            m_IconPrefObj.transform.localScale = m_IconScale;
            m_IconPrefObj.SetActive(false);
        }

        //准备侠客数据
        m_AllHaveCards.Clear();

        foreach (var keyValue in ProxyUser.Instance.RecLogin.UserInfo.Cards)
        {
            m_AllHaveCards.Add(keyValue.Key);
        }

        // Cleared so picks from an earlier opening don't carry over; it is refilled from the saved
        // lineup below.
        m_OnBattleXiaKeIDList.Clear();

        m_AliveBattleIds = ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CanUseXiake;

        // The alive list is sorted with the same ordering as all cards, so the alive block
        // inserted at the front keeps quality-then-star order.
        OrderAllHaveCards(m_AliveBattleIds);

        //全部排序
        OrderAllHaveCards(m_AllHaveCards);

        //存活侠客排在最前
        for (int i = 0, length = m_AllHaveCards.Count; i < length; i++)
        {
            // Removing shifts later items left, so i and length both step back to revisit the slot
            // that just received the next ID.
            if (m_AliveBattleIds.Contains(m_AllHaveCards[i]))
            {
                m_AllHaveCards.Remove(m_AllHaveCards[i]);
                length--;
                i--;
            }
        }
        // Example: all cards [A, B, C, D] with sorted alive list [C, A] become [B, D] after the
        // removal loop and [C, A, B, D] after these inserts.
        for (int i = 0, length = m_AliveBattleIds.Count; i < length; i++)
        {
            m_AllHaveCards.Insert(i, m_AliveBattleIds[i]);
        }

        //出战侠客数据统计
        //出战侠客人数限制
        m_LimitNumber = _groupInfo.GoBattleCardNum;

        // Takes the smaller of the cap and the saved lineup size. A cap of 3 with 5 saved IDs
        // keeps the first 3; a cap of 3 with 2 saved keeps both.
        int onBattleCount = m_LimitNumber > ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.BattleXiake.Count ? ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.BattleXiake.Count : m_LimitNumber;
        for (int i = 0, length = onBattleCount; i < length; i++)
        {
            m_OnBattleXiaKeIDList.Add(ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.BattleXiake[i]);
        }

        // Only the shortfall between existing children of m_ItemRoot and owned cards is
        // instantiated, so reopening reuses earlier icons.
        int currentInstantiatedIconNumber = m_ItemRoot.childCount;
        if (currentInstantiatedIconNumber < m_AllHaveCards.Count)
        {
            int needInstantiateIconNumber = m_AllHaveCards.Count - currentInstantiatedIconNumber;
            Card card = null;
            for (int i = 0; i < needInstantiateIconNumber; i++)
            {
                var icon = GameObject.Instantiate(m_IconPrefObj);
                icon.transform.parent = m_ItemRoot;
                icon.transform.localScale = m_IconScale;

                // Adding UIDragScrollView to the card's collider lets drags that start on an icon
                // scroll the list. The null check avoids adding it twice.
                card = icon.GetComponent<Card>();
                // 设置拖动滚动
                if (card.BoxCollider2d.GetComponent<UIDragScrollView>() == null)
                    card.BoxCollider2d.gameObject.AddComponent<UIDragScrollView>();
                m_BattleCardList.Add(card);
            }


        }

        int columnIndex = 0;
        int rowIndex = 0;
        for (int i = 0, length = m_AllHaveCards.Count; i < length; i++)
        {
            this._UpdateIcon(m_BattleCardList[i], m_AllHaveCards[i]);
            // Example: with 8 columns, width 80 and height -85, i = 10 gives column 2, row 1 and
            // position (160, -85, 0).
            columnIndex = i % m_ColumnLimit;
            rowIndex = i / m_ColumnLimit;
            m_BattleCardList[i].transform.localPosition = new Vector3(m_CellWidth * columnIndex, m_CellHeight * rowIndex, 0f);
        }

    }

    /// <summary>
    /// 排序手上拥有的侠客
    /// </summary>
    /// <param name="_list"></param>
    private void OrderAllHaveCards(List<int> _list)
    {
        // Each position i takes the best remaining ID by swapping: highest CharacterQuality first
        // and, on equal quality, the higher star value from Cards. Example: qualities [2, 5, 3]
        // become [5, 2, 3] at i = 0 and [5, 3, 2] at i = 1. The list passed in is reordered in
        // place.
        for (int i = 0; i < _list.Count; i++)
        {
            for (int j = i; j < _list.Count; j++)
            {
                if ((int)Ex.GetObject(DataManager.CharacterData, _list[i]).CharacterQuality < (int)Ex.GetObject(DataManager.CharacterData, _list[j]).CharacterQuality)
                {
                    int temp = _list[i];
                    _list[i] = _list[j];
                    _list[j] = temp;
                }
                else if (Ex.GetObject(DataManager.CharacterData, _list[i]).CharacterQuality == Ex.GetObject(DataManager.CharacterData, _list[j]).CharacterQuality)
                {
                    if ((int)ProxyUser.Instance.RecLogin.UserInfo.Cards[_list[i]] < (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[_list[j]])
                    {
                        int temp = _list[i];
                        _list[i] = _list[j];
                        _list[j] = temp;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reopens with the group info from the previous full Init. That Init dereferences _groupInfo,
    /// so calling this overload first throws NullReferenceException.
    /// </summary>
    public void Init(Action confirmCallback = null)
    {
        this.Init(confirmCallback, null, _groupInfo);
    }

    /// <summary>
    /// 设置头像
    /// </summary>
    /// <param name="card"></param>
    /// <param name="cardId"></param>
    private void _UpdateIcon(Card card, int cardId)
    {
        card.gameObject.SetActive(true);

        // StepLv is filled here, but only the star, weapon and skin values reach card.Init.
        CardInfo cardInfo = new CardInfo();
        cardInfo.CardId = cardId;
        cardInfo.CardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[cardId];
        cardInfo.WeaponId = ProxyUser.Instance.GetCurrectFashionId(cardId, ItemType.Weapon);
        cardInfo.SkinId = ProxyUser.Instance.GetCurrectFashionId(cardId, ItemType.Skin);
        cardInfo.StepLv = (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[cardId];

        card.Init(Ex.GetObject(DataManager.CharacterData, cardId), cardInfo.CardStar, cardInfo.WeaponId, cardInfo.SkinId, 0);

        // isAlive is true for IDs not in m_AliveBattleIds, and those icons turn black; usable IDs
        // stay white.
        bool isAlive = !m_AliveBattleIds.Contains(cardId);

        Color color = isAlive ? Color.black : Color.white;
        card.SetIconColor(color);
        bool isOnBattle = m_OnBattleXiaKeIDList.Contains(cardId);
        card.m_CaveRushOnBattleFlagObj.SetActive(isOnBattle);

        UIEventTrigger trigger = card.transform.GetChild(0).GetComponent<UIEventTrigger>();
        // Clearing first stops a reused icon from firing the handler for the card it showed
        // before. The new lambda captures this card and ID.
        trigger.onClick.Clear();
        trigger.onClick.Add(new EventDelegate(() => _ClickCardIconCallback(card, cardId)));
    }

    /// <summary>
    /// 点击侠客的头像（选择出战）
    /// </summary>
    private void _ClickCardIconCallback(Card card, int cardId)
    {
        // Unusable IDs only show a tip and never change the picks.
        if (!m_AliveBattleIds.Contains(cardId))
        {
            HudTips.Instance.PlayTip("该角色已死亡！");
            return;
        }
        // A picked ID can always be removed. A new ID is added only while the picks are below
        // m_LimitNumber; otherwise a full-lineup tip is shown.
        if (m_OnBattleXiaKeIDList.Contains(cardId))
        {
            m_OnBattleXiaKeIDList.Remove(cardId);
            card.m_CaveRushOnBattleFlagObj.SetActive(false);
        }
        else if (m_OnBattleXiaKeIDList.Count < m_LimitNumber)
        {
            m_OnBattleXiaKeIDList.Add(cardId);
            card.m_CaveRushOnBattleFlagObj.SetActive(true);
        }
        else
        {
            HudTips.Instance.PlayTip("当前出战人数已满！");
        }
    }

    public void OpenPanel()
    {
        // The effect starts before activation and is skipped when unassigned.
        if (m_PanelEffect != null)
        {
            m_PanelEffect.Do();
        }
        CachedGameObject.SetActive(true);
    }

    public void ClosePanel()
    {
        CachedGameObject.SetActive(false);
    }

    /// <summary>
    /// 点击取消关闭面板
    /// </summary>
    public void Invoke_Cancel()
    {
        // Cancel leaves m_OnBattleXiaKeIDList as picked; the next Init resets it from the save.
        if (null != m_CancelCallback)
        {
            m_CancelCallback();
        }
        ClosePanel();
    }

    /// <summary>
    /// 点击确定，执行回调接口
    /// </summary>
    public void Invoke_Confirm()
    {
        // An empty lineup is rejected with a tip, and the panel stays open.
        if( m_OnBattleXiaKeIDList.Count == 0)
        {
            HudTips.Instance.PlayTip("至少要派一名侠客上阵战斗");
            return;
        }

        // The request is sent before the panel closes and before the confirm callback runs.
        Singleton<ProxyRoyalDuel>.Instance.ReqRoyalDuelChangeMember(m_OnBattleXiaKeIDList);
        var aas = ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.BattleXiake;
        ClosePanel();
        if (null != m_ConfirmCallback)
        {
            m_ConfirmCallback();
        }
    }

    /// <summary>
    /// [扫荡] _OnUpdateUI
    /// </summary>
    private void _OnUpdateUI_Mop()
    {
        // Shows the mop hint and the player's MopCoinNum. Unlike UpdateDefaultUI, it does not
        // null-check these widgets, so all three must be assigned.
        m_HintLbl.text = "选择扫荡的侠客，扫荡时侠客增加20%战力";
        m_MopInfoRoot.SetActive(true);
        m_MopCoinLbl.text = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MopCoinNum.ToString();

    }
}
