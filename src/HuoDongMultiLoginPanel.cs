/*
 * Shows a MultiDayLoginActivity as a grid of MultiLoginScrollItem rows, one per reward entry. Init
 * replaces the activity from InitData with the one in ProxyUser's server control data, then sets
 * the type and tab title. SetData creates the rows once, binds each row to its reward, and lays
 * the grid out in alphabetical order of row names.
 */
using System;
using System.Collections.Generic; 

using UnityEngine;

using Broadcast;
public class HuoDongMultiLoginPanel : HuoDongSecondPanel
{
	private MultiDayLoginActivity m_Activity;
	private List<MultiLoginScrollItem>  m_MultiScrollItemList;
	
	public UILabel  m_TitleLbl;
	public UILabel  m_ActivityTimeLbl;
	public UILabel HuoDongDescribe;
	public UIGrid	m_Grid;

	
	public override void InitData(ActivityBase act)
	{
        base.InitData(act);
		m_Activity =  act as MultiDayLoginActivity;
	}

	public override	void Init(HudHuoDongBase manager)
	{
        base.Init(manager);
		
		// Whatever InitData stored is overwritten here, so the server control copy decides what is
		// shown.
		m_Activity = ProxyUser.Instance.RecServerControl.MultiDayLoginActivity;
		
		// With no activity, the type and tab title stay unset, and FilterActivity then returns
		// true.
		if(null == m_Activity)
		{
			return;
		}

		_huoDongType = HuoDongType.MultiLogin;
        Manager.SetTabTitle(_huoDongType, m_Activity.ActivityInfo.Title);
        
	}

    public override bool FilterActivity()
    {
		if (m_Activity == null)
        {
            return true;
        }
        return m_Activity.FilterActivity();
    }
	
	

	public override	void SetData()
	{
        base.SetData();

        // Rows are created only while the list is null or empty. Later calls rebind the existing
        // rows to m_RewardList by index.
        if (null == m_MultiScrollItemList || m_MultiScrollItemList.Count == 0)
		{
			GameObject exchangeItemPrefab = GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/MultiLoginScrollItem", CacheResType.None) as GameObject;
			m_MultiScrollItemList = new List<MultiLoginScrollItem>();
			
			for(int i =0,iMax= m_Activity.m_RewardList.Count; i< iMax; ++i)
			{
				MultiLoginScrollItem  exchangeItem = UnityEngine.Object.Instantiate(exchangeItemPrefab).GetComponent<MultiLoginScrollItem>();
				
				exchangeItem.transform.parent = m_Grid.transform;

				exchangeItem.transform.localScale = Vector3.one;
                // A name like MultiLoginScrollItem(Clone) becomes MultiLoginScrollItem_3 for index
                // 3. The Alphabetic grid sorting below orders rows by these names.
                exchangeItem.name = exchangeItem.name.Replace("(Clone)", "_" + i.ToString());
				m_MultiScrollItemList.Add(exchangeItem);
			}
		}
		
		_UpdateUI();

        m_Grid.sorting = UIGrid.Sorting.Alphabetic;

        m_Grid.Reposition();
		
	}

	private void _UpdateUI()
	{
		m_TitleLbl.text = m_Activity.ActivityTitle;

        m_ActivityTimeLbl.text = Singleton<HuoDongManager>.Instance.FormatTimeUI(m_Activity.ActivityInfo.StartTime, m_Activity.ActivityInfo.EndTime, true, "活动时间");

        HuoDongDescribe.text = m_Activity.ActivityInfo.Description;
		
		// Row i shows reward i, so m_RewardList needs at least as many entries as rows.
		for(int i = 0,iMax= m_MultiScrollItemList.Count; i< iMax; ++i)
		{
			m_MultiScrollItemList[i].Init(m_Activity.m_RewardList[i]);
		}
	}
}
