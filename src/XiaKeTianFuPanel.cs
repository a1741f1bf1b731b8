/*
 * Shows a card's passive skills, star progress and stat preview. Init creates six icon slots once,
 * each wired to OnSelect. Refresh rebuilds the slot list in SetData (per-star skills, then
 * awakening, then BaoYi), fills the slots and auto-selects the slot for the current star, which
 * fills the description. It then updates the title and stats and hands the manager's selected card
 * to ProgressPanel, so Init with a manager must run before Refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class XiaKeTianFuPanel : MonoBehaviour
{
    public Transform ItemsRoot;
    /// <summary>
    /// Pool of six slots, created once and reused for every card.
    /// </summary>
    List<XiaKeTianFuItem> _items;
    XiaKeTianFuItem _selectItem;
    /// <summary>
    /// Rebuilt on each SetData; its order is the slot order.
    /// </summary>
    List<TianFuItemInfo> _allPassiveSkills = new List<TianFuItemInfo>();
    CardData _cardData;
    public CardData CardData { get { return _cardData; } }
    bool _initOnce;
    bool _hasMax;
    int _maxStar = 5;
    /// <summary>
    /// 0 means the card is not owned; otherwise it is the stored star plus CardStarShowAdd.
    /// </summary>
    int _curStar;
    int _selectStar = 1;
    int _nextStar = 1;
    XiaKeRightPanel _manager;
    public XiaKeUpgradeProgressPanel ProgressPanel;

    public PanelEffect PanelEffect;

    public GameObject TitleCurStarRoot;
    public GameObject TitleNextStarRoot;
    public UILabel TitleCurStarLbl;
    public UILabel TitleNextStarLbl;

    public GameObject MaxBottomRoot;

    public UI2DSprite TianFuIcon;
    public UILabel TianFuName;
    public UILabel TianFuDescript;
    public UILabel AttackLbl;
    public UILabel DefenceLbl;
    public UILabel HealthLbl;
    public UILabel NextAttackLbl;
    public UILabel NextDefenceLbl;
    public UILabel NextHealthLbl;
    int _addAttack;
    int _addDefence;
    int _addHealth;
    /// <summary>
    /// x, y and z hold attack, defence and health; the current and next vectors hold base values,
    /// while the all vector holds computed totals.
    /// </summary>
    Vector3 _curLANSALIX;
    Vector3 _nextLANSALIX;
    Vector3 _allLANSALIX;

    public UILabel ZDL;
    public UILabel NextZDL;

    public void Init(XiaKeRightPanel manager)
    {
        _manager = manager;
        // The guard stops repeated Init calls from stacking extra slots. The manager is still
        // replaced on every call.
        if (_initOnce == false)
        {
            _items = new List<XiaKeTianFuItem>();
            for (int i = 0; i < 6; i++)
            {
                var item = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/TianFuItem", CacheResType.None) as GameObject).GetComponent<XiaKeTianFuItem>();
                item.transform.parent = ItemsRoot;
                item.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                // Slots are spaced 68 units apart along x.
                item.transform.localPosition = new Vector3(i * 68f, 0, -5f);
                item.gameObject.SetActive(false);
                // item is declared inside the loop body, so each lambda captures its own slot.
                item.Init(() => { OnSelect(item); }, 0.7f);
                _items.Add(item);
            }
            _initOnce = true;
        }
    }

    public void OpenPanel(CardData cardData)
    {
        gameObject.SetActive(true);
        Refresh(cardData);

        PanelEffect.Do(0, false, null, true);
    }

    public void Refresh(CardData cardData)
    {
        _cardData = cardData;

        // A null card leaves the previous display untouched.
        if (_cardData == null)
            return;

        SetData();
        UpdateItemDisplay();

        // Picks the current star, or star 1 for an unowned card, and selects the first slot with
        // that star; Select goes through the callback to OnSelect. For example, with curStar 3 the
        // third per-star slot is chosen when it exists. If no slot matches, nothing is selected
        // and the old description stays.
        if (_curStar != 0)
            _selectStar = _curStar;
        else
            _selectStar = 1;

        for (int i = 0; i < _items.Count; i++)
        {
            if (_items[i].ShowStar == _selectStar)
            {
                _items[i].Select();
                break;
            }
        }
        UpdateUI();
        
        ProgressPanel.SetData(_manager.SelectCardInfo, _manager.SelectCardData);
    }

    void SetData()
    {
        // For example, 4 fragment entries with CardStarShowAdd 1 give _maxStar 5.
        _maxStar = _cardData.CardFragmentNumArr.Length + _cardData.CardStarShowAdd;
        _allPassiveSkills.Clear();

        int[] tianfuArray = _cardData.PassiveSkillArr;

        for (int i = 0; i < tianfuArray.Length; i++)
        {
            var tianFuItemInfo = new TianFuItemInfo();
            tianFuItemInfo.CardData = _cardData;
            tianFuItemInfo.ShowStar = i + 1;
            tianFuItemInfo.TianFuType = TianFuType.TianFu;
            _allPassiveSkills.Add(tianFuItemInfo);
        }
        // The awakening slot is added only for a nonzero skill ID and is labelled with the max
        // star.
        if (_cardData.MaxStarPassiveSkill != 0)
        {
            var jueXingItemInfo = new TianFuItemInfo();
            jueXingItemInfo.CardData = _cardData;
            jueXingItemInfo.ShowStar = _maxStar;
            jueXingItemInfo.TianFuType = TianFuType.JueXing;
            _allPassiveSkills.Add(jueXingItemInfo);
        }
        // The BaoYi slot is labelled with the card's BaoYi unlock star.
        if (_cardData.BaoYiPassiveSkill != 0)
        {
            var jueXingItemInfo = new TianFuItemInfo();
            jueXingItemInfo.CardData = _cardData;
            jueXingItemInfo.ShowStar = _cardData.UnlockBaoYiStarLevel;
            jueXingItemInfo.TianFuType = TianFuType.BaoYi;
            _allPassiveSkills.Add(jueXingItemInfo);
        }

        // A missing entry or a stored value of 0 or less counts as unowned.
        if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_cardData.Id)
            || ProxyUser.Instance.RecLogin.UserInfo.Cards[_cardData.Id] <= 0)
        {
            _hasMax = false;
            _curStar = 0;
            _nextStar = 1;
        }
        else
        {
            // For example, a stored 2 with add 1 and max 5 gives cur 3 and next 4. A stored 4
            // gives cur 5, which is the max, so _hasMax is set and next stays 5.
            _curStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[_cardData.Id] + _cardData.CardStarShowAdd;
            if (_curStar < _maxStar)
            {
                _hasMax = false;
                _nextStar = _curStar + 1;
            }
            else
            {
                _hasMax = true;
                _nextStar = _curStar;
            }
        }
    }

    public void UpdateUI()
    {
        UpdateTitleDisplay();
        UpdateLANSALIXDisplay();
    }

    /// <summary>
    /// Slots beyond the info count are hidden, and infos beyond the sixth are not shown.
    /// </summary>
    public void UpdateItemDisplay()
    {
        for (int i = 0; i < _items.Count; i++)
        {
            if (_allPassiveSkills.Count > i)
            {
                _items[i].SetData(_allPassiveSkills[i].CardData, _allPassiveSkills[i].ShowStar, _allPassiveSkills[i].TianFuType);
                _items[i].gameObject.SetActive(true);
            }
            else
            {
                _items[i].gameObject.SetActive(false);
            }
        }
    }

    public void OnSelect(XiaKeTianFuItem item)
    {
        // Compares by reference, so exactly one slot is highlighted and remembered.
        for (int i = 0; i < _items.Count; i++)
        {
            if (item == _items[i])
            {
                _items[i].SetSelectDisplay(true);
                _selectItem = _items[i];
            }
            else
            {
                _items[i].SetSelectDisplay(false);
            }
        }
        UpdateTianFuDescriptDisplay(item.TianFuType);
    }

    public void Invoke_Close()
    {
        gameObject.SetActive(false);
    }

    public void UpdateTitleDisplay()
    {
        TitleCurStarLbl.text = _curStar.ToString();
        // When maxed, the label set above is overwritten with a "(Max)" suffix and the next-star
        // parts are hidden.
        if (_hasMax)
        {
            TitleCurStarRoot.transform.localPosition = new Vector3(-13, 0, 0);
            TitleNextStarRoot.gameObject.SetActive(false);
            TitleCurStarLbl.text = _curStar.ToString() + "(Max)";
            MaxBottomRoot.SetActive(false);
        }
        else
        {
            TitleCurStarRoot.transform.localPosition = new Vector3(-54, 0, 0);
            TitleNextStarRoot.gameObject.SetActive(true);
            TitleNextStarLbl.text = _nextStar.ToString();
            MaxBottomRoot.SetActive(true);
        }
    }

    /// <summary>
    /// Reads _selectItem, so a slot must have gone through OnSelect first.
    /// </summary>
    public void UpdateTianFuDescriptDisplay(TianFuType tianFuType)
    {
        if (tianFuType == TianFuType.TianFu)
        {
            TianFuIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$TianFu/" + _selectItem.CardName + "_TianFu");
        }
        else
        {
            TianFuIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$TianFu/" + _selectItem.PassiveSkillData.IconName);
        }

        TianFuName.text = _selectItem.PassiveSkillData.Title + " " + _selectItem.PassiveSkillData.Level;
        string[] valueStr = PassiveSkillManager.GetPassiveSkillTipValueStr(_selectItem.PassiveSkillData);

        // Tips is a format string whose placeholders are filled from the skill's value strings,
        // and the result is wrapped in a colour tag pair. The cast passes the array as the
        // argument list.
        TianFuDescript.text = string.Format("[634037]" + _selectItem.PassiveSkillData.Tips + "[-]", (object[])valueStr);
    }

    public void UpdateLANSALIXDisplay()
    {
        _addAttack = 0;
        _addDefence = 0;
        _addDefence = 0;
        // With no stars there are no stats to show, so dashes are shown and every next-star label
        // is hidden.
        if (_curStar < 1)
        {
            AttackLbl.text = "--";
            DefenceLbl.text = "--";
            HealthLbl.text = "--";
            ZDL.text = "--";
            NextAttackLbl.gameObject.SetActive(false);
            NextDefenceLbl.gameObject.SetActive(false);
            NextHealthLbl.gameObject.SetActive(false);
            NextZDL.gameObject.SetActive(false);
            return;
        }

        int weaponId = ProxyUser.Instance.GetCurrectFashionId(_cardData.Id, ItemType.Weapon);
        FashionData weaponData = DataManager.GetFashionDataByFashionId(ItemType.Weapon, weaponId);

        int skinId = ProxyUser.Instance.GetCurrectFashionId(_cardData.Id, ItemType.Skin);
        FashionData skinData = DataManager.GetFashionDataByFashionId(ItemType.Skin, skinId);
        // The displayed totals come from CalculateSingleCardValue, while the base arrays only
        // drive the gain preview.
        _allLANSALIX = ProxyUser.Instance.CalculateSingleCardValue(_cardData);
        _curLANSALIX = Vector3.zero;
        _nextLANSALIX = Vector3.zero;
        // Indexed by display star minus one, so curStar 3 reads index 2.
        _curLANSALIX.x = _cardData.BaseAttackValueArr[_curStar - 1];
        _curLANSALIX.y = _cardData.BaseDefenceValueArr[_curStar - 1];
        _curLANSALIX.z = _cardData.BaseHealthValueArr[_curStar - 1];
        if (!_hasMax)
        {
            // Next-star values sit at index curStar. For example, 100 attack now and 130 at the
            // next star shows "+30". The int casts truncate fractions.
            _nextLANSALIX.x = _cardData.BaseAttackValueArr[_curStar - 1 + 1];
            _nextLANSALIX.y = _cardData.BaseDefenceValueArr[_curStar - 1 + 1];
            _nextLANSALIX.z = _cardData.BaseHealthValueArr[_curStar - 1 + 1];

            _addAttack = (int)(_nextLANSALIX.x - _curLANSALIX.x);
            _addDefence = (int)(_nextLANSALIX.y - _curLANSALIX.y);
            _addHealth = (int)(_nextLANSALIX.z - _curLANSALIX.z);

            AttackLbl.text = _allLANSALIX.x.ToString();
            DefenceLbl.text = _allLANSALIX.y.ToString();
            HealthLbl.text = _allLANSALIX.z.ToString();
            NextAttackLbl.gameObject.SetActive(true);
            NextDefenceLbl.gameObject.SetActive(true);
            NextHealthLbl.gameObject.SetActive(true);
            NextZDL.gameObject.SetActive(true);
                
            NextAttackLbl.text = "[008058] +" + _addAttack.ToString() + "[-]";
            NextDefenceLbl.text = "[008058] +" + _addDefence.ToString() + "[-]";
            NextHealthLbl.text = "[008058] +" + _addHealth.ToString() + "[-]";

            ZDL.text = Common.CalculateFightingCapacity((int)_allLANSALIX.x, (int)_allLANSALIX.y, (int)_allLANSALIX.z).ToString();
            // The preview is the fighting capacity of the gains alone, not of the new totals.
            NextZDL.text = "[008058] +" + Common.CalculateFightingCapacity(_addAttack, _addDefence, _addHealth) + "[-]";
        }
        else
        {
            // At max there is no next star, so only the totals and their capacity are shown.
            AttackLbl.text = _allLANSALIX.x.ToString();
            DefenceLbl.text = _allLANSALIX.y.ToString();
            HealthLbl.text = _allLANSALIX.z.ToString();
            
            ZDL.text = Common.CalculateFightingCapacity((int)_allLANSALIX.x, (int)_allLANSALIX.y, (int)_allLANSALIX.z).ToString();
            NextAttackLbl.gameObject.SetActive(false);
            NextDefenceLbl.gameObject.SetActive(false);
            NextHealthLbl.gameObject.SetActive(false);
            NextZDL.gameObject.SetActive(false);
        }
    }
}

/// <summary>
/// Plain record describing one slot before it is pushed into an item.
/// </summary>
public class TianFuItemInfo
{
    public CardData CardData;
    public int ShowStar;
    public TianFuType TianFuType;
}
