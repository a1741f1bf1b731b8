/*
 * Shows the lineup screen for one royal-duel stage and starts its battle. SetData stores the group
 * info and the fast flag, then calls UpdateUI, which destroys and rebuilds every card. The screen
 * has six enemy slots and three own slots, all copied from one pooled card template, and shows the
 * difficulty text and an "NvM" label. Clicking an own card or an open own slot calls
 * Invoke_SelectXiaKe, which opens the lineup-change panel with UpdateUI as its confirm callback so
 * the view redraws from BattleXiake. Invoke_GoBattle checks the remaining count and the selection,
 * refreshes the group info, then runs the stored confirm callback, or else starts a fast mop or a
 * normal battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HudRoyalDuelChangeMember : HudBase
{
    /// <summary>
    /// Template borrowed once from the pool, parented here and kept inactive; every card slot is an
    /// Instantiate copy of it.
    /// </summary>
    private GameObject m_IconPrefObj;
	private List <Card> m_EnemyCardList = new List<Card>();
    private List<Card> m_MyCardList = new List<Card>();
    /// <summary>
    /// Parallel lists by enemy index, so index i in each list is the same enemy.
    /// </summary>
    private List<int> m_EnemyCardListIds = new List<int>();
    private List<int> m_EnemyCardListHps = new List<int>();
    private List<int> m_MyCardListIds = new List<int>();
    private RoyalDuelGroupInfo _groupInfo;
    private GameObject m_CachedGameObject;
	private Action m_ConfirmCallback;
	private Action m_CancelCallback;
    /// <summary>
    /// Character ids of enemies with HP above 0; enemies not in it are drawn black.
    /// </summary>
    private List<int> m_AliveEnemyBattleIds = new List<int>();
    public Transform EnemyRoot;
    public Transform MyRoot;
    public Vector3 m_IconScale = new Vector3(1.3f, 1.3f, 1f);
    public UILabel ZDL;
    public UILabel VsLabel;
    /// <summary>
    /// Grid layout for enemy cards: with 8 columns, index 9 falls at column 1, row 1, position (80,
    /// -85). The negative height makes rows go downward.
    /// </summary>
    public int m_ColumnLimit = 8;
    public int m_CellWidth = 80;
    public int m_CellHeight = -85;
    public RoyalDuelChangeCurrentXiaKePanel RoyalDuelChangeCurrentXiaKePanelPanel;
    private bool _isFast;


    public GameObject CachedGameObject
    {
        get
        {
            // Fetches gameObject on first use and caches it.
            return m_CachedGameObject ?? (m_CachedGameObject = gameObject);
        }
    }
    public override void Init()
    {
        base.Init();
    }

    public void SetData(RoyalDuelGroupInfo _GroupInfo,bool isFast = false)
    {
        _groupInfo = _GroupInfo;
        _isFast = isFast;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Clears both roots and all lists first, so calling UpdateUI again does not add cards
        // twice.
        ClearAllRaminItems();
   
		for(int i = 0 ; i < _groupInfo.EnemysInfo.Count; i ++)
        {
            // The scene-character id is turned into a character id, which is what the icon lookup
            // and the alive check both use.
            m_EnemyCardListIds.Add(Ex.GetObject(DataManager.SceneCharacterData, _groupInfo.EnemysInfo[i].SceneCharacterDataID).CharacterId);
            m_EnemyCardListHps.Add(_groupInfo.EnemysInfo[i].CurHPPct);
            if (_groupInfo.EnemysInfo[i].CurHPPct > 0)
            {
                m_AliveEnemyBattleIds.Add(Ex.GetObject(DataManager.SceneCharacterData, _groupInfo.EnemysInfo[i].SceneCharacterDataID).CharacterId);
            }
        }

        if (m_IconPrefObj == null)
        {
            m_IconPrefObj = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$HudRoyalDuel/RoyalDuelCard");
			m_IconPrefObj.transform.parent = CachedGameObject.transform;
			m_IconPrefObj.transform.localScale = m_IconScale;
			m_IconPrefObj.SetActive(false);
        }


        //敌方卡牌
        int _count = _groupInfo.EnemysInfo.Count;
        // Always builds six enemy slots; slots past the enemy count become locked empty cards.
        for (int i = 0; i < 6; i++)
        {
            Card tmpCard = null;
            if (i < _count)
            {
                GameObject _GameObjectEnemyCard = GameObject.Instantiate(m_IconPrefObj);
                _GameObjectEnemyCard.transform.parent = EnemyRoot;
                _GameObjectEnemyCard.transform.localScale = m_IconScale;
                tmpCard = _GameObjectEnemyCard.GetComponent<Card>();
                if (tmpCard.BoxCollider2d.GetComponent<UIDragScrollView>() == null)
                {
                    tmpCard.BoxCollider2d.gameObject.AddComponent<UIDragScrollView>();
                }
                m_EnemyCardList.Add(tmpCard);
            }
            else
            {        
                tmpCard = InitEmptyXiakeCard(tmpCard, EnemyRoot);
            }
        }

        int CountX = 0;
        int CountY = 0;
        // Puts each real enemy card into the grid formula and sets its icon and HP.
        for (int i = 0; i < m_EnemyCardListIds.Count; i++)
        {
            _UpdateEnemyIcon(m_EnemyCardList[i], m_EnemyCardListIds[i], m_EnemyCardListHps[i]);
            CountX = i % m_ColumnLimit;
            CountY = i / m_ColumnLimit;
            m_EnemyCardList[i].transform.localPosition = new Vector3(m_CellWidth * CountX, m_CellHeight * CountY, 0);
        }

        //我方卡牌
        m_MyCardListIds = ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.BattleXiake;
        // Own slots: an index below GoBattleCardNum with a chosen hero gets a real card, one
        // without a hero gets an open clickable slot, and the rest are locked. For example,
        // GoBattleCardNum 2 with one hero gives [card, open, locked].
        for (int i = 0; i < 3; i++)
        {
            Card tmpCard = null;
            if (i < _groupInfo.GoBattleCardNum)
            {             
                if (i < m_MyCardListIds.Count)
                {
                    GameObject _GameObjectEnemyCard = GameObject.Instantiate(m_IconPrefObj);
                    _GameObjectEnemyCard.transform.parent = MyRoot;
                    _GameObjectEnemyCard.transform.localScale = m_IconScale;
                    _GameObjectEnemyCard.SetActive(true);
                    tmpCard = _GameObjectEnemyCard.GetComponent<Card>();
                    if (tmpCard.BoxCollider2d.GetComponent<UIDragScrollView>() == null)
                    {
                        tmpCard.BoxCollider2d.gameObject.AddComponent<UIDragScrollView>();
                    }
                    m_MyCardList.Add(tmpCard);
                }
                else
                {                   
                    tmpCard = InitEmptyXiakeCard(tmpCard, MyRoot,true);
                }
            }
            else
            {
                tmpCard = InitEmptyXiakeCard(tmpCard, MyRoot);
            }
        }

        // The smaller of the allowed count and the chosen count, so only real own cards are filled
        // in.
        int minCount = _groupInfo.GoBattleCardNum < m_MyCardListIds.Count ? _groupInfo.GoBattleCardNum : m_MyCardListIds.Count;
        for (int i = 0; i < minCount; i++)
        {
            _UpdateMyIcon(m_MyCardList[i], m_MyCardListIds[i]);
        }


        //刷新排序
		EnemyRoot.GetComponent<UIGrid>().repositionNow = true;
        MyRoot.GetComponent<UIGrid>().repositionNow = true;

		// Only Easy and Normal have their own text; every other value shows the hard text.
		if(_groupInfo.Diffcilty == RoyalDuelStageDiffculty.Easy)
		{
			ZDL.text = "简单";
		}
		else if(_groupInfo.Diffcilty == RoyalDuelStageDiffculty.Normal)
		{
			ZDL.text = "中等";
        }
        else
        {
			ZDL.text = "困难";
        }

        // For example, GoBattleCardNum 3 against 5 enemies shows "3V5".
        VsLabel.text = _groupInfo.GoBattleCardNum.ToString() + "V" + _groupInfo.EnemysInfo.Count.ToString();
    }

    private void ClearAllRaminItems()
    {
        TransformExtension.DestroyAllChild(EnemyRoot);
        TransformExtension.DestroyAllChild(MyRoot);
        // m_MyCardListIds is not cleared here because UpdateUI reassigns it from BattleXiake.
        m_EnemyCardListIds.Clear();
        m_EnemyCardListHps.Clear();
        m_EnemyCardList.Clear();
        m_MyCardList.Clear();
        m_AliveEnemyBattleIds.Clear();
    }

    /// <summary>
    /// The incoming tmpCard is replaced by the new copy. Without _isEmpty the slot is locked,
    /// showing JinIcon with its collider off; with _isEmpty it opens hero selection on click. Both
    /// hide the HP, level, step, stars and head icon.
    /// </summary>
    Card InitEmptyXiakeCard(Card tmpCard,Transform _root,bool _isEmpty = false)
    {
        GameObject _GameObjectEnemyCard = GameObject.Instantiate(m_IconPrefObj);
        _GameObjectEnemyCard.transform.parent = _root;
        _GameObjectEnemyCard.transform.localScale = m_IconScale;
        tmpCard = _GameObjectEnemyCard.GetComponent<Card>();
        _GameObjectEnemyCard.SetActive(true);
        if (!_isEmpty)
        {
            tmpCard.JinIcon.SetActive(true);
            tmpCard.BoxCollider2d.enabled = false;
        }
        else
        {
            UIEventTrigger _UIEventTrigger = tmpCard.transform.GetChild(0).GetComponent<UIEventTrigger>();
            _UIEventTrigger.onClick.Clear();
            _UIEventTrigger.onClick.Add(new EventDelegate(Invoke_SelectXiaKe));
        }
        tmpCard.HpSlider.SetActive(false);
        tmpCard.CardLevelSprite.gameObject.SetActive(false);
        tmpCard.CardStepLvLbl.gameObject.SetActive(false);
        for (int i = 0; i < tmpCard.m_stars.Length; i++)
        {
            tmpCard.m_stars[i].SetActive(false);
        }
        tmpCard.m_headicon.gameObject.SetActive(false);

        return tmpCard;
    }

    /// <summary>
    /// The HP percent is scaled to the slider's 0–1 range, so 45 becomes 0.45. The collider is
    /// disabled, so enemy cards don't respond to clicks.
    /// </summary>
    void _UpdateEnemyIcon(Card card, int cardId, int _hpPec)
    {
        card.gameObject.SetActive(true);
        CardInfo _info = new CardInfo();
        _info.CardId = cardId;
        _info.WeaponId = ProxyUser.Instance.GetCurrectFashionId(cardId, ItemType.Weapon);
        _info.SkinId = ProxyUser.Instance.GetCurrectFashionId(cardId, ItemType.Skin);
        card.Init(Ex.GetObject(DataManager.CharacterData, cardId), _info.CardStar, _info.WeaponId, _info.SkinId,0);

        bool isDie = !m_AliveEnemyBattleIds.Contains(cardId);
        Color color = isDie ? Color.black : Color.white; 
        card.SetIconColor(color);

        card.HpSlider.SetActive(true);
        card.HpSlider.GetComponent<UISlider>().value = _hpPec * 1.0f / 100;
        card.BoxCollider2d.enabled = false;
    }


    void _UpdateMyIcon(Card card, int cardId)
    {
        card.gameObject.SetActive(true);
        CardInfo _info = new CardInfo();
        _info.CardId = cardId;
        // Star and step values are looked up from the user's card tables by character id.
        _info.CardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[cardId];
        _info.WeaponId = ProxyUser.Instance.GetCurrectFashionId(cardId, ItemType.Weapon);
        _info.SkinId = ProxyUser.Instance.GetCurrectFashionId(cardId, ItemType.Skin);
        _info.StepLv = (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[cardId];
        card.Init(Ex.GetObject(DataManager.CharacterData, cardId), _info.CardStar, _info.WeaponId, _info.SkinId,0);

        // The onClick list is cleared before adding, so a rebuilt card has only the selection
        // handler.
        UIEventTrigger _UIEventTrigger =card.transform.GetChild(0).GetComponent<UIEventTrigger>();
        _UIEventTrigger.onClick.Clear();
        _UIEventTrigger.onClick.Add(new EventDelegate(Invoke_SelectXiaKe));
    }

	public void InitCurrentXiakePanel(Action confirmCallback, Action cancelCallback)
	{
		// Passes the current group info so the change panel works on this stage.
		RoyalDuelChangeCurrentXiaKePanelPanel.Init (confirmCallback,cancelCallback,_groupInfo);
	}

	public void InitXiakePanel(Action confirmCallback, Action cancelCallback)
	{


		// Stored for Invoke_GoBattle and the close methods; both can be null.
		m_ConfirmCallback = confirmCallback;
		m_CancelCallback = cancelCallback;
	}




    public void Invoke_SelectXiaKe()
    {
        // UpdateUI is given as the confirm callback so the lineup redraws after a change.
        InitCurrentXiakePanel(UpdateUI,null);
        RoyalDuelChangeCurrentXiaKePanelPanel.OpenPanel();
    }


	/// <summary>
	/// Hides the screen and then runs the cancel callback, if one was set.
	/// </summary>
	public void ClosePanel()
	{
		this.gameObject.SetActive(false);
		if (m_CancelCallback != null)
		{
			m_CancelCallback();
		}
	}



    public void Invoke_Close()
    {
		this.gameObject.SetActive(false);
		if (m_CancelCallback != null)
		{
			m_CancelCallback();
		}
    }


    public void Invoke_GoBattle()
    {
        // Stops with a tip when no battles are left or no hero is chosen.
        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.LeftBattleCount <= 0)
        {
            HudTips.Instance.PlayTip("大侠今天的决战皇宫结束啦！");
            return;
        }
        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.BattleXiake.Count <= 0)
        {
            HudTips.Instance.PlayTip("请至少选择一名侠客");
            return;
        }

        // Reloads the group info for the same difficulty before launching.
        _groupInfo = ProxyRoyalDuel.Instance.GetGroupInfoByDiff(_groupInfo.Diffcilty);
        if (m_ConfirmCallback != null)
        {
            // A caller-supplied confirm replaces both launch paths, and the screen is hidden only
            // in this branch.
            m_ConfirmCallback();
            this.gameObject.SetActive(false);
        }
        else
        {
            if (_isFast)
            {
                // Fast path: records the group, closes this HUD, runs CheckRemoveXiake and asks
                // for a fast mop battle.
                ProxyRoyalDuel.Instance.CurFightGroupInfo = _groupInfo;
                HudManager.Instance.CloseHud(HudType,false);
                ProxyRoyalDuel.Instance.CheckRemoveXiake(_groupInfo);
                ProxyRoyalDuel.Instance.ReqFastMopBattle();
            }
            else
            {
                _groupInfo.LevelData();
                // Makes the battle return to HudRoyalDuel when it ends.
                GameRunningData.Instance.BattleToMainHud = HudType.HudRoyalDuel;
                Singleton<ProxyRoyalDuel>.Instance.GoBattle(_groupInfo);
            }
         
        }
     
    }
}
