/*
 * Lets the player buy a chosen number of soul-stone items with gold from a popup inside the inlay
 * bag. Init stores the owning bag panel and plays the open effect. SetData loads the item and its
 * stone type and resets the count to 1. The four Invoke_ steppers change the count, and UpdateUI
 * redraws the icon, quality frame, count, total cost and title from that shared state. Invoke_Buy
 * either sends an exchange request or opens the gold purchase hud, and SuccessCallback closes the
 * popup and refreshes whichever inlay view is showing. SetData has to run before any stepper,
 * because UpdateUI reads _data.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// 购买魂石面板
/// </summary>
public class BuyHunShiPanel : MonoBehaviour
{
    //ui组件
    public UILabel CurBuyNumLbl;
    public UILabel CostGoldLbl;
    public UILabel MultiMinusLbl;
    public UILabel MultiAddLbl;
    public UILabel m_TitleTextLbl;
    public UI2DSprite Icon;
    public UI2DSprite Frame;

    public PanelEffect PanelEffect;


    private int m_ItemID;           //魂石道具Id
    /// <summary>
    /// The count starts at 1 and SetData resets it to 1. The minus steppers clamp it at 0, and
    /// Invoke_Buy ignores any count below 1.
    /// </summary>
    private int _buyCount = 1;      //购买的数目
    /// <summary>
    /// Step used by the batch buttons, and shown in their labels as "-10" and "+10" with the
    /// default value.
    /// </summary>
    private int _multiNum = 10;     //批量购买的数目
    /// <summary>
    /// No shown code changes the price, so the total here is the count times 10; for example, a
    /// count of 3 costs 30.
    /// </summary>
    private int _unitPrice = 10;    //单价,默认10

    private NewItemData _data;      //魂石物品数据
    private HunShiType _hunShiType; //魂石类型
    /// <summary>
    /// Set by Init and dereferenced by SuccessCallback to reach the sibling inlay panels, so Init
    /// must run before a purchase can succeed.
    /// </summary>
    private XiangQianBagPanel _manager;


    /// <summary>
    /// 显示界面
    /// </summary>
    public void Init(XiangQianBagPanel manager)
    {
        _manager = manager;
        this.gameObject.SetActive(true);
        this.PanelEffect.Do(0.0f, false, null, true);
    }

    /// <summary>
    /// 设置魂石数据
    /// </summary>
    /// <param name="itemId">魂石道具Id</param>
    public void SetData(int itemId)
    {
        m_ItemID = itemId;
        _data = DataManager.GetItemInfo(itemId);
        // Scans every stone entry without stopping at the first match, so if several entries share
        // the item id the last one's type wins; with no match, _hunShiType keeps its previous
        // value.
        using (var enumerator = DataManager.HunShiData.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var data = enumerator.Current;
                if (data.ItemId == itemId)
                {
                    _hunShiType = (HunShiType)data.HunShiType;
                }
            }
        }
        _buyCount = 1;

        _ShowHunShiDetailInfo(_data);

        UpdateUI();
    }
    /// <summary>
    /// 展示魂石详情
    /// </summary>
    /// <param name="itemData"></param>
    private void _ShowHunShiDetailInfo(NewItemData itemData)
    {
        if (Frame != null)
        {
            Frame.GetComponent<HunShiItemDetailInfo>().Init(itemData);
        }
    }

    //UI刷新
    private void UpdateUI()
    {
        Icon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _data.IconName);
        Frame.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)_data.ItemQuality);

        CurBuyNumLbl.text = _buyCount.ToString();
        // The displayed total is the same product Invoke_Buy charges; for example, a count of 12
        // shows 120.
        CostGoldLbl.text = (_buyCount * _unitPrice).ToString();
        MultiMinusLbl.text = string.Format("-{0}", _multiNum);
        MultiAddLbl.text = string.Format("+{0}", _multiNum);

        // The title strips the stone word from the full stone name and then prefixes the buy word.
        m_TitleTextLbl.text = string.Format("购买{0}", Common.GetHunShiFullName(m_ItemID).Replace("魂石", string.Empty));
    }

    #region UI组件接口
    /// <summary>
    /// 递增1
    /// </summary>
    public void Invoke_AddItemOnce()
    {
        _buyCount++;
        UpdateUI();
    }

    /// <summary>
    /// 递减1
    /// </summary>
    public void Invoke_MinusItemOnce()
    {
        // Clamping lets the count reach 0; for example, from 5 a single press keeps going down to
        // 0 and never goes negative.
        _buyCount = Mathf.Max(_buyCount - 1, 0);
        UpdateUI();
    }

    /// <summary>
    /// 递增10
    /// </summary>
    public void Invoke_AddItemMulti()
    {
        _buyCount += _multiNum;
        UpdateUI();
    }

    /// <summary>
    /// 递减10
    /// </summary>
    public void Invoke_MinusItemMulti()
    {
        // From a count of 5, a batch minus of 10 gives 0 rather than -5.
        _buyCount = Mathf.Max(_buyCount - _multiNum, 0);
        UpdateUI();
    }



    /// <summary>
    /// 购买
    /// </summary>
    public void Invoke_Buy()
    {
        if (_buyCount < 1)
        {
            return;//没有选择购买数量
        }
        // Worked case: 4 stones cost 40; with 25 gold, the else branch opens the gold hud asking
        // for the 15 missing.
        var totalCost = _buyCount * _unitPrice;
        var userGold = ProxyUser.Instance.RecLogin.UserInfo.Gold;
        if (totalCost <= userGold)
        {
            // The cost dictionary pays totalCost under key 1, and the get dictionary grants
            // _buyCount of the item's own Id. The recharge hud below receives the same key 1.
            var costItems = new Dictionary<int, int>();
            costItems.Add(1, totalCost);
            var sGetItems = new Dictionary<int, int>();
            sGetItems.Add(_data.Id, _buyCount);
            ProxyUser.Instance.ExChangeItemTip = "魂石购买";
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.魂石购买, SourceUseChineseType.魂石购买, costItems, sGetItems, 1f, false, SuccessCallback, null, true, true);

        }
        else
        {
            var hudRecharge = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
            hudRecharge.SetData(1, totalCost - userGold, SystemType.None);
        }
    }

    public void SuccessCallback()
    {
        ClosePanel();

        AudioManager.PlaySound(AudioManager.GetItemPath, 0.1f, 1f);

        // Only one view refreshes. The combine panel wins if it is active; otherwise the system
        // type picks the equip or martial-art view, and each of those refreshes only when
        // something is selected there.
        if (_manager.Manager.XiangQianCombinePanel.gameObject.activeSelf)
        {
            _manager.Manager.XiangQianBagPanel.SetData(new List<HunShiType>() { _hunShiType }, false, "放入魂石");
        }
        else if (_manager.Manager.CurXiangQianSystemType == SystemType.EquipSystem)
        {
            if (_manager.Manager.XiangQianEquipPanel.SelectXiangQianEquipItem != null)//装备的ui刷新
            {
                _manager.Manager.XiangQianEquipPanel.OnSelectEquipItem(_manager.Manager.XiangQianEquipPanel.SelectXiangQianEquipItem);
            }

        }

        else if (_manager.Manager.CurXiangQianSystemType == SystemType.WuXueSystem)
        {
            if (_manager.Manager.XiangQianWuxuePanel.SelectWugongID != 0)//武学的ui刷新
            {
                _manager.Manager.XiangQianWuxuePanel.OnSelectWuXueItem(_manager.Manager.XiangQianWuxuePanel.SelectWugongID);
            }
        }
        // Reports the purchase to analytics with the stone's name.
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.BuyHunShi, _data.Name, string.Empty, string.Empty);
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void Invoke_ClosePanel()
    {
        ClosePanel();
    }

    public void ClosePanel()
    {
        // The deactivate call sits inside the delegate handed to PanelEffect, so the object stays
        // active until the effect invokes it.
        this.PanelEffect.Do(0.0f, true, delegate ()
        {
            this.gameObject.SetActive(false);
        }, true);
    }
    #endregion
}
