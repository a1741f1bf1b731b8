/*
 * Substitute picker: shows cards for a list of IDs and lets the player choose one to replace a
 * roster card. The caller sets SubstitutionIDList first, then calls Init, which records the roster
 * panel and the card being replaced and clears any earlier pick. Init then grows and lays out a
 * reusable card pool, hides surplus cards and opens with a scale tween. Clicks move a single
 * highlight and store the chosen CardInfo. Invoke_Confirm sends a swap request with the old ID,
 * the new ID and the roster read back from the calling panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 替补界面
/// </summary>
public class CaveRushChangeMemberPanel : MonoBehaviour
{

    #region 成员变量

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
    /// Applied to each new clone.
    /// </summary>
    public Vector3 m_CardScale = new Vector3(1.3f, 1.3f, 1f);

    /// <summary>
    /// 显示hud上阵侠客的Icon的列表
    /// </summary>
    public Transform m_ItemRoot;

    /// <summary>
    /// 替补侠客列表
    /// </summary>
    private List<int> m_SubstitutionIDList = new List<int>();

    /// <summary>
    /// 替补侠客列表
    /// </summary>
    private List<Card> m_SubstitutionCardList = new List<Card>();

    /// <summary>
    /// 上一个选中的Card
    /// </summary>
    private Card m_LastSelectCard;

    private GameObject m_CachedGameObject;

    /// <summary>
    /// Borrowed once and kept inactive under this panel; grid cards are cloned from it.
    /// </summary>
    private GameObject m_CardItemPrefObj;
    /// <summary>
    /// Set by Init. Invoke_Confirm reads the roster from it.
    /// </summary>
    private CaveRushChuZhanXiaKePanel m_CaveRushChuZhanXiaKePanel;
    /// <summary>
    /// The roster card being replaced, as passed to Init.
    /// </summary>
    private CardInfo m_OldCardInfo;
    /// <summary>
    /// Null until a card is clicked, and reset on every Init.
    /// </summary>
    private CardInfo m_NewCardInfo;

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

    /// <summary>
    /// Write-only. The list object itself is stored, so changes the caller makes before the next
    /// Init show up there.
    /// </summary>
    public List<int> SubstitutionIDList
    {
        set
        {
            m_SubstitutionIDList = value;
        }
    }



    #endregion


    #region 功能函数


    public void Init(CaveRushChuZhanXiaKePanel chuZhanPanel, CardInfo oldCardInfo)
    {
        this.m_CaveRushChuZhanXiaKePanel = chuZhanPanel;
        this.m_OldCardInfo = oldCardInfo;
        // Clearing the pick makes Invoke_Confirm refuse until a card is clicked during this
        // opening.
        this.m_NewCardInfo = null;
        this.m_LastSelectCard = null;


        if (m_CardItemPrefObj == null)
        {
            string iconType = ResourceType.Hud + "/$Items/CaveRushCard";
            m_CardItemPrefObj = PoolManager.Instance.BorrowResource(iconType, 0, CacheResType.None, true);
            m_CardItemPrefObj.transform.parent = transform;
            m_CardItemPrefObj.SetActive(false);
        }

        // Grows the card pool only. Cards beyond the current ID count are hidden below.
        int dataCount = m_SubstitutionIDList.Count;
        int childCount = m_ItemRoot.childCount;
        // The pool only grows; cards past the current ID count are hidden further down.
        if (childCount < dataCount)
        {
            //说明需要创建新的Item
            int addCount = dataCount - childCount;
            Card cardScript = null;
            for (int i = 0; i < addCount; i++)
            {
                GameObject itemObj = GameObject.Instantiate(m_CardItemPrefObj);
                itemObj.transform.parent = m_ItemRoot;
                itemObj.transform.localScale = m_CardScale;
                itemObj.SetActive(true);
                cardScript = itemObj.GetComponent<Card>();
                if (cardScript.BoxCollider2d.gameObject.GetComponent<UIDragScrollView>() == null)
                {
                    cardScript.BoxCollider2d.gameObject.AddComponent<UIDragScrollView>();
                }
                m_SubstitutionCardList.Add(cardScript);
            }
        }

        int column = 0;
        int row = 0;
        for (int i = 0, count = m_SubstitutionIDList.Count; i < count; i++)
        {
            // A fresh data object per ID reads star, weapon, skin and step from the user's card
            // tables; only its CardInfo is used here.
            CaveRushXiaKeData xiaKeData = new CaveRushXiaKeData(m_SubstitutionIDList[i]);
            CardInfo xiaKeCardInfo = xiaKeData.m_CardInfo;
            Card card = m_SubstitutionCardList[i];
            card.Init(DataManager.CharacterData.GetObject(xiaKeCardInfo.CardId), xiaKeCardInfo.CardStar, xiaKeCardInfo.WeaponId, xiaKeCardInfo.SkinId, 0);

            // Row-major layout. With the defaults, index 9 sits at column 1, row 1, giving (80,
            // -85).
            column = i % m_ColumnLimit;
            row = i / m_ColumnLimit;
            card.transform.localPosition = new Vector3(m_CellWidth * column, m_CellHeight * row, 0);
            card.gameObject.SetActive(true);
            // All highlights start off, matching the cleared m_LastSelectCard.
            card.m_CaveRushOnBattleFlagObj.SetActive(false);

            // The lambda captures this iteration's card and CardInfo, because both are declared
            // inside the loop.
            UIEventTrigger eventTrigger = card.transform.GetChild(0).GetComponent<UIEventTrigger>();
            eventTrigger.onClick.Clear();
            eventTrigger.onClick.Add(new EventDelegate(() =>
            {
                Invoke_ClickCardIcon(card, xiaKeCardInfo);
            }));
        }

        // Hides pooled cards left over from a longer earlier list.
        for (int i = m_SubstitutionIDList.Count; i < m_SubstitutionCardList.Count; i++)
        {
            m_SubstitutionCardList[i].gameObject.SetActive(false);
        }

        OpenPanel();
    }


    public void OpenPanel()
    {
        CachedGameObject.SetActive(true);
        // Starts at zero scale and tweens to full size over 0.2 seconds with an OutBack ease,
        // which overshoots slightly before settling.
        CachedGameObject.transform.localScale = Vector3.zero;
        CachedGameObject.transform.DOScale(Vector3.one, 0.2f)
            .SetEase(Ease.OutBack);
    }

    public void ClosePanel()
    {
        CachedGameObject.SetActive(false);
    }

    public void Invoke_Close()
    {
        ClosePanel();
    }



    #endregion



    #region 界面交互函数

    public void Invoke_ClickCardIcon(Card card, CardInfo cardInfo)
    {
        // Only one highlight is kept: the previous card's flag is turned off before the new one is
        // set.
        if (m_LastSelectCard != null)
        {
            m_LastSelectCard.m_CaveRushOnBattleFlagObj.SetActive(false);
        }

        m_LastSelectCard = card;
        card.m_CaveRushOnBattleFlagObj.SetActive(true);
        m_NewCardInfo = cardInfo;
    }

    public void Invoke_Confirm()
    {
        // With no pick, this only logs a message; no tip is shown and the panel stays open.
        if (m_NewCardInfo == null)
        {
            PG.PGDebug.Log("请选择需要替换的角色再确定");
            return;
        }

        // The roster panel stays closed too, since it closed itself before opening this one.
        ClosePanel();
        CaveRushReqUtils.Instance.ReqCaveRushChangeBattleListMember(m_OldCardInfo.CardId, m_NewCardInfo.CardId, m_CaveRushChuZhanXiaKePanel.GetBattleList());
    }
    #endregion


}
