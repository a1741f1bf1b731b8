/*
 * Builds the hero card grid over two pages, keeps it in the manager's sort order, and plays the
 * selected hero's voice lines. Init needs the manager's AllCardInfoLst ready. UpdateUI creates one
 * Card per entry on the first call and later only re-parents, repositions and refreshes those same
 * cards. AddGuideBtn and the page callback both read AllHeroCards, so UpdateUI runs before them.
 * Voice state in _playIndex, _length and _timming is shared between PlayCardSpeeking and Update.
 */
using System.Collections.Generic;
using PG;
using UnityEngine;

public class XiaKeLeftPanel : MonoBehaviour
{
    private HudXiaKe _manager;
    public GameObject Root1;
    public GameObject Root2;
    /// <summary>
    /// Keyed by CardId and filled in AllCardInfoLst order; NextCard walks it in that enumeration
    /// order.
    /// </summary>
    public Dictionary<int, Card> AllHeroCards;
    private List<CardInfo> _levelS;
    private List<CardInfo> _levelA;
    private List<CardInfo> _levelB;
    private List<CardInfo> _levelC;
    private CardInfo _selectCardInfo; //选中的卡牌信息
    
    private int _playIndex = 1;
    private int _maxclipIndex;
    private string _path;
    private float _length;
    private float _timming;
    private bool _isPlaying;
    
    public Transform PanelRoot;
    public GameObject RightArrow;
    public GameObject LeftArrow;
    public UICenterOnChild m_UICenterOnChild;
    
    public CardInfo SelectCardInfo
    {
        get
        {
            return _selectCardInfo;
        }
        set
        {
            _selectCardInfo = value;
        }
    }

    public void Init(HudXiaKe manager)
    {
        _manager = manager;
        UpdateUI(false);
        _InitUICenter();
        AddGuideBtn(123, 101);
        AddGuideBtn(134, 102);
    }

    public void UpdateUI(bool sort = false)
    {
        // An empty dictionary also counts as a first build, so this branch runs again while
        // AllCardInfoLst is empty; a duplicate CardId in the list makes Add throw.
        if (AllHeroCards == null || AllHeroCards.Count == 0) //第一次初始化卡牌
        {
            AllHeroCards = new Dictionary<int, Card>();
            int index = 0;
            for (int i = 0; i < _manager.AllCardInfoLst.Count; i++)
            {
                GameObject mCutCardObj2 = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/Card",
                                                          CacheResType.None) as GameObject);
                Card heroCard = mCutCardObj2.GetComponent<Card>();
                Transform child = heroCard.transform.GetChild(0);
                if (child != null)
                    child.gameObject.AddComponent<UIDragScrollView>();
                // Cards 0 to 15 go on Root1 and the rest on Root2, four per row: x =
                // column*73-131, y = row*-72+110. Index 5 is column 1, row 1, giving (-58, 38);
                // index 17 lands at (-58, 110) on Root2. Entries past 31 keep extending Root2
                // downward.
                if (index < 16)
                {
                    heroCard.transform.parent = Root1.transform;
                	heroCard.transform.localPosition = new Vector3(index % 4 * 73 - 131, index / 4 * -72 + 110, 0);
                }
                else
                {
                    heroCard.transform.parent = Root2.transform;
                    heroCard.transform.localPosition = new Vector3((index -16) % 4 * 73 - 131, (index - 16) / 4 * -72 + 110, 0);
                }
                CardInfo cardInfo = _manager.AllCardInfoLst[i];
                heroCard.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                heroCard.Init(Ex.GetObject(DataManager.CharacterData, cardInfo.CardId), cardInfo.CardStar, cardInfo.WeaponId, cardInfo.SkinId, cardInfo.StepLv);

                RedPointManager.Instance.SetRedPoint(heroCard.RedPoint, RedPointType.侠客_升星器魂, cardInfo.CardId);
                AllHeroCards.Add(cardInfo.CardId, heroCard);
                index++;
            }
        }
        else //已经实例化过了，只需要根据排序排序职业即可
        {
            // Every CardId in the list needs a card from the first build, or the indexer throws;
            // inserting in the list's current order makes the dictionary follow the new sort.
            Dictionary<int, Card> dictionary = new Dictionary<int, Card>();
            for (int i = 0; i < _manager.AllCardInfoLst.Count; i++)
            {
                CardInfo cardInfo = _manager.AllCardInfoLst[i];
                dictionary.Add(cardInfo.CardId, AllHeroCards[cardInfo.CardId]);
            }
            AllHeroCards = dictionary;
            int index = 0;
            
            for (int i = 0; i < _manager.AllCardInfoLst.Count; i++)
            {
                // Syncs the step level from login user data before the card refreshes; each CardId
                // must also exist in CardsStepInfo.
                if (_manager.AllCardInfoLst[i].StepLv != (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[_manager.AllCardInfoLst[i].CardId] )
                {
                    _manager.AllCardInfoLst[i].StepLv = (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[_manager.AllCardInfoLst[i].CardId];
                }
                
                CardInfo cardInfo = _manager.AllCardInfoLst[i];
                if (index < 16)
                {
                    AllHeroCards[cardInfo.CardId].transform.parent = Root1.transform;
                    AllHeroCards[cardInfo.CardId].transform.localPosition = new Vector3(index % 4 * 73 - 131, index / 4 * -72 + 110, 0);
                }
                else
                {
                    AllHeroCards[cardInfo.CardId].transform.parent = Root2.transform;
                    AllHeroCards[cardInfo.CardId].transform.localPosition = new Vector3((index - 16) % 4 * 73 - 131, (index - 16) / 4 * -72 + 110, 0);
                }
                AllHeroCards[cardInfo.CardId].UpdateUI(cardInfo);
                index++;
            }
        }
        // With no selection, highlights from earlier calls are left as they were.
        if(SelectCardInfo != null)
        {
            foreach(var card in AllHeroCards)
            {
                card.Value.SelectFx.SetActive(SelectCardInfo.CardId == card.Key);
            }
        }
            
    }

    /// <summary>
    /// An existing GuideBtn is reused, so a second call for one card only overwrites its id; an
    /// unknown cardId is logged and ignored.
    /// </summary>
    public void AddGuideBtn(int cardId,  int guideBtnId)
    {
        if (!AllHeroCards.ContainsKey(cardId))
        {
            PGDebug.LogError("AddGuideBtn : 没有找到CardId");
            return;
        }
        var guideComponent = AllHeroCards[cardId].GetComponent<GuideBtn>();
        if (guideComponent == null)
            guideComponent = AllHeroCards[cardId].gameObject.AddComponent<GuideBtn>();
        guideComponent.GuideBtnId = guideBtnId;
    }

    public void OnSelectCardItem(CardInfo cardInfo)
    {
        this.SelectCardInfo = cardInfo;
        this.UpdateUI();
    }

    /// <summary>
    /// Matches the selection by comparing each Card's CardInfo with ==, then steps forward, or back
    /// when fan is true, wrapping at both ends. With no match index stays -1: forward gives the
    /// first card, backward gives -2, which wraps to the last. An empty AllHeroCards makes
    /// cardList[index] throw.
    /// </summary>
    public Card NextCard(bool fan=false)
    {
        int index = -1;
        int sequence = 0;
        List<Card> cardList = new List<Card>();
        foreach (KeyValuePair<int, Card> keyValuePair in this.AllHeroCards)
        {
            cardList.Add(keyValuePair.Value);
            if (index < 0 && keyValuePair.Value.CardInfo == this.SelectCardInfo)
            {
                index = sequence;
            }
            ++sequence;
        }
        if (!fan)
        {
            ++index;
            if (index >= cardList.Count)
            {
                index = 0;
            }
        } else
        {
            --index;
            if (index < 0)
            {
                index = cardList.Count - 1;
            }
        }
        return cardList[index];
    }
    
    public void PlayCardSpeeking(int cardId)
    {
        // A new request stops the clip still playing, as tracked by Update.
        if (_isPlaying&&AudioManager.SoundAudioSource != null)
        {
            AudioManager.SoundAudioSource.Stop();
        }
        var skin = DataManager.GetDefaultSkinData(cardId);
        _maxclipIndex = skin.AudioClipNum;
        // Cycles clip numbers within 1..AudioClipNum, shared across heroes: with AudioClipNum 3,
        // calls play 2, 3, 1, 2; a count below 1 always gives clip 1.
        _playIndex++;
        if (_playIndex > _maxclipIndex || _playIndex < 1)
            _playIndex = 1;

        _path = ResourceType.Sounds + "/Heros/Dialogue/" + skin.ShortModelName + "_Talk_0" + _playIndex;
        AudioClip audioClipObject = GameRunningData.Instance.Load(_path, CacheResType.None) as AudioClip;
        if (audioClipObject != null)
        {
            // A missing clip leaves _length at 0, so Update clears _isPlaying on the next frame.
            _length = audioClipObject.length;
        }
        else
        {
            _length = 0;
        }
        AudioManager.PlaySoundOnlyOne(_path, _length);
        _isPlaying = true;
        _timming = 0;
    }

    /// <summary>
    /// Accumulates time since the last clip started and clears _isPlaying once it reaches the clip
    /// length.
    /// </summary>
    private void Update()
    {
        if (_isPlaying && _timming < _length)
        {
            _timming += Time.deltaTime;
        }
        else
        {
            _isPlaying = false;
        }
    }

    private void _InitUICenter()
    {
        m_UICenterOnChild.onCenter = _OnCenterCallback;
        m_UICenterOnChild.CenterOn(Root1.transform);
    }

    /// <summary>
    /// With 16 or fewer cards everything fits on Root1 and both arrows hide; otherwise only the
    /// arrow toward the other page shows. A centred object that is neither root leaves the arrows
    /// unchanged.
    /// </summary>
    private void _OnCenterCallback(GameObject centerObj)
    {
        if (AllHeroCards.Count <=16)
        {
            _ShowPageBtnState(false, false);
        }
        else
        {
            if (centerObj == Root1)
            {
                _ShowPageBtnState(false, true);
            }
            else if (centerObj == Root2)
            {
                _ShowPageBtnState(true, false);
            }
        }
    }

    private void _ShowPageBtnState(bool leftState, bool rightState)
    {
        LeftArrow.SetActive(leftState);
        RightArrow.SetActive(rightState);
    }
    /// <summary>
    /// Only moves the view; the arrows follow through the onCenter callback registered in
    /// _InitUICenter.
    /// </summary>
    public void Invoke_RightBtn()
    {
        m_UICenterOnChild.CenterOn(Root2.transform);
    }

    public void Invoke_LeftBtn()
    {
        m_UICenterOnChild.CenterOn(Root1.transform);
    }
}
