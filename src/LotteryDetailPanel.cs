/*
 * Runs the ranking rewards panel: the player's rank, total points and matching reward, the
 * activity time and point threshold, and a recycled scroll list of LotteryDetailItem rows. The
 * rows are filled from LotteryPoolManager's LotteryRankInfo.AwardList. Init must run first. It
 * stores the caller's values, borrows the row template once, builds 15 rows once, and records the
 * scroll view's starting position once. It then initialises LoopScrollView and fills both the
 * player's reward and the list. While scrolling, LoopScrollView hands recycled rows to
 * OnItemChange, and OpenRankPanel swaps back to the rank panel passed to Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryDetailPanel : MonoBehaviour 
{
	public UILabel TitleLbl;
	public LoopScrollView LoopScrollView;
	public UIGrid Grid;
	
	/// <summary>
	/// After the first Init this is replaced by the list LoopScrollView returns, so it holds the
	/// rows the scroll view manages.
	/// </summary>
	private List<LotteryDetailItem> loopItems;
	private LotteryDetailItem awardItemPref = null;
	bool getOldPos;
	/// <summary>
	/// Start position of the scroll view, captured on the first Init and restored by
	/// readyReposition.
	/// </summary>
	Vector3 scrollViewOldPos;

	/// <summary>
	/// Read from the manager on every access, so counts always reflect its current list.
	/// </summary>
	private IList<LotteryRewardInfo> data {
		get {
			return Singleton<LotteryPoolManager>.Instance.LotteryRankInfo.AwardList;
		}
	}
	[SerializeField]
	List<NewItem> awardItems;
	[SerializeField]
	UILabel noRewardLbl;
	[SerializeField]
	UILabel myRankLbl;
	[SerializeField]
	UILabel myGetIntegralLbl;

	int myRank;
	int myGetIntegral;
	GameObject rankPanel;
	string startTime;
	string endTime;
	int needIntegral;
	public UILabel ActivityTimeLbl;
	public UILabel NeedSilverLbl;

	#region public method

	public void Init(int _myRank, int _myGetIntegral, GameObject _rankPanel, string _startTime, string _endTime, int _needIntegral)
	{
		startTime = _startTime;
		endTime = _endTime;
		needIntegral = _needIntegral;
		rankPanel = _rankPanel;
		myRank = _myRank;
		myGetIntegral = _myGetIntegral;
		// The template is borrowed from PoolManager only on the first Init and kept inactive, so
		// it is cloned but never shown itself.
		if (awardItemPref == null) {
			GameObject tObj = Singleton<PoolManager>.Instance.BorrowResource (ResourceType.Hud.ToString () + "/$HudNewLottery/LotteryRewardItem");
			awardItemPref = tObj.GetComponent<LotteryDetailItem> ();
			awardItemPref.gameObject.SetActive (false);
			awardItemPref.transform.parent = this.transform.parent;
		}
		if (loopItems == null) {
			loopItems = new List<LotteryDetailItem>();
			// Fifteen rows are created once under the scroll view; later Init calls reuse them.
			for (int i = 0; i < 15; i++) {
				LotteryDetailItem item = GameObject.Instantiate(awardItemPref);
				item.transform.parent = LoopScrollView.transform;
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				loopItems.Add(item);
			}
		}
		// Captured only once, so later Init calls made after the list has scrolled do not record a
		// shifted position.
		if (!getOldPos) {
			
			scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
			getOldPos = true;
		}
		noRewardLbl.gameObject.SetActive (false);
		LoopScrollView.Init (false);
		loopItems = LoopScrollView.GetItemList<LotteryDetailItem>();
		// Points every row's drag component at the shared scroll view so drags on rows scroll it.
		for (int i = 0, max = loopItems.Count; i < max; ++i) {
			loopItems[i].DragScrollView.scrollView = LoopScrollView.m_scrollView;
		}
		
		// initMyAward and UpdateUI fill the content before the scroll delegate is attached.
		initMyAward();
		UpdateUI();
		//将滚动事件传出去
		LoopScrollView.SetDelegate(OnItemChange);
	}
	#endregion
	
	#region UI interaction method
	
	void initMyAward()
	{
		//先把所有Item设为非激活
		if (myRank == 0) {
			// A rank of 0 means the player is not ranked. All own-reward cells are hidden and the
			// no-reward label shows.
			for (int i = 0; i < awardItems.Count; i++) {
				awardItems[i].gameObject.SetActive(false);
			}
			noRewardLbl.gameObject.SetActive(true);
		}
		else {
			// Brackets are checked in list order, and the first whose last AwardRank value is at
			// least myRank wins, so the list must be in ascending order. For rank 7 with brackets
			// "1", "2", "3", "4;10", the bracket "4;10" is chosen.
			for (int i = 0; i < data.Count; i++) {
				int [] numArr = Util.GetIntArrayFromString(data[i].AwardRank, ';');
				if (myRank <= numArr[numArr.Length - 1]) {
					string [] awardArr = Util.GetStringArrayFromString (data[i].RankReward, '|');
					
					for (int j = 0; j < awardItems.Count; j++) {
						// Rewards beyond the number of own-reward cells are not shown, and surplus
						// cells are hidden.
						if (j < awardArr.Length) {
							int [] numIdArr = Util.GetIntArrayFromString (awardArr[j], ';');
							awardItems[j].transform.localScale = Vector3.one * 0.8f;
							awardItems[j].m_alignment = AlignMentType.OnlyPicAndNum;
							awardItems[j].Init(numIdArr[0], numIdArr[1]);
							awardItems[j].gameObject.SetActive(true);
						}
						else {
							awardItems[j].gameObject.SetActive(false);
						}
					}
					return;
				}
			}
			// Reached when myRank is above every bracket's upper bound, so the player gets no
			// reward.
			for (int i = 0; i < awardItems.Count; i++) {
				awardItems[i].gameObject.SetActive(false);
			}
			
			noRewardLbl.gameObject.SetActive(true);
		}
	}
	
	void OnItemChange(GameObject _scrollItem) {
		
		
		// The row's GameObject name must be its numeric data index, because int.Parse throws on
		// any other name. An index outside the data range leaves the row unchanged.
		int index = int.Parse(_scrollItem.name);
		for (int i = 0, max = data.Count; i < max; ++i) {
			if (i == index) {
				_scrollItem.GetComponent<LotteryDetailItem>().Init(data[i]);
				break;
			}
		}
	}
	
	public void UpdateUI()
	{

		if (myRank == 0) {
			// Text inside [RRGGBB]...[-] is NGUI colour markup.
			myRankLbl.text = "[614333]" + "我的排名：暂未上榜" + "[-]";
			myGetIntegralLbl.text = string.Format("总共获取积分:{0}", "暂未获取积分");
		}else{
			myRankLbl.text = "[614333]" + "我的排名：" + "[-]" + "[9E2817]" + myRank.ToString() + "[-]";
			myGetIntegralLbl.text = string.Format("总共获取积分:{0}", myGetIntegral.ToString ());
		}
		ActivityTimeLbl.text = string.Format("活动时间:{0}-{1}", startTime,endTime);
		string sliver = string.Empty;
		// Values of 10000 or more are shown in units of 10000 with a "W" suffix, truncated by
		// integer division. So 25000 shows "2W", while 9999 shows "9999".
		if (needIntegral >= 10000) {
			sliver = (needIntegral / 10000).ToString() + "W";
		}else{
			sliver = (needIntegral).ToString();
		}
		NeedSilverLbl.text = string.Format("获得积分超过{0}", sliver);
		// With no brackets, the scroll list is left untouched after the labels are set.
		if (data.Count == 0)
			return; //没有数据，就不更新了
		if (loopItems == null)
			return;
		
		LoopScrollView.UpdateListItem(data.Count);
		
		// Only as many entries as there are rows are filled here; the rest arrive through
		// OnItemChange during scrolling.
		for (int i = 0, max = data.Count; i < max; ++i) {
			
			if (i <= loopItems.Count - 1) {
				loopItems[i].Init(data[i]);
			}
		}
		
		//更新tableinfo的位置
		readyReposition (true);
	}
	
	/// <summary>
	/// Puts the scroll view back at its recorded start with no clip offset. With true, it also
	/// resets the scroll position and re-lays out the grid, so it runs after the rows are filled.
	/// </summary>
	void readyReposition( bool _resetPosition)
	{
		Grid.enabled = true;
		LoopScrollView.m_scrollView.transform.localPosition = scrollViewOldPos;
		LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		if (_resetPosition)
		{
			LoopScrollView.m_scrollView.ResetPosition();
			Grid.repositionNow = true;
			
		}
	}
	
	#endregion
	
	/// <summary>
	/// rankPanel is only set by Init, so this needs Init to have run. It shows that panel and hides
	/// this one.
	/// </summary>
	public void OpenRankPanel()
	{
		TitleLbl.text = "今日排行榜";
		rankPanel.gameObject.SetActive (true);
		this.gameObject.SetActive (false);
	}
}
