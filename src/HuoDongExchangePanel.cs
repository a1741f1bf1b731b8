/*
 * Shows an ExchangeActivity as a grid of ExchangeScrollItem rows, plus a second grid that lists
 * the materials those exchanges cost and how many the player has. InitData stores the activity.
 * Init sets the tab title and calls SetData. SetData builds the rows once, then _UpdateUI rebinds
 * them and builds the material items the first time. After a successful exchange,
 * OnExchangeSucceed refreshes every row and the material counts. Two lists are kept index-aligned:
 * m_SimpleItemList[i] shows the item m_ExchangeItemIdList[i].
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Broadcast;
public class HuoDongExchangePanel : HuoDongSecondPanel
{
	public UILabel  m_TitleLbl;
	public UILabel  m_ActivityTimeLbl;
	public UILabel  HuoDongDescribe;
	public UIGrid m_Grid;

	public UIGrid m_ExchangeItemGrid;

	public ExchangeActivity m_ExchangeActivity;

	public Vector3 m_MaterialItemScale = new Vector3(0.8f,0.8f,0.8f);

	/// <summary>
	/// Holds one row per entry in the activity's ExchangeItems, in the same order. It is created
	/// only when null or empty.
	/// </summary>
	private List<ExchangeScrollItem>  m_ExchangeScrollItemList;
	/// <summary>
	/// _GetExchangeItemList clears and refills this same list instance, so the returned list and
	/// this field are the same object.
	/// </summary>
	private List<int> m_ExchangeItemIdList = new List<int>();

	private List<SimpleItem> m_SimpleItemList = new List<SimpleItem>();

	public override void InitData(ActivityBase act)
	{
        base.InitData(act);
		m_ExchangeActivity =  act as ExchangeActivity;
	}

	public override bool FilterActivity()
    {
        if (m_ExchangeActivity == null)
        {
            return true;
        }
        return m_ExchangeActivity.FilterActivity();
    }

	 /// <summary>
	 /// Collects the distinct cost item ids whose type is ExchangeMaterials or WuMuCoin, in order
	 /// of first appearance across all exchanges. For example, costs [A, B] and [A, C], where A and
	 /// C are materials and B is neither, give [A, C].
	 /// </summary>
	 private List<int> _GetExchangeItemList(List<ExchangeItemData> itemList)
    {
        m_ExchangeItemIdList.Clear();
		ExchangeItemData activityData = null;
        ItemType type = ItemType.None;
        int id = 0;
        for(int i = 0, iMax = itemList.Count; i< iMax; ++i)
        {
			activityData = itemList[i];
            for (int j = 0; j < activityData.m_CostItemList.Count; ++j)
            {
				id = (int)activityData.m_CostItemList[j].id;

				type = Common.GetItemType(id);
				if (type == ItemType.ExchangeMaterials ||type == ItemType.WuMuCoin)
                {
                    if (!m_ExchangeItemIdList.Contains(id))
                        m_ExchangeItemIdList.Add(id);
                }
            }
		}
        return m_ExchangeItemIdList;
    }



	public override	void Init(HudHuoDongBase manager)
	{
        base.Init(manager);
		// Needs InitData to have set m_ExchangeActivity already; Init reads it directly without a
		// null check.
		Manager.SetTabTitle(_huoDongType, m_ExchangeActivity.ActivityInfo.Title);
		SetData();
	}

	public override	void SetData()
	{
        base.SetData();

		// Rows are instantiated only once. Later calls reuse them, so the row count stays tied to
		// the ExchangeItems count at the first call.
		if(null == m_ExchangeScrollItemList || m_ExchangeScrollItemList.Count == 0)
		{
			GameObject exchangeItemPrefab = GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/ExchangeScrollItem", CacheResType.None) as GameObject;
			m_ExchangeScrollItemList = new List<ExchangeScrollItem>();
			for(int i =0,iMax= m_ExchangeActivity.ExchangeItems.Count; i< iMax; ++i)
			{
				ExchangeScrollItem  exchangeItem = UnityEngine.Object.Instantiate(exchangeItemPrefab).GetComponent<ExchangeScrollItem>();
				
				exchangeItem.transform.parent = m_Grid.transform;

				exchangeItem.transform.localScale = Vector3.one;
				
				m_ExchangeScrollItemList.Add(exchangeItem);

                // Each row's red point is keyed by the activity id and that exchange entry's ID.
                RedPointManager.Instance.SetRedPoint(exchangeItem.m_RedPoint, RedPointType.活动_兑换物品, m_ExchangeActivity.ActivityInfo.Id, m_ExchangeActivity.ExchangeItems[i].ID);
			}
		}

		_UpdateUI();

		m_Grid.Reposition();
	}

	private void _UpdateUI()
	{
		m_TitleLbl.text =  m_ExchangeActivity.ActivityTitle;

		m_ActivityTimeLbl.text = Singleton<HuoDongManager>.Instance.FormatTimeUI(m_ExchangeActivity.ActivityInfo.StartTime, m_ExchangeActivity.ActivityInfo.EndTime, true, "活动时间");

        HuoDongDescribe.text = m_ExchangeActivity.ActivityInfo.Description;
		
        List<ExchangeItemData> itemList = new List<ExchangeItemData>();
        ExchangeItemData exchangeData = null;
        for (int i = 0, iMax = m_ExchangeScrollItemList.Count; i < iMax; ++i)
        {
            // A new ExchangeItemData is created from the activity entry on every refresh, and it
            // is both bound to the row and collected for the material scan.
            exchangeData = ExchangeItemData.Create(m_ExchangeActivity.ExchangeItems[i]);

            itemList.Add(exchangeData);

            m_ExchangeScrollItemList[i].Init(exchangeData, this);
        }

        //init Exchange Need Item
        if (m_ExchangeItemGrid != null && m_ExchangeItemGrid.transform.childCount == 0)
        {
            m_ExchangeItemIdList = _GetExchangeItemList(itemList);

            UnityEngine.Object simpleitemPrefab = GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/SimpleItem", CacheResType.None);

			for(int i =0,iMax= m_ExchangeItemIdList.Count; i< iMax; ++i)
			{
				GameObject  simpleItemObj = Instantiate(simpleitemPrefab) as GameObject;

				m_SimpleItemList.Add(simpleItemObj.GetComponent<SimpleItem>());

                simpleItemObj.transform.parent = m_ExchangeItemGrid.transform;

                // Material icons use m_MaterialItemScale, which defaults to 0.8 on each axis,
                // rather than unit scale.
                simpleItemObj.transform.localScale = m_MaterialItemScale;
            }
        }

		// Runs on every refresh and rebinds each material item to its id and the player's current
		// count from Common.GetItemNumber.
		for(int i =0,iMax= m_SimpleItemList.Count; i< iMax; ++i)
		{
            int itemId = m_ExchangeItemIdList[i];

            int itemNum = Common.GetItemNumber(itemId);

			m_SimpleItemList[i].Init(itemId, itemNum);
		}

        if (m_ExchangeItemGrid != null)
            m_ExchangeItemGrid.Reposition();

    }

	public override	void AddListener()
	{
        base.AddListener();
    }

	public override	void ReleaseListener()
	{
        base.ReleaseListener();
    }

	/// <summary>
	/// Rows refresh first through UpdateOnExchange; then the material counts are read again.
	/// </summary>
	public void OnExchangeSucceed()
	{
		for(int i = 0,iMax= m_ExchangeScrollItemList.Count; i< iMax;++i)
		{
			m_ExchangeScrollItemList[i].UpdateOnExchange();
		}
        //update item counts
		_OnUpdateMaterialUI();
	}

    //update item counts
    private void _OnUpdateMaterialUI()
    {
        int itemId;
        int itemNum;
        // Uses UpdateUI rather than Init on the existing material items, with the same index
        // pairing as _UpdateUI.
        for (int i = 0, iMax = m_SimpleItemList.Count; i < iMax; ++i)
        {
            itemId = m_ExchangeItemIdList[i];

            itemNum = Common.GetItemNumber(itemId);

            m_SimpleItemList[i].UpdateUI(itemId, itemNum);

        }
    }
}
