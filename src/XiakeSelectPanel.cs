/*
 * Builds the hero card grid from the manager's _cardLst and keeps it in step with the player's
 * current star, weapon, skin and step data. On the first build each card is instantiated and laid
 * out in pages of sixteen under Root1 and Root2; later calls only re-initialise the existing
 * cards. The selected id drives which card shows SelectFx, and NextCard cycles through it. A
 * UICenterOnChild callback shows or hides the page arrows depending on which root is centred.
 */
using UnityEngine;
using System.Collections.Generic;


public class XiakeSelectPanel : MonoBehaviour
{
    /// <summary>
    /// Must be set before UpdateUI, which reads its _cardLst.
    /// </summary>
    private HudWeaponForg _manager;

    public GameObject Root1;
    public GameObject Root2;
    /// <summary>
    /// Keyed by card id, so ids in _cardLst must be unique or Add throws on the first build.
    /// </summary>
    public Dictionary<int, Card> AllHeroCards;
    /// <summary>
    /// Zero means nothing is selected, and the highlight pass is skipped.
    /// </summary>
    private int _curSelectId;
    public Transform PanelRoot;
    public GameObject RightArrow;
    public GameObject LeftArrow;
    public UICenterOnChild m_UICenterOnChild;

    public void Init(HudWeaponForg manager)
    {
        // UpdateUI runs before _curSelectId takes manager.CardId, so this first build highlights
        // only an id selected earlier.
        _manager = manager;
        UpdateUI();
        _InitUICenter();
        _curSelectId = manager.CardId;
    }

    /// <summary>
    /// The refresh branch looks up AllHeroCards[id] for each id in _cardLst, so it expects the same
    /// ids as the first build.
    /// </summary>
    public void UpdateUI(bool sort = false)
    {
        if (AllHeroCards == null || AllHeroCards.Count == 0)
        {
            AllHeroCards = new Dictionary<int, Card>();
            int cardNum = 0;
            // Placed cards are counted in cardNum; the first sixteen fill Root1 and the rest go to
            // Root2.
            for (int i = 0; i < _manager._cardLst.Count; i++)
            {
                Card tempCard = Instantiate<GameObject>(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/Card", CacheResType.None) as GameObject).GetComponent<Card>();
                Transform dragChild = tempCard.transform.GetChild(0);
                if (dragChild != null)
                {
                    dragChild.gameObject.AddComponent<UIDragScrollView>();
                }
                if (cardNum < 16)
                {
                    tempCard.transform.parent = Root1.transform;
                    // Four columns 73 apart and rows 72 apart; for example, card 5 is column 1,
                    // row 1, giving (-58, 38).
                    tempCard.transform.localPosition = new Vector3(cardNum % 4 * 73 - 131, cardNum / 4 * -72 + 110);
                }
                else
                {
                    tempCard.transform.parent = Root2.transform;
                    // Subtracting 16 restarts the grid, so card 16 sits at Root2's top-left,
                    // (-131, 110).
                    tempCard.transform.localPosition = new Vector3((cardNum - 16) % 4 * 73 - 131, (cardNum - 16) / 4 * -72 + 110);
                }
                int CharacterTid = _manager._cardLst[i];
                CardInfo tCard = null;
                tCard = new CardInfo();
                tCard.CardId = CharacterTid;
                // Cards the user does not own get star 0.
                if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(tCard.CardId))
                    tCard.CardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[tCard.CardId];
                else
                    tCard.CardStar = 0;
                tCard.WeaponId = ProxyUser.Instance.GetCurrectFashionId(tCard.CardId, ItemType.Weapon);
                tCard.SkinId = ProxyUser.Instance.GetCurrectFashionId(tCard.CardId, ItemType.Skin);
                // Expects a step entry for every listed card id.
                tCard.StepLv = (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[tCard.CardId];
                tempCard.transform.localScale = new Vector3(1.3f,1.3f,1.3f);
                tempCard.Init(Ex.GetObject(DataManager.CharacterData, tCard.CardId), tCard.CardStar, tCard.WeaponId, tCard.SkinId, tCard.StepLv);
                RedPointManager.Instance.SetRedPoint(tempCard.RedPoint, RedPointType.侠客_升星器魂, tCard.CardId);
                AllHeroCards.Add(tCard.CardId, tempCard);
                cardNum++;
            }
        }
        else
        {
            int cardNum = 0;
            for (int i = 0; i < _manager._cardLst.Count; i++)
            {
                int CharacterTid = _manager._cardLst[i];
                CardInfo tCard = null;
                tCard = new CardInfo();
                tCard.CardId = CharacterTid;
                if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(tCard.CardId))
                    tCard.CardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[tCard.CardId];
                else
                    tCard.CardStar = 0;
                tCard.WeaponId = ProxyUser.Instance.GetCurrectFashionId(tCard.CardId, ItemType.Weapon);
                tCard.SkinId = ProxyUser.Instance.GetCurrectFashionId(tCard.CardId, ItemType.Skin);
                tCard.StepLv = (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[tCard.CardId];
                AllHeroCards[tCard.CardId].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                AllHeroCards[tCard.CardId].Init(Ex.GetObject(DataManager.CharacterData, tCard.CardId), tCard.CardStar, tCard.WeaponId, tCard.SkinId, tCard.StepLv);
                RedPointManager.Instance.SetRedPoint(AllHeroCards[tCard.CardId].RedPoint, RedPointType.侠客_升星器魂, tCard.CardId);
                cardNum++;
            }
        }
        if (_curSelectId != 0)
        {
            // Only the card whose key equals _curSelectId keeps its SelectFx active.
            foreach (var item in AllHeroCards)
            {
                item.Value.SelectFx.SetActive(_curSelectId == item.Key);
            }
        }

    }


    public void OpenPanel(int _id)
    {
        gameObject.SetActive(true);
        OnSelectCardItem(_id);
    }

    /// <summary>
    /// 选中某张侠客卡
    /// </summary>
    /// <param name="_id"></param>
    public void OnSelectCardItem(int _id)
    {
        // Refreshes so the highlight moves to the new id, then hides the panel.
        _curSelectId = _id;
        UpdateUI();


        ClosePanel();
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the card after the selected one, or the one before when fan is true, wrapping at
    /// either end in dictionary enumeration order. If the selected id is not found, curIndex stays
    /// -1, so forward gives the first card and backward the last.
    /// </summary>
    public Card NextCard(bool fan = false)
    {
        int curIndex = -1;
        int step = 0;
        List<Card> lstID = new List<Card>();
        foreach (var item in AllHeroCards)
        {
            
            lstID.Add(item.Value);
            if (curIndex < 0 && item.Value.CardInfo.CardId == _curSelectId)
            {
                curIndex = step;
            }
            step++;
        }
        if (!fan)
        {
            curIndex++;
            if (curIndex >= lstID.Count)
            {
                curIndex = 0;
            }
        }
        else
        {
            curIndex--;
            if (curIndex < 0)
            {
                curIndex = lstID.Count - 1;
            }
        }

        return lstID[curIndex];
    }

    private void _InitUICenter()
    {
        
        // Registered before CenterOn so the arrow state follows the first centring.
        m_UICenterOnChild.onCenter = _OnCenterCallback;
        m_UICenterOnChild.CenterOn(Root1.transform);
    }

    private void _OnCenterCallback(GameObject centerObj)
    {
        // Sixteen or fewer cards all fit on Root1, so neither arrow is needed.
        if (AllHeroCards.Count <= 16)
        {
            _ShowPageBtnState(false, false);
            return;
        }
        // Root1 can only page right and Root2 only left; any other centred object leaves the
        // arrows unchanged.
        if (centerObj == Root1)
        {
            _ShowPageBtnState(false, true);
        }
        else if (centerObj == Root2)
        {
            _ShowPageBtnState(true, false);
        }

    }

    private void _ShowPageBtnState(bool leftState, bool rightState)
    {
        LeftArrow.SetActive(leftState);
        RightArrow.SetActive(rightState);
    }

    public void Invoke_RightBtn()
    {
        m_UICenterOnChild.CenterOn(Root2.transform);
    }

    public void Invoke_LeftBtn()
    {
        m_UICenterOnChild.CenterOn(Root1.transform);
    }
}
