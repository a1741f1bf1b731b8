/*
 * Shows the cards of the current battle roster and lets the player choose which one fights, with
 * one selected at a time. Init reads the stored selection and works on a copy. It drops dead cards
 * from the copy, and if none remain it picks the first living card in sorted order. It then grows
 * a reusable card pool under m_ItemRoot, lays the cards out in rows and opens the panel. Card
 * clicks edit only the copy, and Invoke_Confirm sends a change request only when the copy differs
 * from the stored list. Two broadcast handlers, added by AddListener and removed by
 * ReleaseListener, change the hint text for sweep and player fights.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 更换上阵的侠客界面
/// </summary>
public class CaveRushChangeCurrentXiaKePanel : MonoBehaviour
{


    #region 成员变量

    /// <summary>
    /// 当前的设置
    /// </summary>
    private List<int> m_OldOnBattleXiaKeIDList = new List<int>();

    /// <summary>
    /// 修改后的设置
    /// </summary>
    private List<int> m_NewOnBattleXiaKeIDList = new List<int>();

    /// <summary>
    /// 每一格的宽度
    /// </summary>
    public int m_CellWidth = 80;

    /// <summary>
    /// 每一行之间的高度
    /// </summary>
    public int m_CellHeight = -85;

    /// <summary>
    /// 一排的数量
    /// </summary>
    public int m_ColumnLimit = 8;

    /// <summary>
    /// 可以上阵的最大数量
    /// </summary>
    public int m_MaxOnBattleCount = 1;

    /// <summary>
    /// Icon的缩放尺寸
    /// </summary>
    public Vector3 m_IconScale = new Vector3(1.3f, 1.3f, 1f);

    /// <summary>
    /// 预制的icon
    /// </summary>
    private GameObject m_IconPrefObj;

    //显示hud上阵侠客的Icon的列表
    public Transform m_ItemRoot;

    /// <summary>
    /// Icon对应的脚本列表
    /// </summary>
    private List<Card> m_BattleCardList = new List<Card>();

    /// <summary>
    /// 战斗侠客列表
    /// </summary>
    private List<CaveRushXiaKeData> m_BattleList;

    /// <summary>
    /// 点击确定的回调
    /// </summary>
    private Action m_ConfirmCallback;

    /// <summary>
    /// 点击取消的回调
    /// </summary>
    private Action m_CancelCallback;

    /// <summary>
    /// Filled on first read of CachedGameObject.
    /// </summary>
    private GameObject m_CachedGameObject;
    public HudCaveRush m_HudCaveRush;
    /// <summary>
    /// Optional: OpenPanel plays the effect only when this is assigned.
    /// </summary>
    public PanelEffect m_PanelEffect;

    //扫荡界面UI
    public UILabel m_HintLbl;
    /// <summary>
    /// Hidden by UpdateDefaultUI on every Init and shown only by _OnUpdateUI_Mop.
    /// </summary>
    public GameObject m_MopInfoRoot;
    /// <summary>
    /// Written by _OnUpdateUI_Mop with the user's MopCoinNum.
    /// </summary>
    public UILabel m_MopCoinLbl;

    #endregion


    #region 属性
    public GameObject CachedGameObject
    {
        get
        {
            if (m_CachedGameObject == null)
            {
                m_CachedGameObject = gameObject;
            }

            return m_CachedGameObject;
        }
    }


    #endregion


    #region 私有函数

    /// <summary>
    /// 更新一些默认状态下关闭的UI
    /// </summary>
    private void UpdateDefaultUI()
    {

        // Init calls this first, so a sweep or player-fight broadcast must arrive after Init, or
        // its hint and coin display are cleared again.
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
    /// Pair each call with ReleaseListener so the hint handlers stop running once the panel is no
    /// longer in use.
    /// </summary>
    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_UPDATE_CHANGE_MEMBER_UI_MOP.ToString(), _OnUpdateUI_Mop);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_UPDATE_CHANGE_MEMBER_UI_FAKE_PLAYER.ToString(), _OnUpdateUI_FightFakePlayer);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_UPDATE_CHANGE_MEMBER_UI_MOP.ToString(), _OnUpdateUI_Mop);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_UPDATE_CHANGE_MEMBER_UI_FAKE_PLAYER.ToString(), _OnUpdateUI_FightFakePlayer);
    }

    #endregion


    #region 功能函数

    /// <summary>
    /// 初始化侠客列表信息
    /// </summary>
    public void Init(Action confirmCallback, Action cancelCallback)
    {
        UpdateDefaultUI();

        this.m_ConfirmCallback = confirmCallback;
        this.m_CancelCallback = cancelCallback;

        // The template is borrowed once and kept inactive under this panel. Grid cards are clones
        // of it, so the template itself never shows as a card.
        if (m_IconPrefObj == null)
        {
            string iconType = ResourceType.Hud + "/$Items/CaveRushCard";
            m_IconPrefObj = PoolManager.Instance.BorrowResource(iconType, 0, CacheResType.None, true);
            m_IconPrefObj.transform.parent = CachedGameObject.transform;
            m_IconPrefObj.transform.localScale = m_IconScale;
            m_IconPrefObj.SetActive(false);
        }

        // The sort fixes index order for both the card grid and the fallback search below. Card i
        // in m_BattleCardList always shows m_BattleList[i].
        m_BattleList = GetBattleList();
		m_BattleList.Sort(CaveRushUtils.CompareChuZhanFightXiaKe);

        //需要排除已经死掉的侠客
        m_OldOnBattleXiaKeIDList = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList;
        // The edits go to a separate copy, so Invoke_Confirm can compare them against the stored
        // selection.
        m_NewOnBattleXiaKeIDList = new List<int>(m_OldOnBattleXiaKeIDList);
        // Iterates backwards so RemoveAt does not skip entries. For example, with [5,7,9] where 7
        // is dead, index 1 is removed and the loop continues at index 0 unaffected.
        for (int i = m_NewOnBattleXiaKeIDList.Count - 1; i >= 0; i--)
        {
            float hpPercent = CaveRushUtils.GetCurHPPercentByID(m_NewOnBattleXiaKeIDList[i]);
            if (CaveRushUtils.IsFloatValueLessEqual(hpPercent, 0))
            {
                //该侠客已经死亡
                m_NewOnBattleXiaKeIDList.RemoveAt(i);
            }
        }


        // If every card has zero absolute HP, the list stays empty and Invoke_Confirm refuses to
        // close.
        if (m_NewOnBattleXiaKeIDList.Count == 0)
        {
            //需要寻找一个活着的侠客补上
            int battleCount = m_BattleList.Count;
            CaveRushXiaKeData xiaKeData = null;
            for (int i = 0; i < battleCount; i++)
            {
                xiaKeData = m_BattleList[i];

                if (xiaKeData.CurHPAbsolute > 0)
                {
                    //该侠客还活着，则取该侠客
                    m_NewOnBattleXiaKeIDList.Add(xiaKeData.m_CardInfo.CardId);
                    break;
                }
            }
        }



        int dataCount = m_BattleList.Count;
        int childCount = m_ItemRoot.childCount;
        // Cards are only ever added, never removed. Extra cards from an earlier, larger list are
        // hidden after the layout below.
        if (childCount < dataCount)
        {
            //说明需要创建新的Item
            int addCount = dataCount - childCount;
            for (int i = 0; i < addCount; i++)
            {
                // Each clone gets a UIDragScrollView on its collider object, added only if
                // missing, so dragging on a card scrolls the list instead of being swallowed by
                // the card.
                GameObject itemObj = GameObject.Instantiate(m_IconPrefObj);
                itemObj.transform.parent = m_ItemRoot;
                itemObj.transform.localScale = m_IconScale;
                Card cardScript = itemObj.GetComponent<Card>();
                if (cardScript.BoxCollider2d.gameObject.GetComponent<UIDragScrollView>() == null)
                {
                    cardScript.BoxCollider2d.gameObject.AddComponent<UIDragScrollView>();
                }
                m_BattleCardList.Add(cardScript);
            }
        }

        int column = 0;
        int row = 0;
        for (int i = 0, count = m_BattleList.Count; i < count; i++)
        {
            // _UpdateIcon reactivates the card and rebinds its click handler, so a reused card
            // never keeps a handler for the hero it showed before.
            _UpdateIcon(m_BattleCardList[i], m_BattleList[i]);
            // Row-major layout. With m_ColumnLimit 8, index 10 lands at column 2, row 1, which is
            // (160, -85) with the default cell sizes; the negative m_CellHeight moves later rows
            // down.
            column = i % m_ColumnLimit;
            row = i / m_ColumnLimit;
            m_BattleCardList[i].transform.localPosition = new Vector3(m_CellWidth * column, m_CellHeight * row, 0);
        }

        // Hides pooled cards left over from an earlier, longer roster.
        for (int i = dataCount, count = m_BattleCardList.Count; i < count; i++)
        {
            m_BattleCardList[i].gameObject.SetActive(false);
        }

        OpenPanel();
    }

    public void Init(Action confirmCallback = null)
    {
        Init(confirmCallback, null);
    }

    /// <summary>
    /// 获得上阵的侠客列表
    /// </summary>
    private List<CaveRushXiaKeData> GetBattleList()
    {
        // Init sorts the returned list in place.
        return CaveRushUtils.GetCurOnBattleXiaKeDataList(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
    }

    /// <summary>
    /// 更新Icon的显示
    /// </summary>
    private void _UpdateIcon(Card card, CaveRushXiaKeData xiaKeData)
    {
        // Activation comes first because pooled cards past an earlier roster's length were hidden.
        card.gameObject.SetActive(true);
        CardInfo cardInfo = xiaKeData.m_CardInfo;
        card.Init(DataManager.CharacterData.GetObject(cardInfo.CardId), cardInfo.CardStar, cardInfo.WeaponId, cardInfo.SkinId, 0);

        // Dead means the rounded absolute HP is zero or less. A small positive percentage that
        // rounds to 0 also shows as dead.
        bool isDead = xiaKeData.CurHPAbsolute <= 0;
        Color iconColor = isDead ? Color.black : Color.white;
        card.m_CaveRushDeadFlagObj.SetActive(isDead);
        card.SetIconColor(iconColor);

        // The flag follows the edited copy, not the stored selection.
        bool isOnBattle = m_NewOnBattleXiaKeIDList.Contains(xiaKeData.m_CardInfo.CardId);
        card.m_CaveRushOnBattleFlagObj.SetActive(isOnBattle);

        // The clickable trigger must be on the card's first child. Clearing before adding keeps
        // one handler per card across repeated Init calls.
        UIEventTrigger eventTrigger = card.transform.GetChild(0).GetComponent<UIEventTrigger>();
        eventTrigger.onClick.Clear();
        eventTrigger.onClick.Add(new EventDelegate(() =>
        {
            _ClickCardIconCallback(card, xiaKeData);
        }));
    }


    /// <summary>
    /// 点击了Icon角色
    /// </summary>
    private void _ClickCardIconCallback(Card card, CaveRushXiaKeData xiaKeData)
    {
        // Uses the same rule as the icon: rounded absolute HP of zero or less blocks selection.
        bool isDead = (xiaKeData.CurHPAbsolute <= 0);

        if (isDead)
        {
            HudTips.Instance.PlayTip("请选择存活的侠客上阵", 1);
            return;
        }




        // Single selection: only entry 0 of the previous pick is read. The list is cleared before
        // the new ID is added, so it never holds more than one entry after a click.
        int oldOnBattleCardID = 0;
        int newOnBattleIndex = 0;
        if (m_NewOnBattleXiaKeIDList.Count != 0)
        {
            //旧的上阵的侠客也要更新显示(暂时上阵状态最多一个)
            oldOnBattleCardID = m_NewOnBattleXiaKeIDList[0];
            m_NewOnBattleXiaKeIDList.Clear();
        }

        // A card ID of 0 is treated as no previous selection.
        if (oldOnBattleCardID != 0)
        {
            //找到旧的上阵侠客的位置
            for (int i = 0, count = m_BattleList.Count; i < count; i++)
            {
                if (oldOnBattleCardID == m_BattleList[i].m_CardInfo.CardId)
                {
                    // If the old ID is not in m_BattleList, the index stays 0 and the first card's
                    // flag is the one cleared.
                    newOnBattleIndex = i;
                    break;
                }
            }

            // Indexing works because m_BattleCardList and m_BattleList share positions, as set up
            // in Init.
            m_BattleCardList[newOnBattleIndex].m_CaveRushOnBattleFlagObj.SetActive(false);
        }

        //设置这个Icon的选中状态
        m_NewOnBattleXiaKeIDList.Add(xiaKeData.m_CardInfo.CardId);
        card.m_CaveRushOnBattleFlagObj.SetActive(true);
    }

    #endregion


    #region 外部功能函数

    public void OpenPanel()
    {
        if (m_PanelEffect != null)
        {
            m_PanelEffect.Do(0, false, null, true, false);
        }

        this.CachedGameObject.SetActive(true);
    }

    public void ClosePanel()
    {
        this.CachedGameObject.SetActive(false);
    }

    #endregion


    #region 界面按钮

    /// <summary>
    /// The edited copy is simply dropped; no request is sent on cancel.
    /// </summary>
    public void Invoke_Cancel()
    {
        if (m_CancelCallback != null)
        {
            m_CancelCallback();
        }

        ClosePanel();
    }

    public void Invoke_Confirm()
    {
        if (m_NewOnBattleXiaKeIDList.Count == 0)
        {
            HudTips.Instance.PlayTip("至少要派一名侠客上阵战斗", 1);
            return;
        }

        // The check ignores order. Equal counts, with each new ID found in the old list, counts as
        // unchanged. For example, old [3] and new [3] send nothing, while old [3] and new [8] send
        // a request.
        bool isModify = false;
        isModify = !(m_OldOnBattleXiaKeIDList.Count == m_NewOnBattleXiaKeIDList.Count);
        if (!isModify)
        {
            //数量相同则需要检测一下
            for (int i = 0, count = m_NewOnBattleXiaKeIDList.Count; i < count; i++)
            {
                int newCardID = m_NewOnBattleXiaKeIDList[i];

                bool isFind = false;
                for (int j = 0, countJ = m_OldOnBattleXiaKeIDList.Count; j < countJ; j++)
                {
                    if (newCardID == m_OldOnBattleXiaKeIDList[j])
                    {
                        isFind = true;
                        break;
                    }
                }

                if (!isFind)
                {
                    isModify = true;
                    break;
                }
            }
        }

        if (isModify)
        {
            // Only a changed selection reaches the request helper.
            CaveRushReqUtils.Instance.ReqCaveRushChangeOnBattleXiaKe(m_NewOnBattleXiaKeIDList);
        }

        // The panel closes before the confirm callback runs, so the callback sees it inactive.
        ClosePanel();
        if (this.m_ConfirmCallback != null)
        {
            this.m_ConfirmCallback();
        }
    }


    //扫荡UI
    private void _OnUpdateUI_Mop()
    {
        // Shown only in sweep mode, together with the coin count.
        m_HintLbl.text = "选择扫荡的侠客，扫荡时侠客增加20%战力";
        m_MopInfoRoot.SetActive(true);
        m_MopCoinLbl.text = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MopCoinNum.ToString();
    }

    private void _OnUpdateUI_FightFakePlayer()
    {
        // Changes only the hint; the sweep coin display keeps its state from the last Init.
        m_HintLbl.text = "提示：与玩家战斗过程中无法更换侠客进行接力";
    }

    #endregion

}
