/*
 * CaveRushXiaKeData builds a card's display info from the user's card tables and tracks HP as a
 * fraction of a health stat computed on first use. CaveRushChuZhanXiaKePanel keeps the roster as a
 * list of these. Its Init loads the roster from the stored CaveRush info, first sending an update
 * request when the stored list looks stale. _ClickCardIconCallback collects owned cards not in the
 * roster and hands them to the change-member panel, which later reads this roster back through
 * GetBattleList. Invoke_GotoFight sorts the roster by combat power, sends the confirmation and
 * runs the callback.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

#region 侠客数据

/// <summary>
/// 侠客数据
/// </summary>
public class CaveRushXiaKeData
{
    public CardInfo m_CardInfo;
    /// <summary>
    /// Zero means the stats have not been computed yet; see m_Measurements.
    /// </summary>
    private Vector3 _measurements = Vector3.zero;
    /// <summary>
    /// Cached combat power. A computed value of 0 is indistinguishable from the unset state, so it
    /// is recomputed on every read.
    /// </summary>
    private int _zdl = 0;

    /// <summary>
    /// 当前血量百分比
    /// </summary>
    private float m_CurHPPercent = 0.0f;

    public CaveRushXiaKeData(int cardID)
    {
        this.m_CardInfo = new CardInfo();
        this.m_CardInfo.CardId = cardID;
        // The Cards dictionary must contain cardID, because its indexer throws for a missing key.
        this.m_CardInfo.CardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[cardID];
        this.m_CardInfo.WeaponId = ProxyUser.Instance.GetCurrectFashionId(cardID, ItemType.Weapon);
        this.m_CardInfo.SkinId = ProxyUser.Instance.GetCurrectFashionId(cardID, ItemType.Skin);
        this.m_CardInfo.StepLv = (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[cardID];

        // New data always starts at full HP.
        this.m_CurHPPercent = 1.0f;
    }

    public int m_ZDL
    {
        get
        {
            if (_zdl == 0)
            {
                _zdl = (int)Common.CalculateFightingCapacity((int)m_Measurements.x, (int)m_Measurements.y, (int)m_Measurements.z);
            }

            return _zdl;
        }

    }

    public Vector3 m_Measurements
    {
        get
        {
            // The arguments are the user's ID and level, not this card's ID. The components x, y
            // and z are read below as attack, defence and health.
            if (_measurements == Vector3.zero)
            {
                _measurements = ProxyUser.Instance.CalculateMeasurements(ProxyUser.Instance.UserId, ProxyUser.Instance.RecLogin.UserInfo.Lv, 0);
            }

            return _measurements;
        }
    }

    public int Attack
    {
        get
        {
            return (int)m_Measurements.x;
        }
    }

    public int Deffence
    {
        get
        {
            return (int)m_Measurements.y;
        }
    }

    public int Health
    {
        get
        {
            return (int)m_Measurements.z;
        }
    }


    /// <summary>
    /// 战斗中的百分比血量
    /// </summary>
    public float CurHPPercent
    {
        get
        {
            return m_CurHPPercent;
        }

        // No clamping: values outside 0 to 1 are stored as given.
        set
        {
            m_CurHPPercent = value;
        }
    }

    /// <summary>
    /// 经过计算后战斗单位的血量
    /// </summary>
    public int CurHPAbsolute
    {
        get
        {
            // Rounds to the nearest integer. For example, 0.5 of 150 health gives 75, while 0.003
            // of 150 gives 0.45, which rounds to 0 and counts as dead elsewhere.
            return Mathf.RoundToInt(m_CurHPPercent * Health);
        }
    }

    public void UpdateZDL()
    {

    }
}

#endregion


/// <summary>
/// 设置上阵侠客面板
/// </summary>
public class CaveRushChuZhanXiaKePanel : MonoBehaviour
{
    #region 成员变量


    /// <summary>
    /// 替补界面的引用
    /// </summary>
    public CaveRushChangeMemberPanel m_CaveRushChangeMemberPanel;

    /// <summary>
    /// 是否已经确认自己的阵容，如果还没有确认的话，使用替补，不确认会出现问题
    /// </summary>
    private bool m_IsBattleListConfirmed = false;

    /// <summary>
    /// 每一格的宽度
    /// </summary>
    public int m_CellWidth = 90;

    /// <summary>
    /// 每一行之间的高度
    /// </summary>
    public int m_CellHeight = -75;

    /// <summary>
    /// 一排的数量
    /// </summary>
    public int m_ColumnLimit = 4;

    /// <summary>
    /// 最大上阵侠客数量
    /// </summary>
    public int m_MaxBattleCount = 100;

    /// <summary>
    /// Kept at one by default.
    /// </summary>
    public Vector3 m_CardScale = Vector3.one;

    //显示hud上阵侠客的Icon的列表
    public Transform m_ItemRoot;


    /// <summary>
    /// 战斗队列侠客卡牌脚本
    /// </summary>
    private List<Card> m_BattleCardList = new List<Card>();

    /// <summary>
    /// 当前的上阵列表数据
    /// </summary>
    private List<CaveRushXiaKeData> m_BattleDataList = new List<CaveRushXiaKeData>();

    /// <summary>
    /// 侠客的替补队列
    /// </summary>
    List<int> m_SubstitutionList = new List<int>();

    private GameObject m_CachedGameObject;

    /// <summary>
    /// 上一次的卡牌数量
    /// </summary>
    private int m_LastCardsCount = 0;

    private GameObject m_CardItemPrefObj;
    private Action m_ConfirmBattleMemberCallback;

    #endregion


    #region 属性

    public bool IsBattleListConfirmed
    {
        get
        {
            return m_IsBattleListConfirmed;
        }

        set
        {
            m_IsBattleListConfirmed = value;
        }
    }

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



    #region 功能函数


    /// <summary>
    /// Only loads data; call OpenPanel separately to show the panel.
    /// </summary>
    public void Init(Action confirmCallback = null)
    {
        m_ConfirmBattleMemberCallback = confirmCallback;

        int cardCount = ProxyUser.Instance.RecLogin.UserInfo.Cards.Count;
        CaveRushInfo caveRushInfo = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo;
        bool isBattleListNull = caveRushInfo.BattleList == null;

        // The stored list counts as stale when it is null, empty, or a different size from the
        // owned card count. For example, 12 owned cards with 10 stored entries sends an update
        // request.
        if (isBattleListNull || caveRushInfo.BattleList.Count == 0 || cardCount != caveRushInfo.BattleList.Count)
        {
            //该列表还没有下载
            CaveRushReqUtils.Instance.ReqCaveRushUpdateBattleList();
            SetBattleList(CaveRushUtils.ConvertSaveInfoToXiaKeDataList(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleList));
        }
        else
        {
            SetBattleList(CaveRushUtils.ConvertSaveInfoToXiaKeDataList(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleList));
        }
    }

    public void SetBattleList(List<CaveRushXiaKeData> newBattleList)
    {
        // Stores the reference, so GetBattleList and the in-place sort in Invoke_GotoFight act on
        // the caller's list.
        m_BattleDataList = newBattleList;
    }

    public List<CaveRushXiaKeData> GetBattleList()
    {
        return m_BattleDataList;
    }

    public void OpenPanel()
    {
        CachedGameObject.SetActive(true);
        // Starts at zero scale and tweens to full size over 0.2 seconds with an OutBack ease.
        CachedGameObject.transform.localScale = Vector3.zero;
        CachedGameObject.transform.DOScale(Vector3.one, 0.2f)
            .SetEase(Ease.OutBack);
    }

    public void ClosePanel()
    {
        CachedGameObject.SetActive(false);
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public void Invoke_ClosePanel()
    {
        ClosePanel();
    }

    /// <summary>
    /// 点击侠客的回调
    /// </summary>
    private void _ClickCardIconCallback(CardInfo cardInfo)
    {
        // Recomputed on every call so it reflects current ownership and the current roster.
        UpdateSubstitutionList();

        if (m_SubstitutionList.Count == 0)
        {
            HudTips.Instance.PlayTip("没有侠客可以替换，请先获得更多侠客", 1);
            return;
        }

        // This panel closes before the substitute panel opens. Passing this instance lets the
        // substitute panel read the roster on confirm.
        ClosePanel();

        // Passes the same list object that UpdateSubstitutionList clears and refills on the next
        // call.
        m_CaveRushChangeMemberPanel.SubstitutionIDList = m_SubstitutionList;
        m_CaveRushChangeMemberPanel.Init(this, cardInfo);
    }

    public void Invoke_GotoFight()
    {
		// Sorts the roster in place by CompareZDL before it is sent.
		m_BattleDataList.Sort(CaveRushUtils.CompareZDL);
        CaveRushReqUtils.Instance.ReqCaveRushComfirmBattleMember(m_BattleDataList);

        ClosePanel();
        if (this.m_ConfirmBattleMemberCallback != null)
        {
            this.m_ConfirmBattleMemberCallback();
        }
    }

    /// <summary>
    /// 更新界面元素
    /// </summary>
    private void _UpdateUI()
    {
        // A null roster hides the whole card area.
        if (m_BattleDataList == null)
        {
            m_ItemRoot.gameObject.SetActive(false);
            return;
        }
    }

    /// <summary>
    /// 根据战斗力选取上阵侠客
    /// </summary>
    private List<CaveRushXiaKeData> GetDefaultBattleList()
    {
        Dictionary<int, EncryptInt> cards = ProxyUser.Instance.RecLogin.UserInfo.Cards;
        if (cards == null || cards.Count == 0)
        {
            // Returns null, not an empty list, when the user owns no cards.
            return null;
        }

        List<CaveRushXiaKeData> battleList = new List<CaveRushXiaKeData>();
        foreach (KeyValuePair<int, EncryptInt> card in cards)
        {
            CaveRushXiaKeData xiaKeData = new CaveRushXiaKeData(card.Key);
            battleList.Add(xiaKeData);
        }


        battleList.Sort(CaveRushUtils.CompareZDL);

        // Trims to the strongest entries after sorting. For example, 120 cards with a limit of 100
        // removes 20 entries starting at index 100.
        if (battleList.Count > m_MaxBattleCount)
        {
            battleList.RemoveRange(m_MaxBattleCount, battleList.Count - m_MaxBattleCount);
        }

        return battleList;
    }

    /// <summary>
    /// 获得上阵侠客的ID列表
    /// </summary>
    private List<int> GetCardIDBattleList()
    {
        List<int> IDList = new List<int>();

        // A null roster yields an empty ID list, which makes every owned card a substitute.
        if (m_BattleDataList == null)
        {
            return IDList;
        }

        for (int i = 0, count = m_BattleDataList.Count; i < count; i++)
        {
            IDList.Add(m_BattleDataList[i].m_CardInfo.CardId);
        }

        return IDList;
    }

    /// <summary>
    /// 更新替补列表
    /// </summary>
    private void UpdateSubstitutionList()
    {
        m_SubstitutionList.Clear();

        //更新替补队列
        List<int> cardIDBattleList = GetCardIDBattleList();
        foreach (KeyValuePair<int, EncryptInt> joinCard in ProxyUser.Instance.RecLogin.UserInfo.Cards)
        {
            // An owned card becomes a substitute only if its ID is not already in the roster.
            if (!cardIDBattleList.Contains(joinCard.Key))
            {
                m_SubstitutionList.Add(joinCard.Key);
            }
        }
    }

    #endregion


}
