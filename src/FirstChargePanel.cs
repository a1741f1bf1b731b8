/*
 * Shows one first-charge offer, chosen by m_ChargeType, and lets the player buy it and then claim
 * its rewards. The first Init looks up the config row, InitData resolves the gift bag, buy data
 * and gold amounts, and _UpdateUI builds the character view and reward items once. Every Init then
 * runs _UpdateBtnStateUI, which sets the price label and picks recharge, claim or already-claimed
 * from the save info. Invoke_GetReward records the claim, grants the merged rewards from
 * m_TotalItemList, and calls Init again to refresh the buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FirstChargePanel : MonoBehaviour
{
    /// <summary>
    /// Its int value minus one indexes DataManager.FirstChargeData, and the int value itself is the
    /// id stored in the save-info bought and claimed lists.
    /// </summary>
    public FirstChargeType m_ChargeType;

    public UI2DSprite m_CharSprite;

    public UILabel m_CharNameLbl;

    public GameObject m_StarLvObj;

    public UILabel m_DescribeLbl;

    public UILabel m_BtnCostLbl;

    public UILabel m_BottomChargeMoneyLbl;

    public UILabel m_BottomGetGoldLbl;

    public UnityEngine.GameObject m_FirstTipObj;

    public GameObject m_RechargeBtnObj;

    public GameObject m_GetBtnObj;

    public GameObject m_HasGotBtnObj;

    public UIGrid m_MainRewardGrid;

    public UIGrid m_SubRewardGrid;

    /// <summary>
    /// Set before the range check in Init, so an out-of-range type is checked only on the first
    /// call and setup is never retried.
    /// </summary>
    private bool m_Init;

    private FirstChargeData m_Data;

    private GiftBagData m_GiftBagData;

    private BuyData m_BuyData;

    private string m_CostPriceStr = string.Empty;

    /// <summary>
    /// Zero here and in the two extra-gold fields means no id-1 entry has been found yet; InitData
    /// re-scans while a value is still zero.
    /// </summary>
    private int m_RechargeGoldNum;

    private int m_FirstExtraGoldNum;

    private int m_NormalExtraGoldNum;

    private bool m_IsFirstBuy;

    private int m_CostPrice;

    private List<NewItemStruct> m_MainItemList;

    private List<NewItemStruct> m_SubItemList;

    private string _giftItemPath = ResourceType.Hud + "/$Items/Item3";

    private string m_TopDesStr = string.Empty;

    /// <summary>
    /// Filled main rewards first, then sub rewards, so index i matches m_TotalItemList[i].
    /// </summary>
    private List<NewItem3> m_ItemList = new List<NewItem3>();

    private List<NewItemStruct> m_TotalItemList = new List<NewItemStruct>();

    public void Init()
    {
        this.gameObject.SetActive(true);

        if (false == m_Init)
        {
            this.m_Init = true;
			// Example: a charge type with value 1 gives index 0. A value of 0, or one past the
			// data count, returns early and leaves the panel active but unfilled.
			int index = ((int)this.m_ChargeType) - 1;

			if (index < 0 || index >= DataManager.FirstChargeData.Count)
			{
				return;
			}

			this.m_Data = DataManager.FirstChargeData[index];
			this.InitData();
			this._UpdateUI();
        }

        // Runs on every Init, including the call made after a claim, so the buttons follow the
        // current save info.
        this._UpdateBtnStateUI();
    }

    private void InitData()
    {
        // Gift bag and buy data are fetched once. If the gift bag is missing, the method returns
        // with m_BuyData still null, and the next call fetches again.
        if (null == m_GiftBagData)
        {
            this.m_GiftBagData = DataManager.GiftBagData.GetObject(m_Data.GiftBagId);

            if (null == this.m_GiftBagData)
            {
                return;
            }

            this.m_BuyData = DataManager.GetBuyDataByID(m_GiftBagData.BuyId);
        }

        if (null == this.m_BuyData)
        {
            return;
        }

        // Scans the first-buy reward list for the entry whose id is 1 and keeps its num as the
        // first-purchase extra gold. The two blocks below do the same for the normal extra gold
        // and the base recharge gold.
        if (0 == this.m_FirstExtraGoldNum)
        {
            List<NewItemStruct> firstExtraGoldList = SplitUtils.Instance.ParseToNewItemStructLst(m_GiftBagData.FirstBuyRewards, '|', ';');
            int firstExtraGoldListCount = firstExtraGoldList.Count;

            for (int i = 0; i < firstExtraGoldListCount; ++i)
            {
                if (1 == (int)firstExtraGoldList[i].id)
                {
                    m_FirstExtraGoldNum = (int)firstExtraGoldList[i].num;
                    break;
                }
            }
        }

        if (0 == m_NormalExtraGoldNum)
        {
            List<NewItemStruct> normalExtraGoldList = SplitUtils.Instance.ParseToNewItemStructLst(m_GiftBagData.NormalBuyRewards, '|', ';');
            int normalExtraGoldListCount = normalExtraGoldList.Count;

            for (int i = 0; i < normalExtraGoldListCount; ++i)
            {
                if (1 == (int)normalExtraGoldList[i].id)
                {
                    m_NormalExtraGoldNum = (int)normalExtraGoldList[i].num;
                    break;
                }
            }
        }

        if (0 == this.m_RechargeGoldNum)
        {
            List<NewItemStruct> rechargeReward = SplitUtils.Instance.ParseToNewItemStructLst(m_GiftBagData.Reward, '|', ';');
            int rechargeRewardCount = rechargeReward.Count;

            for (int i = 0; i < rechargeRewardCount; ++i)
            {
                if (1 == (int)rechargeReward[i].id)
                {
                    m_RechargeGoldNum = (int)rechargeReward[i].num;
                    break;
                }
            }
        }

        // Price is divided by 100 and truncated, so 650 gives 6. This value is used only in the
        // analytics label when a reward is claimed.
        m_CostPrice = (int)(this.m_BuyData.Price / 100f);
        m_CostPriceStr = ProxyLocalPay.Instance.GetPriceUI(this.m_BuyData);
		// True when the gift bag id is not in the user's bought list. InitData runs only inside
		// the first Init, so later Init calls do not refresh this flag.
		this.m_IsFirstBuy = false == ProxyUser.Instance.GetHasBuyGiftBagIds().Contains(this.m_GiftBagData.Id);
	}

	private void _UpdateUI()
	{
		this._UpdateCharUI();
		this._UpdateFirstChargeUI();
	}

    private void _UpdateCharUI()
    {
        m_CharSprite.sprite2D = Common.GetSpriteFromResources(this.m_Data.CharacterPath);
        m_CharNameLbl.text = ConfigManager.Instance.HaveIp ? this.m_Data.Name : m_Data.NameNoIP;
        this.m_StarLvObj.SetActive(m_Data.StarLevel > 0);

        // Shows the first StarLevel children and hides the rest. With StarLevel 3 and five
        // children, children 0 to 2 are shown.
        for (int i = 0, imax = this.m_StarLvObj.transform.childCount; i < imax; ++i)
        {
            if (i < this.m_Data.StarLevel)
            {
                this.m_StarLvObj.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                this.m_StarLvObj.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

	private void _UpdateFirstChargeUI()
	{
        // The price string fills {0}, and the IP flag picks which text variant is used, as it does
        // for the name.
        m_TopDesStr = String.Format(ConfigManager.Instance.HaveIp ? m_Data.Describe : m_Data.DescribeNoIP, m_CostPriceStr);
        string space = string.Empty;

		for(int i = 0, imax = HudShouChong.m_SpaceCount; i < imax; ++i)
		{
			space += ' ';
		}

		// Prefixes HudShouChong.m_SpaceCount spaces and turns escaped "\n" sequences from the data
		// into real line breaks.
		m_TopDesStr = space + m_TopDesStr.Replace("\\n", "\n");
		this.m_DescribeLbl.text = m_TopDesStr;
        this.m_MainItemList = SplitUtils.Instance.ParseToNewItemStructLst(m_Data.Reward1, '|', ';');
        this.m_SubItemList = SplitUtils.Instance.ParseToNewItemStructLst(m_Data.Reward2, '|', ';');

        // 物品
        UnityEngine.Object itemResource = GameRunningData.Instance.Load(this._giftItemPath, CacheResType.None);
        GameObject tempGiftItemGameObject = null;

        // Creates one item per reward entry: main rewards at scale 1.5 under the main grid, and
        // sub rewards at 1.2 under the sub grid. m_ItemList is never cleared, so this relies on
        // running only once.
        for (int l = 0, mainMax = this.m_MainItemList.Count; l < mainMax; ++l)
        {
            tempGiftItemGameObject = ((UnityEngine.Object)GameObject.Instantiate(itemResource)) as GameObject;
            this.m_ItemList.Add(tempGiftItemGameObject.GetComponent<NewItem3>());
            tempGiftItemGameObject.transform.parent = m_MainRewardGrid.transform;
            tempGiftItemGameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }

        for (int l = 0, subMax = m_SubItemList.Count; l < subMax; ++l)
        {
            tempGiftItemGameObject = ((UnityEngine.Object)GameObject.Instantiate(itemResource)) as GameObject;
            this.m_ItemList.Add(tempGiftItemGameObject.GetComponent<NewItem3>());
            tempGiftItemGameObject.transform.parent = m_SubRewardGrid.transform;
            tempGiftItemGameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

        this.m_TotalItemList.Clear();
        this.m_TotalItemList.AddRange(this.m_MainItemList);
        this.m_TotalItemList.AddRange(this.m_SubItemList);

        // Relies on m_ItemList and m_TotalItemList sharing the same main-then-sub order. Only the
        // main-reward items get the flowing effect and a smaller number label.
        for (int i = 0, imax = m_TotalItemList.Count; i < imax; ++i)
        {
            m_ItemList[i].Init((int)this.m_TotalItemList[i].id, (int)this.m_TotalItemList[i].num);

            if (i < this.m_MainItemList.Count)
            {
                this.m_ItemList[i].AddFx("$LiuGuang_Effect/LiuGuang_Effect", 0.72f);
                this.m_ItemList[i].SetNumLabelSize(new Vector3(0.7f, 0.7f, 0.7f), this.m_ItemList[i].m_numLabel.fontSize);
            }
        }

        this.m_MainRewardGrid.Reposition();
        this.m_SubRewardGrid.Reposition();
        this.m_BottomChargeMoneyLbl.text = this.m_CostPriceStr;
        // Always adds the first-buy extra, whatever m_IsFirstBuy is. With 60 recharge and 60 extra
        // gold, the label reads "120金砖".
        this.m_BottomGetGoldLbl.text = (this.m_RechargeGoldNum + this.m_FirstExtraGoldNum).ToString() + "金砖";
    }

    private void _UpdateBtnStateUI()
    {
        // Restores the full description text on each refresh.
        this.m_DescribeLbl.text = this.m_TopDesStr;
        int costGoldNum = 0;
		costGoldNum += this.m_RechargeGoldNum;

		// Example: with 60 recharge gold, 60 first-buy extra and 10 normal extra, the label shows
		// 120 before the first purchase and 70 after it.
		if (true == this.m_IsFirstBuy)
		{
			costGoldNum += this.m_FirstExtraGoldNum;
		}
		else
		{
			costGoldNum += this.m_NormalExtraGoldNum;
		}

		this.m_BtnCostLbl.text = string.Format("{0}购买          {1}金砖", m_CostPriceStr, costGoldNum.ToString());
		this.m_FirstTipObj.SetActive(m_IsFirstBuy);

		int firstChargeID = (int)this.m_ChargeType;
		FirstChargeSaveInfo firstChargeInfo = ProxyUser.Instance.RecLogin.UserInfo.m_FirstChargeSaveInfo;

        // Not yet bought shows recharge; bought but not claimed shows claim; claimed shows
        // already-claimed. Exactly one button is active in each case.
        if (false == firstChargeInfo.m_HasBuyFirstChargeIDList.Contains(firstChargeID))
        {
            this.m_RechargeBtnObj.SetActive(true);
            this.m_GetBtnObj.SetActive(false);
            this.m_HasGotBtnObj.SetActive(false);
        }
        else if (false == firstChargeInfo.m_HasGetFirstChargeIDList.Contains(firstChargeID))
        {
            this.m_GetBtnObj.SetActive(true);
            this.m_RechargeBtnObj.SetActive(false);
            this.m_HasGotBtnObj.SetActive(false);
        }
        else
        {
            this.m_HasGotBtnObj.SetActive(true);
            this.m_RechargeBtnObj.SetActive(false);
            this.m_GetBtnObj.SetActive(false);
        }
    }

    public void Invoke_Recharge()
    {
        // Needs m_BuyData from InitData. The success and failure results go to ProxyUser's
        // callbacks.
        PGIAPManager.sharedInstance.BuyItemTrigger(this.m_BuyData.Id, new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbSuccess), new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbFailed));
    }

    public void Invoke_GetReward()
    {
        int id = (int)this.m_ChargeType;
        FirstChargeSaveInfo saveInfo = ProxyUser.Instance.RecLogin.UserInfo.m_FirstChargeSaveInfo;

        // A repeat claim is stopped here with a tip before anything is recorded or granted.
        if (saveInfo.m_HasGetFirstChargeIDList.Contains(id))
        {
            HudTips.Instance.PlayTip("该礼包已经领取过", 1f, 0);
            Debug.LogError("已经领取过该礼包");
            return;
        }

        //-在线账号的礼包信息添加记录并存储
        FirstChargeSaveInfo saveAccountInfo = WebServerMonitor.Instance.LoginData.UserInfo.m_FirstChargeSaveInfo;

        // Both the server login data and the local record add the id only if it is absent, so
        // neither list gets duplicates. The server copy is marked to be saved.
        if (false == saveAccountInfo.m_HasGetFirstChargeIDList.Contains(id))
        {
            saveAccountInfo.m_HasGetFirstChargeIDList.Add(id);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }

        //-本地数据保存礼包信息
        if (false == saveInfo.m_HasGetFirstChargeIDList.Contains(id))
        {
            saveInfo.m_HasGetFirstChargeIDList.Add(id);
        }

        // Merges rewards by id and sums their counts, so main (5, 100) and sub (5, 50) become {5:
        // 150}.
        Dictionary<int, int> addItems = new Dictionary<int, int>();
        NewItemStruct tempItemStruct = null;

        for (int i = 0, imax = m_TotalItemList.Count; i < imax; ++i)
        {
            tempItemStruct = m_TotalItemList[i];

            if (false == addItems.ContainsKey((int)tempItemStruct.id))
            {
                addItems.Add((int)tempItemStruct.id, (int)tempItemStruct.num);
            }
            else
            {
                addItems[(int)tempItemStruct.id] += (int)tempItemStruct.num;
            }
        }

        ProxyUser.Instance.ReqAddItems(ref addItems);
        // m_Init is already true, so this only refreshes the buttons, which now show
        // already-claimed. The broadcast then lets other HUD listeners update.
        this.Init();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.FIRST_CHARGE_UPDATE_BTN_STATE.ToString());
        // The analytics label joins the truncated price, "元_" and the FirstChargeChinesType name
        // for this id.
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.FirstCharge, this.m_CostPrice + "元_" + ((FirstChargeChinesType)id).ToString());
    }

    public void Close()
    {
        // Only hides the panel. The created items and m_Init stay, so reopening skips setup.
        this.gameObject.SetActive(false);
    }
}
