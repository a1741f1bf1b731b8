/*
 * Shows one single-charge reward tier. Init stores the tier info and owning panel, parses the
 * reward string into pairs and calls _UpdateUI. _UpdateUI writes the title, fills a reusable list
 * of NewItem3 views, picks the button from the tier state that HuoDongSingleChargeManager reports,
 * and writes the progress text. Invoke_Get records the claim and requests the rewards.
 * Invoke_Charge starts a purchase and tells the panel when it succeeds.
 */
using System.Collections.Generic;
using UnityEngine;

public class SingleChargeItem : MonoBehaviour
{
    public UILabel m_TitleLbl;
    public UILabel m_ProgressLbl;
    public GameObject m_ChargeBtnObj;
    public GameObject m_GetBtnObj;
    public GameObject m_HasGotBtnObj;
    public UIGrid m_Grid;

    SingleChargeItemInfo m_ItemInfo;
    List<Vector2> m_RewardsLst;
    HuoDongSingleChargePanel m_ChargePanel;
    List<NewItem3> m_ItemLst = new List<NewItem3>();

    public void Init(SingleChargeItemInfo itemInfo, HuoDongSingleChargePanel chargePanel)
    {
        m_ItemInfo = itemInfo;
        m_ChargePanel = chargePanel;
        _SetData();
        _UpdateUI();
    }

    void _SetData() {
         m_RewardsLst = Common.GetRewardItemsByStr(m_ItemInfo.Rewards);
    }

    public void _UpdateUI()
    {
        if (ConfigManager.Instance.BillingPointIsAbroad)
        {
            // Abroad billing shows the buy data price divided by 100 inside a color tag, so 3000
            // becomes NT$30; otherwise the tier's description is used.
            m_TitleLbl.text = "[634037]NT$" + DataManager.GetBuyDataByID(m_ItemInfo.BuyDataID).Price / 100f + "档[-]";
        }
        else
        {
            m_TitleLbl.text = m_ItemInfo.Description;
        }


        //创建奖励item
        while (m_ItemLst.Count < m_RewardsLst.Count)
        {
            // Views are only added, never destroyed, so the list holds the largest reward count
            // seen so far and extra views are hidden below.
            NewItem3 t_Itm = Instantiate<NewItem3>(PrefabLoader.Instance.NewItem3Prefab);
            t_Itm.transform.parent = m_Grid.transform;
            t_Itm.transform.localScale = Vector3.one;
            m_ItemLst.Add(t_Itm);
        }

        //更新
        int count = m_RewardsLst.Count;
        // Each view up to the reward count gets its reward's x and y as its first two Init
        // arguments; views past that count are deactivated. With 3 rewards and 5 views, views 0-2
        // are filled and 3-4 hidden.
        for (int i = 0, i_max = m_ItemLst.Count; i < i_max; i++)
        {
            if (i < count)
            {
                m_ItemLst[i].Init((int)m_RewardsLst[i].x, (int)m_RewardsLst[i].y, false, false, true);
                if (!m_ItemLst[i].gameObject.activeSelf)
                {
                    m_ItemLst[i].gameObject.SetActive(true);
                }
            }
            else
            {
                if (m_ItemLst[i].gameObject.activeSelf)
                {
                    m_ItemLst[i].gameObject.SetActive(false);
                }
            }
        }

        SingleChargeItemState t_BtnState = HuoDongSingleChargeManager.Instance.GetSingleChargeItemState(m_ItemInfo);
        SetBtnState(t_BtnState);

        string t_ProgressColor = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        // Progress is red unless the tier is HasGot, in which case it is green; the text reads
        // current/total, such as 1/3.
        if (t_BtnState == SingleChargeItemState.HasGot)
        {
            t_ProgressColor = Common.GetStandardUIColorPrefix(ColorUseType.GREEN_TEXT);
        }
        m_ProgressLbl.text = string.Format("{0}{1}/{2}[-]", t_ProgressColor, HuoDongSingleChargeManager.Instance.GetChargeProgress(m_ItemInfo.ID).ToString(), m_ItemInfo.TotalChargeCount.ToString());

        m_Grid.Reposition();
    }

    void SetBtnState(SingleChargeItemState btnState)
    {
        // All three buttons are hidden first, so exactly one shows for a known state and none
        // shows for an unlisted one.
        m_ChargeBtnObj.SetActive(false);
        m_GetBtnObj.SetActive(false);
        m_HasGotBtnObj.SetActive(false);

        switch (btnState)
        {
            case SingleChargeItemState.Charge:
                m_ChargeBtnObj.SetActive(true);
                break;

            case SingleChargeItemState.Get:
                m_GetBtnObj.SetActive(true);
                break;

            case SingleChargeItemState.HasGot:
                m_HasGotBtnObj.SetActive(true);
                break;
        }
    }

    public void Invoke_Get()
    {
        // The claim is recorded before the exchange request is sent, and then OnGetRewards runs if
        // a panel was given.
        HuoDongSingleChargeManager.Instance.SaveGetSingleChargeRewardsInfo(m_ItemInfo.ID);
        var newdic = Singleton<SplitUtils>.Instance.ParseRewardsStrToDic(m_ItemInfo.Rewards);
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.任务及活动, SourceGetChineseType.任务及活动, SourceUseChineseType.NONE, SourceUseChineseType.NONE, null, newdic);
        if (m_ChargePanel != null)
        {
            m_ChargePanel.OnGetRewards();
        }
    }
    public void Invoke_Charge()
    {
        PGIAPManager.sharedInstance.BuyItemTrigger(m_ItemInfo.BuyDataID, new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbSuccess), new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbFailed), _BuyItemOverCallback);
    }
    /// <summary>
    /// Tells the panel only when the purchase result is true and a panel was given.
    /// </summary>
    void _BuyItemOverCallback(bool result)
    {
        if (result && m_ChargePanel != null)
        {
            m_ChargePanel.OnBuySuccess();
        }
    }
}
