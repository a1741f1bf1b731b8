/*
 * Shows the details of one selected card: a display card, a row of skill items, a description text
 * and four talent items. Init must run first, because it creates the skill-id list and the four
 * talent items that SetData and UpdateTianFuItemDisplay then use. Each SetData call rebuilds the
 * skill row, refreshes the description and ends with UpdateUI, which lays out and fills the talent
 * items. Clicking a talent item hands the selected card and that item's data to the manager's tips
 * panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class XiaKeRoleDetailPanel : MonoBehaviour
{
    public UILabel RoleText;
    /// <summary>
    /// Set by SetData and later passed to the tips panel by ClickItem.
    /// </summary>
    CardInfo _selectCard;
    public Card DisplayCard;
    /// <summary>
    /// Stays null until the first SetData; while null, UpdateTianFuItemDisplay does nothing.
    /// </summary>
    CardData _cardData;
    public GameObject Grid;
    /// <summary>
    /// Owned by this panel: every SetData destroys the previous items and creates one item per
    /// skill id.
    /// </summary>
    public List<SkillItem> SkillItems;
    public GameObject CardPos;
    public UIScrollView ScrollView;

    /// <summary>
    /// Ordered skill ids; entry i is shown by SkillItems[i].
    /// </summary>
    private List<int> _curSkillIds;

    HudXiaKe _manager;

    /// <summary>
    /// Must be called before SetData, otherwise the Clear on _curSkillIds throws.
    /// </summary>
    public void Init(HudXiaKe manager)
    {
        _manager = manager;
        _curSkillIds = new List<int>();
        InitTianFuItems();
    }

    public void SetData(CardInfo selectCard)
    {
        _selectCard = selectCard;

        // The display card is created only once and reused by later SetData calls.
        if (DisplayCard == null)
        {
            DisplayCard = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/Card", CacheResType.None) as GameObject).GetComponent<Card>();
            DisplayCard.transform.parent = CardPos.transform;
            DisplayCard.transform.localPosition = Vector3.zero;
            DisplayCard.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        }


        _cardData = DataManager.CardData.GetObject(_selectCard.CardId);

        DisplayCard.Init(DataManager.CharacterData.GetObject(_selectCard.CardId), _selectCard.CardStar, 0, 0, 0);

        // The collider is disabled so the shown card takes no taps.
        DisplayCard.BoxCollider2d.enabled = false;

        foreach (var star in DisplayCard.m_stars)
        {
            star.SetActive(false);
        }

        // Cleared first so ids from the previous card do not carry over.
        _curSkillIds.Clear();

        var skinData = DataManager.GetDefaultSkinData(_selectCard.CardId);

        // Skill1sLst is always added; Skill2sLst is added only when its source string Skill2s is
        // non-empty.
        _curSkillIds.AddRange(skinData.Skill1sLst);

        if (!string.IsNullOrEmpty(skinData.Skill2s))
            _curSkillIds.AddRange(skinData.Skill2sLst);

        if (SkillItems == null)
            SkillItems = new List<SkillItem>();

        // The old items' game objects are destroyed before the list is cleared, so they do not
        // stay in the grid.
        if (SkillItems.Count != 0)
        {
            for (int i = 0; i < SkillItems.Count; i++)
            {
                if (SkillItems[i].gameObject != null)
                    Destroy(SkillItems[i].gameObject);
            }
        }

        SkillItems.Clear();

        if (_curSkillIds != null)
        {
            // With up to three skills the row is centred and the scroll view is reset and
            // disabled. Example: two items sit at -60 and 60, three at -90, 0 and 90; with no ids
            // no items are made.
            if (_curSkillIds.Count <= 3)//放在中间
            {
                ScrollView.ResetPosition();
                ScrollView.transform.localPosition = Vector3.zero;
                ScrollView.enabled = false;

                for (int i = 0; i < _curSkillIds.Count; i++)
                {
                    SkillItem skillItem = Instantiate(PrefabLoader.Instance.SkillItemPrefab);
                    skillItem.transform.parent = Grid.transform;
                    skillItem.transform.localScale = new Vector3(0.82f, 0.82f, 0.82f);
                    SkillItems.Add(skillItem);
                }

                if (SkillItems.Count == 1)
                {
                    SkillItems[0].transform.localPosition = new Vector3(0f, 0f, 0f);
                }
                if (SkillItems.Count == 2)
                {
                    SkillItems[0].transform.localPosition = new Vector3(-60f, 0f, 0f);
                    SkillItems[1].transform.localPosition = new Vector3(60f, 0f, 0f);
                }
                if (SkillItems.Count == 3)
                {
                    SkillItems[0].transform.localPosition = new Vector3(-90f, 0f, 0f);
                    SkillItems[1].transform.localPosition = new Vector3(0f, 0f, 0f);
                    SkillItems[2].transform.localPosition = new Vector3(90f, 0f, 0f);
                }
            }
            else//放在居左
            {
                for (int i = 0; i < _curSkillIds.Count; i++)
                {
                    SkillItem skillItem = Instantiate(PrefabLoader.Instance.SkillItemPrefab);
                    skillItem.transform.parent = Grid.transform;
                    skillItem.transform.localScale = new Vector3(0.82f, 0.82f, 0.82f);
                    SkillItems.Add(skillItem);
                }

                for (int i = 0; i < SkillItems.Count; i++)
                {
                    // Items step by 90 from -90, so four items sit at -90, 0, 90 and 180; the
                    // scroll view is enabled so the ones to the right can be reached.
                    SkillItems[i].transform.localPosition = new Vector3((i - 1) * 90f, 0f, 0f);
                }

                ScrollView.transform.localScale = transform.localScale;
                ScrollView.enabled = true;
            }
        }

        // Counts match because exactly one item was created per id above.
        for (int i = 0; i < SkillItems.Count; i++)
        {
            SkillItems[i].SetData(_curSkillIds[i]);
        }

        RefreshRoleDescribe(selectCard.CardId);

        UpdateUI();
    }

    public void UpdateUI()
    {
        UpdateTianFuItemDisplay();
    }

    /// <summary>
    /// Loads the card's data into _tempCard. When the CardName switch is not None, Comment is
    /// always shown; otherwise CommentNoIp is shown, falling back to Comment if it is null or
    /// empty.
    /// </summary>
    public void RefreshRoleDescribe(int id)
    {
        _tempCard = DataManager.CardData.GetObject(id);

        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
        {
            RoleText.text = _tempCard.Comment;
        }
        else
        {
            if (string.IsNullOrEmpty(_tempCard.CommentNoIp))
            {
                RoleText.text = _tempCard.Comment;
            }
            else
            {
                RoleText.text = _tempCard.CommentNoIp;
            }
        }
    }

    /// <summary>
    /// Only items whose SkillId equals the argument show their effect, so several items with the
    /// same id all light up, and an id that matches nothing hides every effect.
    /// </summary>
    public void ShowSelectEffect(int SkillId)
    {
        foreach (var skillItem in SkillItems)
        {
            if (skillItem.SkillId == SkillId)
            {
                skillItem.SelectEffect.SetActive(true);
            }
            else
            {
                skillItem.SelectEffect.SetActive(false);
            }
        }
    }

    /*
     * 天赋相关
     */
    public void InitTianFuItems()
    {
        // Each of the four items is created only while its field is null, so calling Init again
        // adds no copies. All use the same prefab and differ only in their parent root. They start
        // inactive until UpdateTianFuItemDisplay shows them. UIDragScrollView lets a drag that
        // starts on an item move its scroll view. Each click callback passes its own item to
        // ClickItem.
        if (_tianFuItem1 == null)
        {
            var tianFuItem1 = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/TianFuItem", CacheResType.None) as GameObject).GetComponent<XiaKeTianFuItem>();
            tianFuItem1.transform.parent = TianFuItemRoot;
            tianFuItem1.transform.localScale = _tianFuItemScale;
            tianFuItem1.transform.localPosition = Vector3.zero;
            NGUITools.AddMissingComponent<UIDragScrollView>(tianFuItem1.gameObject);
            tianFuItem1.gameObject.SetActive(false);
            tianFuItem1.Init(() =>
            {
                ClickItem(tianFuItem1);
            }, 1.08f);
            _tianFuItem1 = tianFuItem1;
        }

        // Same as above, parented under JueXingItemRoot.
        if (_jueXingItem1 == null)
        {
            var tianFuItem1 = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/TianFuItem", CacheResType.None) as GameObject).GetComponent<XiaKeTianFuItem>();
            tianFuItem1.transform.parent = JueXingItemRoot;
            tianFuItem1.transform.localScale = _tianFuItemScale;
            tianFuItem1.transform.localPosition = Vector3.zero;
            NGUITools.AddMissingComponent<UIDragScrollView>(tianFuItem1.gameObject);
            tianFuItem1.gameObject.SetActive(false);
            tianFuItem1.Init(() =>
            {
                ClickItem(tianFuItem1);
            }, 1.08f);
            _jueXingItem1 = tianFuItem1;
        }

        // Same as above, parented under BaoYiItemRoot.
        if (_baoYiItem1 == null)
        {
            var tianFuItem1 = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/TianFuItem", CacheResType.None) as GameObject).GetComponent<XiaKeTianFuItem>();
            tianFuItem1.transform.parent = BaoYiItemRoot;
            tianFuItem1.transform.localScale = _tianFuItemScale;
            tianFuItem1.transform.localPosition = Vector3.zero;
            NGUITools.AddMissingComponent<UIDragScrollView>(tianFuItem1.gameObject);
            tianFuItem1.gameObject.SetActive(false);
            tianFuItem1.Init(() =>
            {
                ClickItem(tianFuItem1);
            }, 1.08f);
            _baoYiItem1 = tianFuItem1;
        }

        // Same as above, parented under StepItemRoot.
        if (_stepItem1 == null)
        {
            var tianFuItem1 = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/TianFuItem", CacheResType.None) as GameObject).GetComponent<XiaKeTianFuItem>();
            tianFuItem1.transform.parent = StepItemRoot;
            tianFuItem1.transform.localScale = _tianFuItemScale;
            tianFuItem1.transform.localPosition = Vector3.zero;
            NGUITools.AddMissingComponent<UIDragScrollView>(tianFuItem1.gameObject);
            tianFuItem1.gameObject.SetActive(false);
            tianFuItem1.Init(() =>
            {
                ClickItem(tianFuItem1);
            }, 1.08f);
            _stepItem1 = tianFuItem1;
        }
    }

    /// <summary>
    /// Scale applied to all four talent items.
    /// </summary>
    private Vector3 _tianFuItemScale = new Vector3(0.8f, 0.8f, 0.8f);
    private XiaKeTianFuItem _tianFuItem1;
    public Transform TianFuItemRoot;
    private XiaKeTianFuItem _jueXingItem1;
    public Transform JueXingItemRoot;
    private XiaKeTianFuItem _baoYiItem1;
    public Transform BaoYiItemRoot;
    private XiaKeTianFuItem _stepItem1;
    public Transform StepItemRoot;
    public UIScrollView PassiveScrollView;

    private CardData _tempCard;

    /// <summary>
    /// Lays out the four roots and fills each item with the current card's data and a level or star
    /// value.
    /// </summary>
    public void UpdateTianFuItemDisplay()
    {
        if (_cardData == null)
            return;

        // When BaoYi is open (all systems open or the BaoYi switch above zero) and the right panel
        // asks for it, four slots sit 70 apart from -105 to 105 and the passive scroll view is
        // enabled. Otherwise three slots sit 80 apart from -80 to 80, the scroll view is reset and
        // disabled, and the BaoYi root is moved to -10000, out of view.
        if ((ConfigManager.Instance.SystemAllOpen || ProxyUser.Instance.RecServerControl.SwitchControl.BaoYi > 0)
            && _manager.XiaKeRightPanel.NeedBaoYiBtn())
        {
            TianFuItemRoot.transform.localPosition = new Vector3(-105f, 0f, 0f);
            JueXingItemRoot.transform.localPosition = new Vector3(-35f, 0f, 0f);
            StepItemRoot.transform.localPosition = new Vector3(35f, 0f, 0f);
            BaoYiItemRoot.transform.localPosition = new Vector3(105f, 0f, 0f);
            PassiveScrollView.enabled = true;
        }
        else
        {
            PassiveScrollView.ResetPosition();
            PassiveScrollView.transform.localPosition = Vector3.zero;
            PassiveScrollView.enabled = false;
            TianFuItemRoot.transform.localPosition = new Vector3(-80f, 0f, 0f);
            JueXingItemRoot.transform.localPosition = new Vector3(0f, 0f, 0f);
            StepItemRoot.transform.localPosition = new Vector3(80f, 0f, 0f);
            BaoYiItemRoot.transform.localPosition = new Vector3(-10000f, 0f, 0f);
        }

        // Defaults to 1 when the user does not own the card; otherwise it is the value stored for
        // the card in Cards plus CardStarShowAdd, e.g. 3 + 1 = 4.
        int astarId = 1;
        if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_cardData.Id))
        {
            astarId = ProxyUser.Instance.RecLogin.UserInfo.Cards[_cardData.Id] + _cardData.CardStarShowAdd;
        }

        _tianFuItem1.SetData(_cardData, astarId, TianFuType.TianFu);
        // The sub-objects are switched off after SetData, so they end hidden whatever SetData did
        // to them.
        _tianFuItem1.gameObject.SetActive(true);
        _tianFuItem1.StarRoot.SetActive(false);
        _tianFuItem1.JueXingRoot.SetActive(false);
        _tianFuItem1.LockObj.SetActive(false);
        _tianFuItem1.StepRoot.SetActive(false);

        // 觉星天赋开启
        astarId = _cardData.CardFragmentNumArr.Length + _cardData.CardStarShowAdd;
        // Uses the length of CardFragmentNumArr plus CardStarShowAdd, e.g. 5 entries and 0 added
        // give 5; the BaoYi item reuses this same value.
        _jueXingItem1.SetData(_cardData, astarId, TianFuType.JueXing);
        _jueXingItem1.gameObject.SetActive(true);
        _jueXingItem1.StarRoot.SetActive(false);
        _jueXingItem1.JueXingRoot.SetActive(false);
        _jueXingItem1.LockObj.SetActive(false);
        _jueXingItem1.StepRoot.SetActive(false);

        // 爆衣天赋开启
        _baoYiItem1.SetData(_cardData, astarId, TianFuType.BaoYi);
        _baoYiItem1.gameObject.SetActive(true);
        _baoYiItem1.StarRoot.SetActive(false);
        _baoYiItem1.JueXingRoot.SetActive(false);
        _baoYiItem1.LockObj.SetActive(false);
        _baoYiItem1.StepRoot.SetActive(false);

        // 进阶天赋解锁
        _stepItem1.SetData(_cardData, (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[_cardData.Id], TianFuType.Step);
        // The step item takes its value from CardsStepInfo for this card id and, like the others,
        // is shown with its sub-objects hidden.
        _stepItem1.gameObject.SetActive(true);
        _stepItem1.StarRoot.SetActive(false);
        _stepItem1.JueXingRoot.SetActive(false);
        _stepItem1.LockObj.SetActive(false);
        _stepItem1.StepRoot.SetActive(false);
    }

    /// <summary>
    /// 点击天赋图标
    /// </summary>
    /// <param name="item"></param>
    public void ClickItem(XiaKeTianFuItem item)
    {
        // Opens the tips panel with the card from the last SetData and the clicked item's passive
        // skill data, shown star and talent type.
        _manager.TianFuTipsPanel.OpenPanel(_selectCard, item.PassiveSkillData, item.ShowStar, item.TianFuType);
    }
}
