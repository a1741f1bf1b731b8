/*
 * A modal confirm dialog. Init fills the titles and body text, builds an optional grid of pooled
 * item icons and places the confirm and cancel buttons. It then resets the extra UI to defaults,
 * runs an optional hook and plays the open effect. While the panel is up, three broadcast messages
 * can update the button extra text, the cost counts and a rewards layout; the caller pairs
 * AddListener with ReleaseListener. Each stored callback runs at most once, and closing hides the
 * panel and returns every borrowed item to the pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Broadcast;


public class ConfirmPanel : MonoBehaviour
{
	public enum BtnPosType
	{
		Confirm_Right,
		Confirm_Left,
		Confirm_Center,
	}

	private bool m_IsShowItemNum;
	private Action m_ConfirmCallback;
	private Action m_CancelCallback;
	private Action m_CloseCallback;
	public UILabel m_HeadTitleLbl;
	public UILabel m_SubHeadTitleLbl;
	public UILabel m_MainContentLbl;
    public UIGrid m_Grid;
	public GameObject m_TitleRootObj;
	public Transform m_LeftPosTrans;
	public Transform m_RightPosTrans;
	public Transform m_CenterPosTrans;
	public Transform m_DefaultGridPos;
	public Transform m_DefaultMainContentPos;
	public Transform m_RewardsGridPos;
	public Transform m_RewardsMainContentPos;
	public Transform m_ConfirmBtnTrans;
	public Transform m_CancelBtnTrans;
	public UILabel m_ConfirmLbl;
    public UILabel m_CancelLbl;
	public UILabel m_LBtnExtraLbl;
	public UILabel m_RBtnExtraLbl;
	public GameObject m_LInfoRootObj;
	public UILabel m_LCostNumLbl;
	public GameObject m_RInfoRootObj;
	public UILabel m_RCostNumLbl;
	public UILabel m_RewardsTitleLbl;
	public BoxCollider2D m_ConfirmBtnBox;
	public UI2DSprite m_ConfirmBtnBG;
	public PanelEffect m_PanelEffect;
	public UIScrollView m_ScrollView;

	private GameObject m_CachedGameObject;
	/// <summary>
	/// Parking spot for a button that _HandleBtnPos does not place, so it stays out of view.
	/// </summary>
	private Vector3 m_OutOfScreenPos = new Vector3(10000f, 10000f, 10000f);
	/// <summary>
	/// Filled by _HandleItems with items borrowed from the pool; ClosePanel returns them and
	/// empties the list.
	/// </summary>
	private List<NewItem> m_ItemList = new List<NewItem>();
	private bool m_ConfirmClose = true;


	public GameObject CachedGameObject
	{
		get
		{
			// Looks up gameObject once and reuses the cached reference afterwards.
			return m_CachedGameObject ?? (m_CachedGameObject = gameObject);
		}
	}


	public void AddListener()
	{
		BroadcastMsg.Instance.AddListener<string, string>(MSG_HUD.CAVE_RUSH_CONFIRM_PANEL_REFRESH_BTN_EXTRA_INFO.ToString(), _RefreshBtnExtraInfo);
		BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.CAVE_RUSH_CONFIRM_PANEL_REFRESH_COST_NUM_INFO.ToString(), _RefreshCostNumInfo);
		BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_CONFIRM_PANEL_REFRESH_REWARDS_INFO.ToString(), _RefreshLayerRewardsInfo);
	}


	public void ReleaseListener()
	{
		BroadcastMsg.Instance.ReleaseListener<string, string>(MSG_HUD.CAVE_RUSH_CONFIRM_PANEL_REFRESH_BTN_EXTRA_INFO.ToString(), _RefreshBtnExtraInfo);
		BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.CAVE_RUSH_CONFIRM_PANEL_REFRESH_COST_NUM_INFO.ToString(), _RefreshCostNumInfo);
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_CONFIRM_PANEL_REFRESH_REWARDS_INFO.ToString(), _RefreshLayerRewardsInfo);
	}


	/// <summary>
	/// _DedaultUIHandler runs after the texts are set but before uiCallback, so uiCallback can
	/// override the defaults, for example by disabling the confirm button.
	/// </summary>
	public void Init(string content, string headTileContent = "", string subHeadTitleContent = "", Dictionary<int, int> itemsDic = null,
		Action confirmCallback = null, Action cancelCallback = null, Action closeCallback = null, string confirmStr = "确定", string cancelStr = "取消",
		BtnPosType posType = BtnPosType.Confirm_Left, Action uiCallback = null, bool confirmClose = true, bool needShowItemNum = true)
	{
		m_IsShowItemNum = needShowItemNum;
		// The title row is hidden when the header text is null or empty.
		m_TitleRootObj.SetActive(!string.IsNullOrEmpty(headTileContent));
		m_HeadTitleLbl.text = headTileContent;
		m_SubHeadTitleLbl.text = subHeadTitleContent;
		_HandleItems(itemsDic);
		m_MainContentLbl.text = content;
		m_ConfirmCallback = confirmCallback;
		m_CancelCallback = cancelCallback;
		m_CloseCallback = closeCallback;
		CachedGameObject.SetActive(true);
		_HandleBtnPos(posType);
		m_ConfirmLbl.text = confirmStr;
		m_CancelLbl.text = cancelStr;
		m_ConfirmClose = confirmClose;
		_DedaultUIHandler();

		if (uiCallback != null)
		{
			uiCallback();
		}

		// Plays the panel's opening effect once everything is filled in.
		m_PanelEffect.Do(0f, false, null, true, false);
	}


	private void _DedaultUIHandler()
	{
		m_ConfirmLbl.spacingX = 15;
		m_CancelLbl.spacingX = 15;
		m_LBtnExtraLbl.text = string.Empty;
		m_RBtnExtraLbl.text = string.Empty;
		m_RewardsTitleLbl.text = string.Empty;
		// Moves the body text and grid back to their default spots, undoing any earlier
		// _RefreshLayerRewardsInfo.
		m_MainContentLbl.transform.position = m_DefaultMainContentPos.position;
		m_Grid.transform.position = m_DefaultGridPos.position;
		m_LInfoRootObj.SetActive(false);
		m_RInfoRootObj.SetActive(false);
		SetConfirmBtnState(true);

		// The scroll view is optional; when present it is scrolled back to the start.
		if (m_ScrollView != null)
		{
			m_ScrollView.ResetPosition();
		}
	}


	private void _HandleItems(Dictionary<int, int> itemsDic)
	{
		// A null dictionary hides the grid, while an empty one shows the grid with no items in it.
		m_Grid.gameObject.SetActive(itemsDic != null);

		if (itemsDic != null)
		{
			foreach(var item in itemsDic)
			{
				var itemGo = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Item", 0, CacheResType.None, true);

				itemGo.transform.parent = m_Grid.transform;
				itemGo.transform.localScale = Vector3.one;
				var newItem = itemGo.GetComponent<NewItem>();
				m_ItemList.Add(newItem);
				newItem.Init(item.Key, item.Value, false, true);
                newItem.m_itemname.text = string.Empty;
                newItem.m_numLabel.gameObject.SetActive(true);
                newItem.m_numLabel.text = item.Value.ToString();
                newItem.Collider2D.enabled = true;
                // Each item needs a UIDragScrollView so dragging over it still scrolls the list; it
                // is added only when missing, so a reused pooled item keeps a single one.
                if (newItem.Collider2D.gameObject.GetComponent<UIDragScrollView>() == null) newItem.Collider2D.gameObject.AddComponent<UIDragScrollView>();

                // When counts are turned off, the label set above is blanked but stays active.
                if (!m_IsShowItemNum)
                {
                    newItem.m_numLabel.text = string.Empty;
                }
			}
		}

		// Lays out the newly parented items in the grid.
		m_Grid.Reposition();
	}


	/// <summary>
	/// Returns the live list rather than a copy, so its contents are gone after ClosePanel.
	/// </summary>
	public List<NewItem> GetItemList()
	{
		return m_ItemList;
	}


	private void _HandleBtnPos(BtnPosType btnPosType)
	{
		// Both buttons start off-screen, so a button that the chosen case leaves unplaced stays
		// hidden.
		m_ConfirmBtnTrans.localPosition = m_OutOfScreenPos;
		m_CancelBtnTrans.localPosition = m_OutOfScreenPos;

		switch (btnPosType)
		{
			case BtnPosType.Confirm_Left:
			{
				m_ConfirmBtnTrans.parent = m_LeftPosTrans;
				m_CancelBtnTrans.parent = m_RightPosTrans;
				m_ConfirmBtnTrans.localPosition = Vector3.zero;
				m_CancelBtnTrans.localPosition = Vector3.zero;

				break;
			}
			case BtnPosType.Confirm_Right:
			{
				m_ConfirmBtnTrans.parent = m_RightPosTrans;
				m_CancelBtnTrans.parent = m_LeftPosTrans;
				m_ConfirmBtnTrans.localPosition = Vector3.zero;
				m_CancelBtnTrans.localPosition = Vector3.zero;

				break;
			}
			case BtnPosType.Confirm_Center:
			{
				// Only the confirm button is placed here; cancel stays at the off-screen position.
				m_ConfirmBtnTrans.parent = m_CenterPosTrans;
				m_ConfirmBtnTrans.localPosition = Vector3.zero;

				break;
			}
		}
	}


	public void ClosePanel()
	{
		CachedGameObject.SetActive(false);

		if (m_ItemList != null && m_ItemList.Count != 0)
		{
			// Each item is moved back under the panel before it goes to the pool, which takes it
			// out of the grid.
			for (int i = m_ItemList.Count - 1; i >= 0; i--)
			{
				m_ItemList[i].transform.parent = transform;

				Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/$Items/Item", m_ItemList[i].gameObject, true);
			}

			m_ItemList.Clear();
		}
	}


	public void Invoke_Confirm()
	{
		// The callback is cleared before it runs, so a second confirm on a panel kept open by
		// confirmClose = false does nothing more than close it if allowed.
		if (m_ConfirmCallback != null)
		{
			Action callback = m_ConfirmCallback;
			m_ConfirmCallback = null;
			callback();
		}

		if (m_ConfirmClose)
		{
			ClosePanel();
		}
	}


	/// <summary>
	/// Unlike confirm, cancel closes first and then runs its callback, so a callback that reopens
	/// the panel through Init is not closed afterwards.
	/// </summary>
	public void Invoke_Cancel()
	{
		ClosePanel();

		if (m_CancelCallback != null)
		{
			Action callback = m_CancelCallback;
			m_CancelCallback = null;
			callback();
		}
	}


	public void Invoke_Close()
	{
		ClosePanel();

		if (m_CloseCallback != null)
		{
			Action callback = m_CloseCallback;
			m_CloseCallback = null;
			callback();
		}
	}


	private void _RefreshBtnExtraInfo(string lhsInfo, string rhsInfo)
	{
		m_LBtnExtraLbl.text = lhsInfo;
		m_RBtnExtraLbl.text = rhsInfo;
	}


	/// <summary>
	/// Each side's cost block is shown only for a count above zero; for example, (3, 0) shows the
	/// left block with "3" and hides the right one.
	/// </summary>
	private void _RefreshCostNumInfo(int lhsCostNum, int rhsCostNum)
	{
		m_LCostNumLbl.text = lhsCostNum.ToString();
		m_LInfoRootObj.SetActive(lhsCostNum > 0);
		m_RCostNumLbl.text = rhsCostNum.ToString();
		m_RInfoRootObj.SetActive(rhsCostNum > 0);
	}


	/// <summary>
	/// Switches to the rewards layout by setting the rewards title and moving the body text and
	/// grid to the reward spots, until the next Init resets them.
	/// </summary>
	private void _RefreshLayerRewardsInfo()
	{
		m_RewardsTitleLbl.text = "领取奖励";
		m_MainContentLbl.transform.position = m_RewardsMainContentPos.position;
		m_Grid.transform.position = m_RewardsGridPos.position;
	}


	/// <summary>
	/// Disabling the button removes its collider so clicks stop, and tints its background black;
	/// every Init turns it back on.
	/// </summary>
	public void SetConfirmBtnState(bool state)
	{
		m_ConfirmBtnBox.enabled = state;

		if (state)
		{
			m_ConfirmBtnBG.color = Color.white;
		}
		else
		{
			m_ConfirmBtnBG.color = Color.black;
		}
	}
}
