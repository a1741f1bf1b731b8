/*
 * Lets the player pick one owned character card from a grid and writes the pick back into the
 * HudWeaponForg manager. Init must run before OpenPanel. It borrows a card template once and
 * collects the owned card ids, which ProxyWeapon checks and sorts. It then seeds the selection
 * with manager.CardId, clones enough card widgets, and lays out and fills each one. Clicking a
 * card makes it the only selection, Invoke_Confirm stores index 0 in manager.CardId, and
 * Invoke_Cancel runs the cancel callback and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class WeaponXiakeChangePanel : MonoBehaviour
{
    private GameObject m_IconPrefObj;
    /// <summary>
    /// Only grows, and index i matches m_AllHaveCards[i] after Init, so widgets are reused across
    /// Init calls.
    /// </summary>
    private List<Card> m_BattleCardList = new List<Card>();    //卡牌列表（选择侠客）

    /// <summary>
    /// Holds m_LimitNumber copies of manager.CardId after Init, and a click replaces them with a
    /// single id.
    /// </summary>
    private List<int> m_OnBattleXiaKeIDList = new List<int>(); //存储 备选的侠客 cardId 
    List<int> m_AllHaveCards = new List<int>();  //取得全部拥有的侠客
    private Action m_ConfirmCallback;
    private Action m_CancelCallback;

    private int m_LimitNumber;
    public Transform m_ItemRoot;
    public PanelEffect m_PanelEffect;
    /// <summary>
    /// Grid spacing, with a negative height so rows go downward. With 8 columns, index 10 sits at
    /// column 2, row 1, which is position (160, -85).
    /// </summary>
    public int m_CellWidth = 80;
    public int m_CellHeight = -85;
    public int m_ColumnLimit = 8;
    public int m_MaxOnBattleCount = 1;

    public UILabel m_HintLbl;
    public GameObject m_MopInfoRoot;
    public UILabel m_MopCoinLbl;

    public Vector3 m_IconScale = new Vector3(1.3f, 1.3f, 1f);

    private GameObject m_CachedGameObject;
    public GameObject CachedGameObject
    {
        get
        {
            if (m_CachedGameObject == null) { m_CachedGameObject = gameObject; }
            return m_CachedGameObject;
        }
    }
    private HudWeaponForg manager;

    /// <summary>
    /// Each widget is null-checked, so the panel works without the hint or sweep widgets.
    /// </summary>
    void UpdateDefaultUI()
    {
        if (m_HintLbl != null)
        {
            m_HintLbl.text = string.Empty;
        }
        if (m_MopInfoRoot != null)
        {
            m_MopInfoRoot.SetActive(false);
        }
    }

    #region MVC监听响应
    public void AddListener()
    {

    }

    public void ReleaseListener()
    {

    }
    #endregion

    public void Init(HudWeaponForg _manager, List<int> _ids, Action confirmCallback, Action cancelCallback, int _m_LimitNumber)
    {
        manager = _manager;
        UpdateDefaultUI();

        m_CancelCallback = cancelCallback;
        m_ConfirmCallback = confirmCallback;
        // The template is parented to the panel root rather than m_ItemRoot, so it doesn't count
        // toward m_ItemRoot.childCount. It is hidden so it never shows in the grid.
        if (m_IconPrefObj == null)
        {
            m_IconPrefObj = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$HudWeaponForg/WeaponSelectCard", 0, CacheResType.None, true);
            m_IconPrefObj.transform.parent = CachedGameObject.transform;
            m_IconPrefObj.transform.localScale = m_IconScale;
            m_IconPrefObj.SetActive(false);
        }
        m_AllHaveCards.Clear();
        // The keys of the owned-card dictionary are card ids, and its values are read elsewhere as
        // star counts.
        foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.Cards)
        {
            m_AllHaveCards.Add(item.Key);
        }
        Singleton<ProxyWeapon>.Instance.CheckList(m_AllHaveCards);
        Singleton<ProxyWeapon>.Instance.sortBySegment(m_AllHaveCards);

        m_OnBattleXiaKeIDList.Clear();

        m_LimitNumber = _m_LimitNumber;

        // If _m_LimitNumber is 0, the list starts empty, and Invoke_Confirm refuses until a card
        // is clicked.
        for (int i = 0; i < m_LimitNumber; i++)
        {
            m_OnBattleXiaKeIDList.Add(manager.CardId);
        }

        int itemCount = m_ItemRoot.childCount;
        // Only the shortfall is built: with 3 children under the root and 10 owned cards, 7 clones
        // are made.
        if (itemCount < m_AllHaveCards.Count)
        {
            Card card = null;
            int buildCount = m_AllHaveCards.Count - itemCount;
            for (int i = 0; i < buildCount; i++)
            {
                GameObject go = UnityEngine.Object.Instantiate(m_IconPrefObj);
                go.transform.parent = m_ItemRoot;
                go.transform.localScale = m_IconScale;
                card = go.GetComponent<Card>();
                // Adds UIDragScrollView so that dragging on a card still scrolls the surrounding
                // view, and checks first so it isn't added twice.
                if (card.BoxCollider2d.GetComponent<UIDragScrollView>() == null)
                {
                    card.BoxCollider2d.gameObject.AddComponent<UIDragScrollView>();
                }
                m_BattleCardList.Add(card);
            }
        }
        int rowSeq = 0, lineSeq = 0;

        for (int i = 0; i < m_AllHaveCards.Count; i++)
        {
            _UpdateIcon(m_BattleCardList[i], m_AllHaveCards[i]);
            rowSeq = i % m_ColumnLimit;
            lineSeq = i / m_ColumnLimit;
            m_BattleCardList[i].transform.localPosition = new Vector3(m_CellWidth * rowSeq, m_CellHeight * lineSeq, 0f);
            // The widget for one specific card id gets a GuideBtn with a fixed id. An existing
            // component is reused, so repeated Init calls don't stack components.
            if (m_BattleCardList[i].CardInfo.CardId == 102)
            {
                GuideBtn guideBtn91 = m_BattleCardList[i].GetComponent<GuideBtn>();
                if (guideBtn91 == null)
                {
                    guideBtn91 = m_BattleCardList[i].gameObject.AddComponent<GuideBtn>();
                }
                guideBtn91.GuideBtnId = 4109;
            }
        }
    }

    public void OnSelectCardItem(CardInfo cardInfo)
    {
        for (int i = 0, j = m_BattleCardList.Count; i < j; i++)
        {
            if (m_BattleCardList[i].CardInfo.CardId == cardInfo.CardId)
            {
                m_BattleCardList[i].SelectFx.gameObject.SetActive(true);
            }
            else
            {
                m_BattleCardList[i].SelectFx.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Orders ids by descending CharacterQuality, then by descending star value. Each position i is
    /// compared with every later j and swapped when j ranks higher. Example: qualities [2,5,3] give
    /// [5,2,3] after i=0, then [5,3,2] after i=1.
    /// </summary>
    private void OrderAllHaveCards(List<int> _list)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            for (int j = i; j < _list.Count; j++)
            {
                if (DataManager.CharacterData.GetObject(_list[i]).CharacterQuality < DataManager.CharacterData.GetObject(_list[j]).CharacterQuality)
                {
                    int temp = _list[i];
                    _list[i] = _list[j];
                    _list[j] = temp;
                }
                else if (DataManager.CharacterData.GetObject(_list[i]).CharacterQuality == DataManager.CharacterData.GetObject(_list[j]).CharacterQuality)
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

    private void _UpdateIcon(Card card, int cardId)
    {
        card.gameObject.SetActive(true);

        // Built from the user's star, weapon, skin and step data for this id.
        CardInfo c = new CardInfo();
        c.CardId = cardId;
        c.CardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[cardId];
        c.WeaponId = ProxyUser.Instance.GetCurrectFashionId(cardId, ItemType.Weapon);
        c.SkinId = ProxyUser.Instance.GetCurrectFashionId(cardId, ItemType.Skin);
        c.StepLv = (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[cardId];
        card.Init(DataManager.CharacterData.GetObject(cardId), c.CardStar, c.WeaponId, c.SkinId, 0);
        card.SetRedPoint(RedPointType.注灵, cardId);

        // Widgets are reused, so the tint and selection effect are reset on every fill.
        card.SetIconColor(Color.white);

        bool isOnBattle = m_OnBattleXiaKeIDList.Contains(cardId);
        card.SelectFx.SetActive(isOnBattle);

        // Clearing before adding keeps a reused widget from firing old handlers. The lambda
        // captures this widget and id.
        UIEventTrigger et = card.transform.GetChild(0).GetComponent<UIEventTrigger>();
        et.onClick.Clear();
        et.onClick.Add(new EventDelegate(() =>
        {
            _ClickCardIconCallback(card, cardId);
        }));
    }

    private void _ClickCardIconCallback(Card card, int cardId)
    {
        // Clicking the current pick does nothing, so the selection can't be emptied by clicking.
        // Any other card is highlighted and becomes the only id.
        if (!m_OnBattleXiaKeIDList.Contains(cardId))
        {
            OnSelectCardItem(card.CardInfo);
            m_OnBattleXiaKeIDList.Clear();
            m_OnBattleXiaKeIDList.Add(card.CardInfo.CardId);
        }
    }

    public void OpenPanel()
    {
        if (m_PanelEffect != null)
        {
            // The panel effect runs before the object is activated.
            m_PanelEffect.Do(0f, false);
        }
        CachedGameObject.SetActive(true);
    }

    public void ClosePanel()
    {
        CachedGameObject.SetActive(false);
    }

    public void Invoke_Cancel()
    {
        if (m_CancelCallback != null)
        {
            m_CancelCallback.Invoke();
        }
        ClosePanel();
    }

    public void Invoke_Confirm()
    {
        // This guards the case of a zero limit with no click, where the list is empty.
        if (m_OnBattleXiaKeIDList.Count == 0)
        {
            HudTips.Instance.PlayTip("至少选择一个侠客", 1, 0);
            return;
        }

        // This is written before the panel closes and the callback runs, so the callback already
        // sees the new id.
        manager.CardId = m_OnBattleXiaKeIDList[0];

        ClosePanel();

        if (m_ConfirmCallback != null)
        {
            m_ConfirmCallback.Invoke();
        }
    }

    private void _OnUpdateUI_Mop()
    {
        // Unlike UpdateDefaultUI, these widgets are not null-checked here.
        m_HintLbl.text = "选择扫荡的侠客，扫荡时侠客增加20%战力";
        m_MopInfoRoot.SetActive(true);
        m_MopCoinLbl.text = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MopCoinNum.ToString();
    }
}
