/*
 * Prepares and shows a tip about the item the player will get from the next level after a first
 * pass. PopNextLevelDropItemTip reads the level's NextLevelAwardsTip and decides through
 * _needShowTips whether a tip is due. It builds the item preview for a character fragment, a
 * martial-art fragment or weapon coins, and fills in the progress numbers, which UpdateUI writes
 * to the labels. HudLevelResult then opens the panel with a callback, and ClosePanel runs that
 * callback once and clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class HudNextLevelTip : MonoBehaviour {

    #region UI
    //tips属性值
    private float _openTiming;
    private HudLevelResult _manager;
    

    //奖励物品UI显示
    public Transform CardPos;
    public NewItem Item;
    public WuXueItem WuXueItem;

    //TipUI
    public UILabel Name;
    public UILabel TextTip;

    //碎片相关数据条
    private int _curSuiPian;
    private int _needSuiPianNum;
    public UILabel CurMaxSuiPianLbl;
    public UI2DSprite SuiPianProgressSprite;

    private CardInfo _cardInfo;
    private CardData _cardData;

    public LANSALIXPanel LANSALIXPanel;

    /// <summary>
    /// Read by HudLevelResult.Invoke_Close to decide whether to show this panel before closing.
    /// Every close clears it except ClosePanel(true).
    /// </summary>
    public bool _needShowTips;
    private string _tempName;
    private string _tempTip;

    private int _itemId;
    private int _itemNum;
    private NewItemData ItemData;

    private Action _callback;
#endregion

    public void Init(HudLevelResult manager)
    {
        _manager = manager;

        _needShowTips = false;
    }

    public void PopNextLevelDropItemTip()
    {
        // Expects "itemId;count". A null result, a single value, or a level that was not a first
        // pass leaves no tip.
        int[] t = Util.GetIntArrayFromString(_manager.Data.NextLevelAwardsTip, ';');
        if (t == null || t.Length == 1 || !_manager.FirstPass)
        {
            _needShowTips = false;
            return;
        }

        _itemId = t[0];
        _itemNum = t[1];
        ItemData = DataManager.NewItemData.GetObject(_itemId);
        // Uses Name when the card-name switch is not None or NameNoIp is empty, otherwise
        // NameNoIp; UpdateUI repeats this choice.
        _tempName = (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None || string.IsNullOrEmpty(ItemData.NameNoIp)) ? ItemData.Name : ItemData.NameNoIp;

        if ((ItemType)ItemData.ItemType == ItemType.CharacterFlagment)
        {
            // No tip is shown for a fragment of a card the user already owns.
            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_itemId))
            {
                _needShowTips = false;
                return;
            }

            // The preview item is created once and reused on later calls.
            if (Item == null)
            {
                Item = Instantiate(PrefabLoader.Instance.NewItemPrefab);
                Item.transform.parent = CardPos.transform;
                Item.transform.localPosition = Vector3.zero;
                Item.transform.localScale = new Vector3(1.35f, 1.35f, 1.35f);
            }
            Item.m_alignment = AlignMentType.OnlyPic;
            Item.Init(_itemId, 0);


            _needShowTips = true;
            LANSALIXPanel.gameObject.SetActive(true);
            _cardData = DataManager.CardData.GetObject(_itemId);

            _curSuiPian = Common.GetItemNumber(_itemId);
            // Progress is measured against the first entry of CardFragmentNumArr, and the stats
            // shown use the CardStarShowAdd index of each base array.
            _needSuiPianNum = _cardData.CardFragmentNumArr[0];

            Vector3 v = Vector3.zero;
            v.x = _cardData.BaseAttackValueArr[_cardData.CardStarShowAdd];
            v.y = _cardData.BaseDefenceValueArr[_cardData.CardStarShowAdd];
            v.z = _cardData.BaseHealthValueArr[_cardData.CardStarShowAdd];
            LANSALIXPanel.UpdateUI((int)v.x, (int)v.y, (int)v.z);


            // _tempName is set above from the current ItemData, so the name in this text
            // is the current item's.
            _tempTip = "再进行一关可以获得[A12828]" + _itemNum + "个" + _tempName + "[-]碎片！";
        }
        // The type checks are separate ifs. An item that matches none of them keeps _needShowTips
        // and the counts from the previous call.
        if ((ItemType)ItemData.ItemType == ItemType.WuGongFragment)
        {
            if (WuXueItem == null)
            {
                WuXueItem = Instantiate((GameObject)GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/WuXueItem", CacheResType.None)).GetComponent<WuXueItem>();
                WuXueItem.transform.parent = CardPos.transform;
                WuXueItem.transform.localPosition = new Vector3(-10, -20, 0);
                WuXueItem.transform.localScale = Vector3.one;
            }

            List<WuGongData> li = new List<WuGongData>();

            for (int i = 0; i < DataManager.WuGongData.Count; i++)
            {
                if (DataManager.WuGongData[i].ItemId == _itemId)
                {
                    li.Add(DataManager.WuGongData[i]);
                }
            }

            WuGongData wgd = null;
            WuGongData targetWgData = null;

            #region 得到武功属性
            if (li != null && li.Count != 0)
            {
                // Picks the first matching entry the user already owns, else the one from
                // GetMinWuGongDataByItemId, and the preview shows the next step after it.
                foreach (var k in li)
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey(k.Id))
                    {
                        wgd = k;
                        break;
                    }
                }

                if (wgd == null)
                {
                    wgd = DataManager.GetMinWuGongDataByItemId(_itemId);
                }
            }

            if (wgd != null)
            {
                targetWgData = DataManager.GetNextStepWuGongData(wgd);
            }
            #endregion

            WuXueItem.SetData(targetWgData.Id, 0);

            WuXueItem.SelectFxObj.SetActive(false);
            WuXueItem.EquippedFlag.SetActive(false);
            WuXueItem.ItemLbl.gameObject.SetActive(false);
            WuXueItem.RedPoint.gameObject.SetActive(false);

            LANSALIXPanel.gameObject.SetActive(false);

            _curSuiPian = Common.GetItemNumber(_itemId);
            // When GetNextStepWuGongData returns the very same entry, the need is 0 and no tip is
            // shown; otherwise the need is that step's UpgradeStepItemNumber2.
            if (targetWgData == wgd)
            {
                _needSuiPianNum = 0;
                _needShowTips = false;
            }
            else
            {
                _needSuiPianNum = targetWgData.UpgradeStepItemNumber2;
                _needShowTips = true;
            }

            _tempTip = "再进行一关可以获得[A12828]" + _itemNum + "个" + _tempName + "[-]碎片！";
        }
        if ((ItemType)ItemData.ItemType == ItemType.WeaponCoin)
        {
            _needShowTips = true;

            if (Item == null)
            {
                Item = Instantiate(PrefabLoader.Instance.NewItemPrefab);
                Item.transform.parent = CardPos.transform;
                Item.transform.localPosition = new Vector3(0, -18, 0);
                Item.transform.localScale = new Vector3(1.35f, 1.35f, 1.35f);
            }
            Item.m_alignment = AlignMentType.OnlyPic;
            Item.Init(_itemId, 0);

            LANSALIXPanel.gameObject.SetActive(false);

            _curSuiPian = ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin;

            // The target is the first threshold above the current coins, so 200 coins gives 240
            // and 600 gives 999. A count of 999 or more leaves _needSuiPianNum as it was.
            if (_curSuiPian < 140)
            {
                _needSuiPianNum = 140;
            }else if(_curSuiPian < 240)
            {
                _needSuiPianNum = 240;
            }else if(_curSuiPian < 600)
            {
                _needSuiPianNum = 600;
            }else if(_curSuiPian < 999)
            {
                _needSuiPianNum = 999;
            }

            _tempTip = "再进行一关可以获得[A12828]" + _itemNum + "个" + _tempName + "[-]！";
        }

        UpdateUI();

    }

    public void UpdateUI()
    {
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
        {
            _tempName = ItemData.Name;
        }
        else
        {
            if (string.IsNullOrEmpty(ItemData.NameNoIp))
            {
                _tempName = ItemData.Name;
            }
            else
            {
                _tempName = ItemData.NameNoIp;
            }
        }

        Name.text = _tempName;
        TextTip.text = _tempTip;

        CurMaxSuiPianLbl.text = _curSuiPian + "/" + _needSuiPianNum;
        // Fill is the current count over the needed count, so 5 of 20 gives 0.25. Values above 1,
        // such as 300 of 240, are clamped to 1.
        SuiPianProgressSprite.fillAmount = (float)_curSuiPian / _needSuiPianNum;
        if (SuiPianProgressSprite.fillAmount > 1.0f)
        {
            SuiPianProgressSprite.fillAmount = 1.0f;
        }
    }

    public void OpenPanel(Action callback)
    {
        this._callback = callback;
        gameObject.SetActive(true);

        _openTiming = 0f;
    }

    public void ClosePanel(bool init=false)
    {
        gameObject.SetActive(false);

        _openTiming = 0;

        // HudLevelResult.Init uses init=true, which leaves _needShowTips unchanged.
        if (!init)
        {
            _needShowTips = false;
        }

        // The callback is cleared after use, so it runs at most once per OpenPanel.
        if (this._callback != null)
        {
            this._callback();
            this._callback = null;
        }
    }

    void Update()
    {
        // Counts the time since the panel was last opened or closed; Unity calls Update only while
        // the object is active.
        _openTiming += Time.deltaTime;
    }

    public void Invoke_CloseTips()
    {
        // Taps within 0.7 seconds of opening are ignored.
        if (_openTiming < 0.7f)
        {
            return;
        }
        ClosePanel();
    }




}
