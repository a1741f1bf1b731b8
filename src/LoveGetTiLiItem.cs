/*
 * Drives one free stamina slot of the lover meal panel. Init binds the slot's config entry and
 * reads the start and end hours of its daily window. SetData places the current server time
 * before, inside or after that window and then calls UpdateUI, which switches the sprites, labels,
 * button and cost display to match. Invoke_Get reads the same flags: it sends a free claim inside
 * the window and a gold-paid make-up claim after it, and does nothing before the window or once
 * the slot is claimed. Init must run before SetData so the hours are set.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class LoveGetTiLiItem : MonoBehaviour
{
    public RedPoint RedPoint;
    public UILabel NameLbl;
    public UI2DSprite GetBtnSprite;
    public UI2DSprite TiLiSprite;
    public UI2DSprite NoTiLiSprite;
    public UI2DSprite ChiWanSprite;
    public UILabel GetItemLbl;
    public GameObject GetBtn;
    public UILabel GetBtnLbl;
    public UILabel GetCostLbl;
    public GameObject GetCostRoot;
    /// <summary>
    /// Config entry whose ChineseName is shown only while the window has not started.
    /// </summary>
    private LoveGetTiLiInfo _data;

    /// <summary>
    /// Slot position given by the panel. It selects which pair of hours Init reads, is the key
    /// looked up in the received list, and is sent with the claim request and the red point.
    /// </summary>
    private int _index;

    public int Index
    {
        get { return _index; }
    }

    /// <summary>
    /// _getted means claimed today. _inTime means now is inside the window. _beyongTime means the
    /// window has ended. Both window flags false means the window has not started.
    /// </summary>
    private bool _getted;
    private bool _inTime;
    private bool _beyongTime;

    /// <summary>
    /// Whole hours of the day, passed as the hour argument of DateTime, so they must lie in 0-23 or
    /// the constructor throws. An index other than 0, 1 or 2 leaves both at 0.
    /// </summary>
    private int _getTime;
    private int _endTime;

    public void Init(LoveGetTiLiInfo data, int index)
    {
        _data = data;
        _index = index;

        if (_index == 0)
        {
            _getTime = (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_1);
            _endTime = (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_1);
        }
        else if (_index == 1)
        {
            _getTime = (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_2);
            _endTime = (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_2);
        }
        else if (_index == 2)
        {
            _getTime = (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_3);
            _endTime = (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_3);
        }
    }

    public void SetData(bool getted)
    {
        var curTime = ServerTime.Instance.GetTime(true);
        _getted = getted;
        // Both bounds fall on today's server date at whole hours; for example, hours 12 and 14
        // give 12:00:00 and 14:00:00.
        var getStartTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, _getTime, 0, 0);
        var getEndTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, _endTime, 0, 0);
      
        // With a 12-14 window: at 13:30 timeLong1 is 5400 and timeLong2 is -1800, so the third
        // branch marks the slot inside. At 15:00 both are positive (after), and at 11:00 timeLong1
        // is negative (before). At exactly 14:00 timeLong2 is 0, which still counts as inside.
        var timeLong1 = (ServerTime.Instance.GetTime(true) - getStartTime).TotalSeconds;
        var timeLong2 = (ServerTime.Instance.GetTime(true) - getEndTime).TotalSeconds;

        if(timeLong1 >0 && timeLong2 >0)
        {
            _inTime = false;
            _beyongTime = true;
        }
        else if (timeLong1 < 0)
        {
            _inTime = false;
            _beyongTime = false;
        }

        else if ((timeLong1 >=0 && timeLong2 <= 0))
        {
            _inTime = true;
            _beyongTime = false;
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        if ((!_inTime && !_beyongTime))
            NameLbl.text = _data.ChineseName;
        else
            NameLbl.text = "吃鸡啦！";

        // The make-up price is written on every update but is visible only when GetCostRoot is
        // active, which happens after the window while unclaimed.
        GetCostLbl.text = Common.GetStaticData(StaticDataEnum.COST_GOLD_REPAIR_GET_TILI).ToString();

        // Reset here because only the claimed branch below turns the button black; without this,
        // an item refreshed out of the claimed state would stay dark.
        GetBtnSprite.color = Color.white;

        // TiLiSprite shows while food is still claimable, inside or after the window. ChiWanSprite
        // shows once claimed. NoTiLiSprite shows before the window for an unclaimed slot.
        if ((_inTime && !_getted) || (_beyongTime && !_getted))
        {
            TiLiSprite.gameObject.SetActive(true);
            NoTiLiSprite.gameObject.SetActive(false);
            ChiWanSprite.gameObject.SetActive(false);
        }
        else if (_getted)
        {
            TiLiSprite.gameObject.SetActive(false);
            NoTiLiSprite.gameObject.SetActive(false);
            ChiWanSprite.gameObject.SetActive(true);
        }
        else
        {
            TiLiSprite.gameObject.SetActive(false);
            NoTiLiSprite.gameObject.SetActive(true);
            ChiWanSprite.gameObject.SetActive(false);
        }

        // These branches are tested in order, so before the window the start-hour hint wins even
        // for a slot already marked claimed.
        if (_inTime && !_getted && !_beyongTime)
        {

            GetBtnLbl.text = "领 取";

            // Yellow text with a dark red outline, shared with the make-up button; the claimed
            // branch uses grey on dark grey instead.
            GetBtnLbl.color = new Color(255/255f, 239 / 255f, 130 / 255f);
            GetBtnLbl.effectColor = new Color(161 / 255f, 40 / 255f, 40 / 255f);
            GetBtn.gameObject.SetActive(true);
            GetItemLbl.gameObject.SetActive(false);
            NameLbl.gameObject.SetActive(true);
            GetCostRoot.gameObject.SetActive(false);
        }
        else if ((!_inTime && !_beyongTime))
        {
            GetBtn.gameObject.SetActive(false);
            // Hour 12, for example, gives "12:00开饭".
            GetItemLbl.text = _getTime.ToString() + ":00开饭";
            GetItemLbl.gameObject.SetActive(true);
            NameLbl.gameObject.SetActive(true);
            GetCostRoot.gameObject.SetActive(false);
        }
        else if (!_inTime && _beyongTime && !_getted)
        {
            GetBtnLbl.text = "补 领";

            GetBtnLbl.color = new Color(255 / 255f, 239 / 255f, 130 / 255f);
            GetBtnLbl.effectColor = new Color(161 / 255f, 40 / 255f, 40 / 255f);
            GetBtn.gameObject.SetActive(true);
            GetItemLbl.gameObject.SetActive(false);
            // The name is hidden so the cost display takes its place.
            NameLbl.gameObject.SetActive(false);
            GetCostRoot.gameObject.SetActive(true);
        }
        else if (_getted)
        {
            GetBtnLbl.text = "已领取";
            GetBtnLbl.color = new Color(227 / 255f, 227 / 255f, 227 / 255f);
            GetBtnLbl.effectColor = new Color(53 / 255f, 53 / 255f, 53 / 255f);
            GetBtn.gameObject.SetActive(true);
            GetItemLbl.gameObject.SetActive(false);
            NameLbl.gameObject.SetActive(true);
            GetCostRoot.gameObject.SetActive(false);
            GetBtnSprite.color = Color.black;
        }

        // The red point is refreshed on every update, keyed by this slot's index.
        RedPointManager.Instance.SetRedPoint(RedPoint, RedPointType.情缘_饭点免费体力, _index, 0, 0, 0);
    }

    public void Invoke_Get()
    {
        if (_getted)
            return;
        // Free claim: gold cost 0, with the stamina amount taken from static data.
        if (_inTime && !_beyongTime)
        {
            ProxyUser.Instance.ReqLoveGetTiLi(null, _index, 0, (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_VALUE));
        }
        else if(_beyongTime)
        {
            int costGold = (int)Common.GetStaticData(StaticDataEnum.COST_GOLD_REPAIR_GET_TILI);
            // With too little gold, opens the gold purchase window for the shortfall and sends no
            // request; for example, a cost of 20 with 5 owned asks for 15.
            if (ProxyUser.Instance.RecLogin.UserInfo.Gold < costGold)
            {
                HudBuyGoldOrSilver hudBuyGoldOrSilver = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
                hudBuyGoldOrSilver.SetData(1, costGold - ProxyUser.Instance.RecLogin.UserInfo.Gold, SystemType.LoveSystem);
            }
            else
            {
                // The gold use is logged in the request's callback, with the same cost that is
                // sent.
                ProxyUser.Instance.ReqLoveGetTiLi(() =>
                { 
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.体力补领.ToString(), costGold); 
                }, _index, costGold, (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_VALUE));
            }
                
        }
    }
}
