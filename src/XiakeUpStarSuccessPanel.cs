/*
 * Shows the result screen after a card either gains a star or completes a breakthrough, the mode
 * being chosen by the flag passed to OpenPanel. OpenPanel stores the card and mode, hides every
 * talent item, then SetData reads the card's level from the logged-in user's data, derives the
 * previous and current attack, defence and health, fills the before and after labels and the
 * fighting-capacity labels, and finally calls UpdateItemDisplay to show and place the talent
 * items. _curLv, _isTuPo and the two stat vectors carry state between these steps, so SetData
 * depends on OpenPanel having set _cardData and _isTuPo first.
 */
using System.Collections.Generic;
using UnityEngine;

public class XiakeUpStarSuccessPanel : MonoBehaviour
{
    /// <summary>
    /// 效果
    /// </summary>
    public PanelEffect PanelEffect;

    /// <summary>
    /// Level just reached: the star count plus CardStarShowAdd in star mode, or the step count in
    /// breakthrough mode; UpdateItemDisplay and the tip text both read it.
    /// </summary>
    private int _curLv;

    private bool _newCard;

    /// <summary>
    /// 以前的攻击
    /// </summary>
    public UILabel ForeAttackLbl;

    /// <summary>
    /// 当前增加的攻击力
    /// </summary>
    public UILabel CurAddAttackLbl;

    /// <summary>
    /// 以前的防御
    /// </summary>
    public UILabel ForeDefenceLbl;

    //当前增加的防御
    public UILabel CurAddDefenceLbl;

    /// <summary>
    /// 以前的血量
    /// </summary>
    public UILabel ForeHealthLbl;

    //当前增加的血量
    public UILabel CurAddHealthLbl;

    /// <summary>
    /// 以前的战斗力
    /// </summary>
    public UILabel ForeZDL;
    //当前增加的战斗力
    public UILabel CurZDL;

    /// <summary>
    /// 天赋名字
    /// </summary>
    public UILabel TianFuName;

    /// <summary>
    /// 觉醒名字
    /// </summary>
    public UILabel JueXingName;

    /// <summary>
    /// 当前的卡牌数据
    /// </summary>
    private CardData _cardData;

    public List<XiaKeTianFuItem> XiaKeTianFuItems;

    public UILabel Title;

    public UILabel TipContent;

    public Animation Anim;

    /// <summary>
    /// Set by OpenPanel; true sends SetData and UpdateItemDisplay down their breakthrough branches.
    /// </summary>
    private bool _isTuPo;

    /// <summary>
    /// Holds attack in x, defence in y and health in z.
    /// </summary>
    private Vector3 _lastStarLANSALIX;

    private Vector3 _curStarLANSALIX;

    /// <summary>
    /// Stays -1 until SetData reaches a valid level, after which it is always _curLv - 1.
    /// </summary>
    private int _foreLv = -1;

    public void OpenPanel(CardData cardData, bool isTuPo = false)
    {
        gameObject.SetActive(true);
        _cardData = cardData;
        _isTuPo = isTuPo;
        // Hiding every item first means an item shown for an earlier card cannot linger;
        // UpdateItemDisplay turns back on only the ones this result needs.
        foreach (XiaKeTianFuItem temp in XiaKeTianFuItems)
        {
            temp.gameObject.SetActive(false);
        }
        SetData();
        // Runs after SetData so the effect plays over labels that are already filled.
        PanelEffect.Do(0f, false, null, true, false);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData()
    {
        if (!_isTuPo)
        {
            //先获取这个卡牌星级
            if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_cardData.Id) || (byte)ProxyUser.Instance.RecLogin.UserInfo.Cards[_cardData.Id] <= 0)
            {
                // Returning here skips UpdateItemDisplay too, so the labels keep whatever they
                // showed before and all talent items stay hidden.
                return;
            }
            // Example: a stored count of 2 with CardStarShowAdd 1 gives _curLv 3, _foreLv 2, and
            // the stat arrays are read at indices 1 and 2.
            _curLv = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[_cardData.Id] + _cardData.CardStarShowAdd;
            //上一个星级
            _foreLv = _curLv - 1;
            Vector3 cardValue = new Vector3();
            // When _foreLv is 0 there is no earlier star entry, so the previous values are zero.
            if (_foreLv > 0)
            {
                cardValue.x = _cardData.BaseAttackValueArr[_foreLv - 1];
                cardValue.y = _cardData.BaseDefenceValueArr[_foreLv - 1];
                cardValue.z = _cardData.BaseHealthValueArr[_foreLv - 1];
            }
            else
            {
                cardValue.x = 0;
                cardValue.y = 0;
                cardValue.z = 0;
            }
            _lastStarLANSALIX.x = cardValue.x;
            _lastStarLANSALIX.y = cardValue.y;
            _lastStarLANSALIX.z = cardValue.z;

            cardValue.x = _cardData.BaseAttackValueArr[_curLv - 1];
            cardValue.y = _cardData.BaseDefenceValueArr[_curLv - 1];
            cardValue.z = _cardData.BaseHealthValueArr[_curLv - 1];
            _curStarLANSALIX.x = cardValue.x;
            _curStarLANSALIX.y = cardValue.y;
            _curStarLANSALIX.z = cardValue.z;
        }
        else
        {
            if (!ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo.ContainsKey(_cardData.Id) || (byte)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[_cardData.Id] <= 0)
            {
                return;
            }
            // In breakthrough mode the step count is used as the level directly, with no display
            // offset added.
            _curLv = ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[_cardData.Id];
            //上一个星级
            _foreLv = _curLv - 1;
            Vector3 cardValue = new Vector3();
            if (_foreLv > 0)
            {
                // Difference between two neighbouring step entries; with StepAttackValueArr {50,
                // 80, 130} and _curLv 3, x is 130 - 80 = 50.
                cardValue.x = _cardData.StepAttackValueArr[_foreLv] - _cardData.StepAttackValueArr[_foreLv - 1];
                cardValue.y = _cardData.StepDefenceValueArr[_foreLv] - _cardData.StepDefenceValueArr[_foreLv - 1];
                cardValue.z = _cardData.StepHealthValueArr[_foreLv] - _cardData.StepHealthValueArr[_foreLv - 1];
            }
            else
            {
                // At the first step (_curLv 1) the single entry at index 0 is taken as it is, so
                // the example array gives 50.
                cardValue.x = _cardData.StepAttackValueArr[_foreLv];
                cardValue.y = _cardData.StepDefenceValueArr[_foreLv];
                cardValue.z = _cardData.StepHealthValueArr[_foreLv];
            }
            _lastStarLANSALIX.x = cardValue.x;
            _lastStarLANSALIX.y = cardValue.y;
            _lastStarLANSALIX.z = cardValue.z;

            cardValue.x = _cardData.StepAttackValueArr[_curLv - 1];
            cardValue.y = _cardData.StepDefenceValueArr[_curLv - 1];
            cardValue.z = _cardData.StepHealthValueArr[_curLv - 1];
            _curStarLANSALIX.x = cardValue.x;
            _curStarLANSALIX.y = cardValue.y;
            _curStarLANSALIX.z = cardValue.z;
        }

        int weaponFashionId = ProxyUser.Instance.GetCurrectFashionId(_cardData.Id, ItemType.Weapon);
        FashionData weaponData = DataManager.GetFashionDataByFashionId(ItemType.Weapon, weaponFashionId);
        int skinFashionId = ProxyUser.Instance.GetCurrectFashionId(_cardData.Id, ItemType.Skin);
        FashionData skinData = DataManager.GetFashionDataByFashionId(ItemType.Skin, skinFashionId);
        // From here _curStarLANSALIX holds the card's full totals from CalculateSingleCardValue, and
        // _lastStarLANSALIX holds the gain from this level. The "before" labels show total minus gain.
        // Example: total attack 500 and gain 120 show 380, then "500(+120)".
        _curStarLANSALIX = ProxyUser.Instance.CalculateSingleCardValue(_cardData);
        ForeAttackLbl.text = (_curStarLANSALIX.x - _lastStarLANSALIX.x).ToString();
        // The bracketed hex codes are NGUI colour tags and "[-]" closes them, so the total and the
        // bracketed gain appear in two colours.
        CurAddAttackLbl.text = "[634037]" + _curStarLANSALIX.x.ToString() +
                               "[-][008058](+" + _lastStarLANSALIX.x.ToString() + ")[-]";
        ForeDefenceLbl.text = (_curStarLANSALIX.y - _lastStarLANSALIX.y).ToString();
        CurAddDefenceLbl.text = "[634037]" + _curStarLANSALIX.y.ToString() +
                               "[-][008058](+" + _lastStarLANSALIX.y.ToString() + ")[-]";
        ForeHealthLbl.text = (_curStarLANSALIX.z - _lastStarLANSALIX.z).ToString();
        CurAddHealthLbl.text = "[634037]" + _curStarLANSALIX.z.ToString() +
                               "[-][008058](+" + _lastStarLANSALIX.z.ToString() + ")[-]";
        // Fighting capacity is computed twice, from the before stats and from the totals, and the
        // label shows their difference. Example: before 900, total 1000 reads "1000(+100)".
        int foreZdl = (int)Common.CalculateFightingCapacity((int)(_curStarLANSALIX.x - _lastStarLANSALIX.x),
            (int)(_curStarLANSALIX.y - _lastStarLANSALIX.y), (int)(_curStarLANSALIX.z - _lastStarLANSALIX.z));
        int curZdl = (int)Common.CalculateFightingCapacity((int)_curStarLANSALIX.x,
            (int)_curStarLANSALIX.y, (int)_curStarLANSALIX.z);
        ForeZDL.text = foreZdl.ToString();
        CurZDL.text = "[634037]" + curZdl.ToString()
                      + "[-][008058](+" + (curZdl - foreZdl) + ")[-]";

        UpdateItemDisplay();

        string name = Common.GetNameByIp(_cardData.Name);
        if (_isTuPo)
        {
            Title.text = "突破成功";
            // Steps above 10 are shown as a higher tier with the count restarting: _curLv 12 reads
            // as +2, while 10 or less shows the plain number.
            if (_curLv > 10)
            {
                TipContent.text = name + "突破至武尊+" + (_curLv - 10).ToString() + "咯";
            }
            else
            {
                TipContent.text = name + "突破至+" + _curLv.ToString() + "咯";
            }
        }
        else
        {
            Title.text = "升星成功";
            // Star mode reports _curLv, so CardStarShowAdd is already included in the number
            // shown.
            TipContent.text = name + "升星至" + _curLv.ToString() + "星咯";
        }
    }
    /// <summary>
    /// 更新item天赋显示
    /// </summary>
    public void UpdateItemDisplay()
    {
        if (!_isTuPo)
        {
            // Item 0 always shows the ordinary talent for the reached level.
            XiaKeTianFuItems[0].gameObject.SetActive(true);
            XiaKeTianFuItems[0].SetData(_cardData, _curLv, TianFuType.TianFu);
            TianFuName.text = XiaKeTianFuItems[0].PassiveSkillData.Title;
            // Only at level 5 is the second item shown with the awakening talent; item 0 is then
            // shrunk to 0.85 and shifted and its name label moved so both fit. The list must hold
            // at least two items for this path.
            if (_curLv == 5)
            {
                XiaKeTianFuItems[1].gameObject.SetActive(true);
                XiaKeTianFuItems[1].SetData(_cardData, _curLv, TianFuType.JueXing);
                JueXingName.text = XiaKeTianFuItems[1].PassiveSkillData.Title;
                XiaKeTianFuItems[0].transform.localPosition = new Vector3(-216.7f, 140, 0);
                XiaKeTianFuItems[0].transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                TianFuName.transform.localPosition = new Vector3(93, -1.66f, 0);
            }
            else
            {
                // Positions and scale are written back every time because the transforms keep the
                // level-5 layout from any earlier opening of this panel.
                XiaKeTianFuItems[0].transform.localPosition = new Vector3(-169.4f, 112, 0);
                XiaKeTianFuItems[0].transform.localScale = new Vector3(1f, 1f, 1f);
                TianFuName.transform.localPosition = new Vector3(0, -88, 0);
            }

        }
        else
        {
            XiaKeTianFuItems[0].gameObject.SetActive(true);
            XiaKeTianFuItems[0].SetData(_cardData, _curLv, TianFuType.Step);
            // In breakthrough mode the item shows the step talent with its StepRoot child hidden,
            // and always in the single-item layout.
            XiaKeTianFuItems[0].StepRoot.SetActive(false);
            TianFuName.text = XiaKeTianFuItems[0].PassiveSkillData.Title;
            XiaKeTianFuItems[0].transform.localPosition = new Vector3(-169.4f, 112, 0);
            XiaKeTianFuItems[0].transform.localScale = new Vector3(1f, 1f, 1f);
            TianFuName.transform.localPosition = new Vector3(0, -88, 0);
        }
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void ClosePanel()
    {
        // Only deactivates the object; card data and computed fields remain until the next
        // OpenPanel overwrites them.
        gameObject.SetActive(false);
    }

    public void Invoke_Close()
    {
        ClosePanel();
    }
}
